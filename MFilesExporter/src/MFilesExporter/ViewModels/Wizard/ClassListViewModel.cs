/*
 * Holds the classes offered for export with their export options, and keeps TotalExportItemCount
 * equal to the summed item counts of the selected classes. The constructor subscribes to the
 * instance's own PropertyChanged. Assigning Items attaches a selection listener to each new item
 * and recounts, and toggling IsExportDeletedItemsEnabled also recounts, so selection changes, bulk
 * select or deselect and the deleted-items option all refresh the total. SegmentSize and
 * SelectedSearchType are plain settings with change notification.
 */
using MFilesApi.Services;
using System;
using System.Linq;
using System.Windows.Input;

namespace MFilesExporter.ViewModels.Wizard
{
    internal class ClassListViewModel
        : ViewModelBase
        , IClassListViewModel
    {
        /// <summary>
        /// Starts as an empty array so the count query and the select and deselect loops have
        /// something to iterate before the first assignment.
        /// </summary>
        private IClassListItemViewModel[]
            items;
        private bool
            isExportDeletedItemsEnabled;
        private int
            segmentSize;
        private SearchType
            selectedSearchType;
        private int
            totalExportItemCount;
        private readonly SearchType[]
            searchTypes;
        private readonly ICommand
            selectAllCommand;
        private readonly ICommand
            deselectAllCommand;


        /// <summary>
        /// Contains the file models to be exported.
        /// </summary>
        public IClassListItemViewModel[]
            Items
        {
            get => this.items;
            set
            {
                // Compares references, so assigning a new array with the same items still counts
                // as a change and re-runs the subscription and the recount.
                if (this.items != value)
                {
                    this.items = value;
                    this.OnPropertyChanged(nameof(Items));
                }
            }
        }


        /// <summary>
        /// Determines whether the item's deleted flag should be ignored.
        /// </summary>
        public bool
            IsExportDeletedItemsEnabled
        {
            get => this.isExportDeletedItemsEnabled;
            // Changing this switches each selected item's contribution between TotalItems and
            // NotDeletedItems through the constructor's handler.
            set
            {
                if (this.isExportDeletedItemsEnabled != value)
                {
                    this.isExportDeletedItemsEnabled = value;
                    this.OnPropertyChanged(nameof(IsExportDeletedItemsEnabled));
                }
            }
        }


        /// <summary>
        /// Specifies how many items to export during one request.
        /// </summary>
        public int
            SegmentSize
        {
            get => this.segmentSize;
            set
            {
                if (this.segmentSize != value)
                {
                    this.segmentSize = value;
                    this.OnPropertyChanged(nameof(SegmentSize));
                }
            }
        }


        /// <summary>
        /// Determines which search option to use when exporting individual items as such.
        /// </summary>
        public SearchType
            SelectedSearchType
        {
            get => this.selectedSearchType;
            set
            {
                if (this.selectedSearchType != value)
                {
                    this.selectedSearchType = value;
                    this.OnPropertyChanged(nameof(SelectedSearchType));

                }
            }
        }


        /// <summary>
        /// Contains the total amount of items to be exported.
        /// </summary>
        public int
            TotalExportItemCount
        {
            get => this.totalExportItemCount;
            // Within this class it is set only by CountChanged, and the equality check keeps a
            // recount that yields the same sum from raising a notification.
            set
            {
                if (this.totalExportItemCount != value)
                {
                    this.totalExportItemCount = value;
                    this.OnPropertyChanged(nameof(TotalExportItemCount));
                }
            }
        }


        /// <summary>
        /// Contains the available search types.
        /// </summary>
        public SearchType[]
            SearchTypes
        {
            get => this.searchTypes;
        }


        /// <summary>
        /// Provides a command to select all of the class items.
        /// </summary>
        public ICommand
            SelectAllCommand
        {
            get => this.selectAllCommand;
        }


        /// <summary>
        /// Provides a command to deselect all of the class items.
        /// </summary>
        public ICommand
            DeselectAllCommand
        {
            get => this.deselectAllCommand;
        }


        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public ClassListViewModel()
        {
            this.items = new ClassListItemViewModel[0];
            this.selectAllCommand = new RelayCommand(_ => this.SelectAll(), _ => true);
            this.deselectAllCommand = new RelayCommand(_ => this.DeselectAll(), _ => true);
            // Lists every member of SearchType in declared order, so new enum values appear among
            // the choices without further code.
            this.searchTypes = (SearchType[])Enum.GetValues(typeof(SearchType));
            this.SelectedSearchType = SearchType.AllAtOnce;
            this.SegmentSize = 1000;
            this.PropertyChanged +=
                (s, e) =>
                {
                    switch (e.PropertyName)
                    {
                        case nameof(Items):
                            // Subscribes each item of the new array so that later IsSelected
                            // toggles trigger a recount, then recounts once for the new set.
                            foreach(var item in this.Items) item.PropertyChanged += CountChangedHandler;
                            this.CountChanged();
                            break;
                        case nameof(IsExportDeletedItemsEnabled):
                            this.CountChanged();
                            break;
                    }
                };
        }

        /// <summary>
        /// Only IsSelected notifications from an item trigger a recount; other property names are
        /// ignored.
        /// </summary>
        private void CountChangedHandler(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IClassListItemViewModel.IsSelected))
            {
                this.CountChanged();
            }
        }

        /// <summary>
        /// With classes A (TotalItems 10, NotDeletedItems 7) and B (5, 5) both selected, the total
        /// is 12 when deleted items are excluded and 15 when included; deselecting B gives 7 or 10,
        /// and no selection gives 0.
        /// </summary>
        private void CountChanged()
        {
            this.TotalExportItemCount = Items
                .Where(item => item.IsSelected)
                .Sum(item => this.IsExportDeletedItemsEnabled ? item.TotalItems : item.NotDeletedItems);
        }

        /// <summary>
        /// Deselect all export items.
        /// </summary>
        public void DeselectAll()
        {
            // Each IsSelected change fires that item's own notification, so the total is recounted
            // once for each item that actually changes, and items already deselected raise
            // nothing.
            foreach (IClassListItemViewModel item in this.Items)
                item.IsSelected = false;
        }

        /// <summary>
        /// Select all export items.
        /// </summary>
        public void SelectAll()
        {
            // Follows the same per-item recount path as DeselectAll; items that are already
            // selected raise no notification.
            foreach (IClassListItemViewModel item in this.Items)
                item.IsSelected = true;
        }
    }
}
