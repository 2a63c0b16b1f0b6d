/*
 * Holds the version export choices of the wizard: a mode from ExportVersionMode and optional From
 * and Until dates. GetExportOptions turns them into an ExportRange.
 */
using MFilesExporter.Models;
using MFilesExporter.ViewModels;
using System;

namespace MFilesExporter.ViewModels.Wizard
{
    internal class VersionExportViewModel : ViewModelBase, IVersionExportViewModel
    {
        public VersionExportViewModel()
        {
            // Lists every member of ExportVersionMode for selection. The array is fixed once
            // built, as the property has no setter.
            _AllVersionExportModes = (ExportVersionMode[])Enum.GetValues(typeof(ExportVersionMode));
            // Latest is the preselected mode, while From and Until start as null.
            VersionExportMode = ExportVersionMode.Latest;
        }

        private ExportVersionMode _VersionExportMode;

        public ExportVersionMode VersionExportMode
        {
            get
            {
                return _VersionExportMode;
            }
            set
            {
                if (_VersionExportMode != value)
                {
                    _VersionExportMode = value;
                    OnPropertyChanged(nameof(VersionExportMode));
                }
            }
        }

        private DateTime? _From = null;

        public DateTime? From
        {
            get
            {
                return _From;
            }
            set
            {
                if (_From != value)
                {
                    _From = value;
                    OnPropertyChanged(nameof(From));
                }
            }
        }

                
        private DateTime? _Until = null;

        public DateTime? Until
        {
            get
            {
                return _Until;
            }
            set
            {
                if (_Until != value)
                {
                    _Until = value;
                    OnPropertyChanged(nameof(Until));
                }
            }
        }

        private readonly ExportVersionMode[] _AllVersionExportModes;

        public ExportVersionMode[] AllVersionExportModes
        {
            get
            {
                return _AllVersionExportModes;
            }
        }

        /// <summary>
        /// Creates a new ExportRange on each call from the current mode and dates, passing null
        /// dates as null. This class sets no rule on how From and Until relate or whether they
        /// apply to the chosen mode.
        /// </summary>
        public ExportRange GetExportOptions()
        {
            return new ExportRange(this.VersionExportMode, this.From, this.Until);
        }
    }
}
