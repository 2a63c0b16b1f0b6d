using MFilesExporter.Factories;
using MFilesExporter.Models;
using MFilesExporter.Services;
using MFilesExporter.ViewModels.Wizard;
using SkiaSharp;
using System.ComponentModel;

namespace MFilesExporter.ViewModels
{
    /// <summary>
    /// Implements data visualization logic for application's progress diagram.
    /// </summary>
    internal class ProgressViewModel
        : ViewModelBase
        , IProgressViewModel
        , INotifyPropertyChanged
    {
        private WizardStep
            currentItem;
        private readonly IImagePainter
            painter;
        private readonly ItemFactory
            progressItemFactory;


        /// <summary>
        /// Specifies what the current progress bar stage is.
        /// </summary>
        public WizardStep
            CurrentItem
        {
            get => this.currentItem;
            set
            {
                // Only a real step change notifies; a view that repaints on this notification will
                // not repaint for a repeated assignment.
                if (this.currentItem != value)
                {
                    this.currentItem = value;
                    this.OnPropertyChanged(nameof(this.CurrentItem));
                }
            }
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public ProgressViewModel(IImagePainter painter, ItemFactory progressItemFactory)
        {
            // Starts at the connection step; the field is set directly, so no change notification
            // is raised during construction.
            this.currentItem = WizardStep.Connection;
            this.painter = painter;
            this.progressItemFactory = progressItemFactory;
        }

        /// <summary>
        /// Paints current step.
        /// </summary>
        public void Paint(SKImageInfo imageInfo, SKSurface surface)
        {
            // The painter receives the factory's steps with the current one marked, so the diagram
            // shows the factory's step names.
            this.painter.Paint(
                imageInfo,
                surface,
                this.progressItemFactory.CreateProgressState(this.CurrentItem));
        }
    }
}
