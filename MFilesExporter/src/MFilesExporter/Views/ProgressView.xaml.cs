/*
 * Keeps a Skia element in step with its progress view model. When the DataContext changes, the
 * PropertyChanged handler moves from the old view model to the new one and the element is
 * invalidated. Any later property change also invalidates it, and the paint handler passes the
 * surface to the view model's Paint.
 */
using System.Windows;
using System.Windows.Controls;
using SkiaSharp;
using SkiaSharp.Views.Desktop;
using System.ComponentModel;
using MFilesExporter.Services;

namespace MFilesExporter.Views
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : UserControl
    {
        public ProgressView()
        {
            InitializeComponent();

            DataContextChanged += ProgressView_DataContextChanged;
        }

        void ProgressView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldViewModel = e.OldValue as ViewModels.IProgressViewModel;
            var newViewModel = e.NewValue as ViewModels.IProgressViewModel;

            // Unsubscribing stops a replaced view model from still triggering redraws of this
            // view.
            if (oldViewModel != null )
                oldViewModel.PropertyChanged -= ProgressView_PropertyChanged;

            if (newViewModel != null )
                newViewModel.PropertyChanged += ProgressView_PropertyChanged;
            
            skElement.InvalidateVisual();
        }

        void ProgressView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            skElement.InvalidateVisual();
        }

        private void skElement_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var preview = this.DataContext as ViewModels.IProgressViewModel;
            // When the DataContext is not a progress view model, the paint handler draws nothing.
            if (preview == null)
                return;

            preview.Paint(e.Info, e.Surface);
        }
    }
}
