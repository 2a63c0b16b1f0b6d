/*
 * Observable progress state that holds the current wizard step and paints onto a SkiaSharp surface
 * described by an SKImageInfo.
 */
using System.ComponentModel;
using MFilesExporter.ViewModels.Wizard;
using SkiaSharp;

namespace MFilesExporter.ViewModels
{
    public interface IProgressViewModel : INotifyPropertyChanged
    {
        WizardStep CurrentItem { get; set; }
        void Paint(SKImageInfo info, SKSurface surface);
    }
}
