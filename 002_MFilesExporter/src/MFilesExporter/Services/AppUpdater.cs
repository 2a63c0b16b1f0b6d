using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using MFilesExporter.Models;
using Squirrel;

namespace MFilesExporter.Services
{
    /// <summary>
    /// Extends INotifyPropertyChanged so bound views can follow IsUpdatingEnabled and
    /// CurrentUpdateInfo.
    /// </summary>
    internal interface IAppUpdater : INotifyPropertyChanged
    {
        void UpdateApp ( ) ;
        /// <summary>
        /// Returns Squirrel's UpdateInfo for the latest check.
        /// </summary>
        Task < UpdateInfo > CheckForUpdates ( ) ;
        bool IsUpdatingEnabled { get; set; }
        UpdateInfo CurrentUpdateInfo { get; }
        void HandleSquirrelEvents();
    }

    internal interface IReportWriter
    {
        /// <summary>
        /// The caller owns the returned writer and passes it to WriteReport.
        /// </summary>
        TextWriter CreateWriter(ExportRequest request);
        Task WriteReport (TextWriter writer, ReportOptions options ) ;
    }
}
