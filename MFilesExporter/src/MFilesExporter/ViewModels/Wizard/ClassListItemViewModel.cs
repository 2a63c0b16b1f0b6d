using System.ComponentModel;

namespace MFilesExporter.ViewModels.Wizard
{
    /// <summary>
    /// A view model for a class list element.
    /// </summary>
    internal class ClassListItemViewModel
        : ViewModelBase
        , IClassListItemViewModel
        , INotifyPropertyChanged
    {
        private int
            id;
        private string
            name;
        private int
            totalItems;
        private int
            deletedItems;
        private int
            notDeletedItems;
        private bool
            isSelected;


        /// <summary>
        /// Provides a class id (M-Files ObjVer).
        /// </summary>
        public int
            Id
        {
            get => id;
            set
            {
                this.id = value;
            }
        }


        /// <summary>
        /// Provides a class name.
        /// </summary>
        public string
            Name
        {
            get => name;
            set
            {
                this.name = value;
            }
        }


        /// <summary>
        /// Provides total number of current class items (including deleted).
        /// </summary>
        public int
            TotalItems
        {
            get => totalItems;
            set
            {
                this.totalItems = value;
            }
        }

        /// <summary>
        /// Provides the number of deleted class items.
        /// </summary>
        public int
            DeletedItems
        {
            get => deletedItems;
            set
            {
                this.deletedItems = value;
            }
        }

        /// <summary>
        /// Provides the number of non-deleted class items.
        /// </summary>
        public int
            NotDeletedItems
        {
            get => notDeletedItems;
            set
            {
                this.notDeletedItems = value;
            }
        }

        /// <summary>
        /// Contains whether this instance is selected.
        /// </summary>
        public bool
            IsSelected
        {
            get => this.isSelected;
            set
            {
                // Only real selection changes notify, which drives the total-count recalculation
                // in ClassListViewModel.
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public
        ClassListItemViewModel()
        {
            // Name starts non-null, so bindings and comparisons need no null check before it is
            // assigned.
            this.name = string.Empty;
        }
    }
}
