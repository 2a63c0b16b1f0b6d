// Stand-in for SkiaSharp.Views.WPF.SKElement: a WPF element that lets its PaintSurface handler draw
// on a Skia surface over a bitmap, then shows that bitmap.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SkiaSharp.Views.Desktop;

namespace SkiaSharp.Views.WPF
{
    public class SKElement : FrameworkElement
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            int width = (int)ActualWidth, height = (int)ActualHeight;
            if (width <= 0 || height <= 0 || Visibility != Visibility.Visible)
                return;

            var info = new SKImageInfo(width, height, SKColorType.Bgra8888, SKAlphaType.Premul);
            // Fixed at 96 DPI, so one pixel is one device-independent unit, whereas SkiaSharp's
            // SKElement scales its surface to the screen's DPI unless IgnorePixelScaling is set.
            var bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Pbgra32, null);
            bitmap.Lock();
            using (var surface = SKSurface.Create(info, bitmap.BackBuffer, bitmap.BackBufferStride))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
            }
            bitmap.AddDirtyRect(new Int32Rect(0, 0, width, height));
            bitmap.Unlock();
            drawingContext.DrawImage(bitmap, new Rect(0, 0, width, height));
        }
    }
}
