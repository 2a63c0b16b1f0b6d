/*
 * Backs a wizard page where the user builds an export folder from a base folder plus a template of
 * folder names with brace placeholders. The view model listens to its own change notifications:
 * whenever the base folder or the template changes, the combined export folder is rebuilt, so the
 * setters only need to raise events. Placeholders are appended from a grouped list through one
 * command, and another command puts back the default template.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;
using System.Windows.Data;
using System.Windows.Input;

namespace MFilesExporter.ViewModels.Wizard
{
    internal class FolderTemplateViewModel : ViewModelBase, IFolderTemplateViewModel
    {
        private string baseExportFolder;
        private string customFolderTemplate;
        private string exportFolder;
        private readonly ObservableCollection<IPlaceHolderViewModel> placeHolderItems;
        private readonly ICommand addPlaceHolderCommand;
        private readonly ICommand restoreDefaultCustomFolderTemplateCommand;
        private readonly string defaultCustomFolderTemplate; // Store default

        public string BaseExportFolder
        {
            get => baseExportFolder;
            set
            {
                // Equal values raise no event and so cause no rebuild of ExportFolder.
                if (baseExportFolder != value)
                {
                    baseExportFolder = value;
                    OnPropertyChanged(nameof(BaseExportFolder));
                }
            }
        }

        public string CustomFolderTemplate
        {
            get => customFolderTemplate;
            set
            {
                if (customFolderTemplate != value)
                {
                    customFolderTemplate = value;
                    OnPropertyChanged(nameof(CustomFolderTemplate));
                }
            }
        }

        public string ExportFolder
        {
            get => exportFolder;
            // Set only by the change handler, since it is derived from the two other paths.
            private set
            {
                if (exportFolder != value)
                {
                    exportFolder = value;
                    OnPropertyChanged(nameof(ExportFolder));
                }
            }
        }

        public ObservableCollection<IPlaceHolderViewModel> PlaceHolderItems => placeHolderItems;
        public ICommand AddPlaceHolderCommand => addPlaceHolderCommand;
        public ICommand RestoreDefaultCustomFolderTemplateCommand => restoreDefaultCustomFolderTemplateCommand;

        public FolderTemplateViewModel()
        {
            baseExportFolder = string.Empty;
            customFolderTemplate = string.Empty;
            exportFolder = string.Empty;
            // The default template ends with a backslash, as each inserted placeholder does, so
            // appended placeholders start a new folder level.
            defaultCustomFolderTemplate =
                $"Export for M-Files version - {GetPlaceholder("ReportType")}\\";
            
            placeHolderItems = new ObservableCollection<IPlaceHolderViewModel>();
            GroupItems(placeHolderItems);
            // Both commands can always execute.
            addPlaceHolderCommand = new RelayCommand(AddPlaceHolder, _ => true);
            restoreDefaultCustomFolderTemplateCommand = new RelayCommand(RestoreDefaultCustomFolderTemplate, _ => true);

            // Subscribing before the next call means setting the default template also fills
            // ExportFolder; with the empty base folder it starts with a backslash.
            PropertyChanged += OnPropertyChanged;

            UpdateCustomFolderTemplate();
        }

        private void UpdateCustomFolderTemplate()
        {
            CustomFolderTemplate = defaultCustomFolderTemplate;
        }

        private void OnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseExportFolder) || e.PropertyName == nameof(CustomFolderTemplate))
            {
                // Joins with one backslash; a base of C:\Out and a template of A\ give C:\Out\A\.
                ExportFolder = $"{BaseExportFolder}\\{CustomFolderTemplate}";
            }
        }

        private static void GroupItems(ObservableCollection<IPlaceHolderViewModel> placeHolderItems)
        {
            // Groups the collection's default view by each item's Group property, so bound lists
            // show placeholders under group headers.
            var view = CollectionViewSource.GetDefaultView(placeHolderItems);
            view.GroupDescriptions.Clear();
            view.GroupDescriptions.Add(new PropertyGroupDescription(nameof(IPlaceHolderViewModel.Group)));
        }

        private static string GetPlaceholder(string value)
        {
            // Wraps the name in braces, so "ReportType" becomes "{ReportType}"; the doubled braces
            // are escapes inside the interpolated string.
            return $"{{{value}}}";
        }

        private (string Text, int CursorPosition) GetEndOfTemplateState()
        {
            // The cursor is always the end of the text, so placeholders are appended rather than
            // inserted in the middle.
            return (CustomFolderTemplate, CustomFolderTemplate.Length);
        }
        
        /// <summary>Consolidates the logic for inserting text and updating the cursor.</summary>
        /// <param name="edit">The initial state of the text and cursor position.</param>
        /// <param name="placeHolderViewModel">The placeholder that will be inserted.</param>
        /// <returns>The new state of the text and cursor position.</returns>
        private (string Text, int CursorPosition) InsertIntoTextBox(
            (string Text, int CursorPosition) edit,
            IPlaceHolderViewModel placeHolderViewModel)
        {
            // With text "A\" and cursor 2, placeholder Date gives "A\{Date}\" and cursor 2 + 7 =
            // 9; a cursor beyond the text length makes Insert throw.
            var text = new StringBuilder(edit.Text);
            var placeHolderText = GetPlaceholder(placeHolderViewModel.Name) + "\\";
            text.Insert(edit.CursorPosition, placeHolderText);
            return (text.ToString(), edit.CursorPosition + placeHolderText.Length);
        }

        /// <summary>
        /// Parameters that are not placeholder view models are ignored; only the resulting text is
        /// kept, and the returned cursor position goes unused.
        /// </summary>
        public void AddPlaceHolder(object? parameter)
        {
            if (parameter is IPlaceHolderViewModel placeHolderViewModel)
            {
                var initialState = GetEndOfTemplateState();
                var finalState = InsertIntoTextBox(initialState, placeHolderViewModel);

                CustomFolderTemplate = finalState.Text;
            }
        }

        /// <summary>
        /// The parameter is ignored; assigning the default again rebuilds ExportFolder only when
        /// the template differed.
        /// </summary>
        private void RestoreDefaultCustomFolderTemplate(object? parameter)
        {
            UpdateCustomFolderTemplate();
        }
    }
}
