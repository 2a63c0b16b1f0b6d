/*
 * Backs the file export step by choosing the target folder and deriving from it the metadata file
 * path and the folder for exported files. Changing Vault calls ResetFolder, which sets Folder to a
 * unique subfolder from ExportService built from the vault name and VaultService's export
 * timestamp. Changing Folder, whether by reset, by Browse or directly, recomputes MetadataFilePath
 * and FileFolder through FormatPaths. The two commands let the view run Browse and ResetFolder.
 */
using System.Windows.Input;
using MFilesExporter.Services;
using MFilesExporter.ViewModels;

namespace MFilesExporter.ViewModels.Wizard
{
    internal class FileExportViewModel : ViewModelBase, IFileExportViewModel
    {
        private readonly ExportService _ExportService;
        private readonly DialogService _DialogService;
        private readonly VaultService _VaultService;

        private readonly ICommand _BrowseCommand;
        private readonly ICommand _SetDefaultFolderCommand;

        public FileExportViewModel(ExportService exportService, DialogService dialogService,
            VaultService vaultService)
        {
            // Backing fields are set directly, so no PropertyChanged fires for these empty
            // defaults.
            _Folder = string.Empty;
            _MetadataFilePath = string.Empty;
            _FileFolder = string.Empty;
            _Vault = string.Empty;


            this._BrowseCommand = new RelayCommand(_ => Browse(), _ => true);
            this._SetDefaultFolderCommand = new RelayCommand(_ => ResetFolder(), _ => true);

            _ExportService = exportService;
            _DialogService = dialogService;
            // FormatPaths must be attached before ResetFolder runs. Otherwise the first Folder
            // would leave MetadataFilePath and FileFolder empty.
            PropertyChanged += FormatPaths;
            IsExportFilesChecked = true;
            // ResetFolder uses _VaultService, so it has to be assigned before the call below.
            _VaultService = vaultService;

            // Vault is still empty here, so the first folder is computed from an empty vault name.
            // Setting Vault later recomputes it.
            ResetFolder();
        }
        /// <summary>
        /// A Folder change rebuilds both derived paths. A Vault change comes back here through
        /// ResetFolder setting Folder, so a new vault updates all three values. Derived paths set
        /// by hand are replaced on the next Folder change.
        /// </summary>
        private void FormatPaths(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Folder):
                    this.MetadataFilePath = this._ExportService.CombineFilePath(this.Folder, "metadata",
                        ExportFileFormat.CSV);
                    this.FileFolder = this._ExportService.GetFileFolder(this.Folder);
                    break;
                case nameof(Vault):
                    ResetFolder();
                    break;
            }
        }

        /// <summary>
        /// If the computed subfolder equals the current Folder, the setter does nothing and the
        /// derived paths are not recomputed.
        /// </summary>
        public void ResetFolder()
        {
            this.Folder =
                this._ExportService.GetUniqueSubfolder(this.Vault, this._VaultService.GetExportTimestamp());
        }

        /// <summary>
        /// A null result from the dialog leaves Folder and the derived paths unchanged. Any other
        /// result becomes the new Folder and triggers FormatPaths.
        /// </summary>
        public void Browse()
        {
            var vaultFolder = this._DialogService.ShowFolderBrowserDialog(this.Folder);
            if (vaultFolder != null) this.Folder = vaultFolder;
        }

        public ICommand BrowseCommand
        {
            get
            {
                return _BrowseCommand;
            }
        }

        public ICommand SetDefaultFolderCommand
        {
            get
            {
                return _SetDefaultFolderCommand;
            }
        }

        private string _Folder;

        public string Folder
        {
            get
            {
                return _Folder;
            }
            set
            {
                if (_Folder != value)
                {
                    _Folder = value;
                    OnPropertyChanged(nameof(Folder));
                }
            }
        }


        private bool _IsExportFilesChecked;

        public bool IsExportFilesChecked
        {
            get
            {
                return _IsExportFilesChecked;
            }
            set
            {
                if (_IsExportFilesChecked != value)
                {
                    _IsExportFilesChecked = value;
                    OnPropertyChanged(nameof(IsExportFilesChecked));
                }
            }
        }

        private string _MetadataFilePath;

        public string MetadataFilePath
        {
            get
            {
                return _MetadataFilePath;
            }
            set
            {
                if (_MetadataFilePath != value)
                {
                    _MetadataFilePath = value;
                    OnPropertyChanged(nameof(MetadataFilePath));
                }
            }
        }

        private string _FileFolder;

        public string FileFolder
        {
            get
            {
                return _FileFolder;
            }
            set
            {
                if (_FileFolder != value)
                {
                    _FileFolder = value;
                    OnPropertyChanged(nameof(FileFolder));
                }
            }
        }
        private string _Vault;

        public string Vault
        {
            get
            {
                return _Vault;
            }
            set
            {
                if (_Vault != value)
                {
                    _Vault = value;
                    OnPropertyChanged(nameof(Vault));
                }
            }
        }
    }
}
