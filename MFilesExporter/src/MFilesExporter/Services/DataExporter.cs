/*
 * Declares a CSV-only file format enum and four small contracts: exporting a date range into a
 * directory, an async startup task, painting ExportProgressState (aliased as ChartData) onto a
 * SkiaSharp surface, and a filter that excludes names and reports whether a name is included.
 */
using ChartData = MFilesExporter.Models.ExportProgressState;
using MFilesExporter.Models;
using System;
using System.Threading.Tasks;

namespace MFilesExporter.Services
{
    [Serializable]
    public enum ExportFileFormat
    {
        CSV
    }

    public interface IRangeExporter
    {

        void ExportRange ( string exportDir , DateTime from , DateTime until ) ;
    }

    internal interface IStartupTask
    {
        Task RunAsync ( ) ;
    }

    internal interface IImagePainter
    {
        void Paint ( SkiaSharp . SKImageInfo info , SkiaSharp . SKSurface surface , ChartData data ) ;
    }

    internal interface IExclusionFilter
    {

        bool IsIncluded ( string name ) ;

        void Exclude ( string name ) ;
    }
}
