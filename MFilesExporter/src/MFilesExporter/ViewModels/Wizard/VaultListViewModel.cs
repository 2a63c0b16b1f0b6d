/*
 * Holds the list of vaults for the wizard and the selected one, and selects the first vault
 * whenever a new list is assigned.
 */
using System.Linq;

namespace MFilesExporter.ViewModels.Wizard
{
    internal class VaultListViewModel : ViewModelBase, IVaultListViewModel
    {
        public VaultListViewModel()
        {
            PropertyChanged += UpdateDefaultVault;
        }

        /// <summary>
        /// Only replacing Items acts here: a null or empty array gives a null SelectedItem. Because
        /// the setter compares array references, changing elements in place keeps the old
        /// selection.
        /// </summary>
        private void UpdateDefaultVault(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Items))
            {
                SelectedItem = Items?.FirstOrDefault();
            }
        }

        private IVaultListItemViewModel[] _Items;

        public IVaultListItemViewModel[] Items
        {
            get
            {
                return _Items;
            }
            set
            {
                if (_Items != value)
                {
                    _Items = value;
                    OnPropertyChanged(nameof(Items));
                }
            }
        }

        private IVaultListItemViewModel _SelectedItem;

        public IVaultListItemViewModel SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            set
            {
                if (_SelectedItem != value)
                {
                    _SelectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }
    }
}
