/*
 * Draws a vertical step indicator onto a Skia surface: a "STEP n / m" header, then for each item a
 * ring, its name and a connector line down to the next ring. Callers reach it through
 * IImagePainter.Paint or the static DrawSteps. Positions come from a MoveableArea built with fixed
 * numbers. Local functions turn a step index into y positions, and the paints are static objects
 * shared by every call.
 */
using MFilesExporter.Models;
using MFilesExporter.ViewModels;
using SkiaSharp;
using SkiaSharp.Views.Desktop;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MFilesExporter.Services
{
    class StepIndicatorRenderer : IImagePainter
    {
        void IImagePainter.Paint(SKImageInfo info, SKSurface surface, ExportProgressState item)
        {
            DrawSteps(info, surface, item);
        }

        public static void DrawSteps(SKImageInfo info, SKSurface surface, ExportProgressState item)
        {
            var gui = new LayoutState();

            var canvas = surface.Canvas;

            // Clearing to transparent wipes whatever the surface held, so only this frame's
            // drawing remains.
            canvas.Clear(SKColors.Transparent);
            gui.Layout = new MoveableArea<float, float, float, float, float, float, float>(20, 22, 55, 70, 9, 30, 16);

            // If CurrentItem is not in Items, IndexOf gives -1, the header reads "STEP 0 / n", and
            // no step gets the active paints. With three items and the second current, the index
            // is 1 and the header reads "STEP 2 / 3".
            var currentIndex = Array.IndexOf(item.Items, item.CurrentItem);
            // ToUpperInvariant upper-cases the header the same way under every culture.
            var currentStepMarker = $"Step {(currentIndex + 1)} / {item.Items.Length}".ToUpperInvariant();
            canvas.DrawText(currentStepMarker, gui.Layout.MinX(), gui.Layout.HeaderY(), StepsHeaderPaint);

            var stepPointCenterX = gui.Layout.MinX() + gui.Layout.Radius();
            // Titles start one layout Width to the right of the ring centers.
            var stepTitleLeft = stepPointCenterX + gui.Layout.Width();                

            var stepTitleTextHeight = StepNotActivePaint.FontMetrics.CapHeight;

            // This must be set before the loop, because GetPointTextY reads gui.Baseline when it
            // is called. Putting the baseline half a cap height below the ring center centers
            // capital letters on the ring.
            gui.Baseline = stepTitleTextHeight / 2;
            for (int i = 0; i < item.Items.Length; i++)
            {
                canvas.DrawCircle(stepPointCenterX, GetPointCircleCenterY(i), gui.Layout.Radius(), i == currentIndex ? StepPointPaint : StepPointNotActivePaint);
                canvas.DrawText(item.Items[i].Name, stepTitleLeft, GetPointTextY(i), i == currentIndex ? StepActivePaint : StepNotActivePaint);
                // The last step has no next ring, so no connector line is drawn below it.
                if (i != item.Items.Length - 1)
                    canvas.DrawLine(stepPointCenterX, GetLineTopY(i), stepPointCenterX, GetLineBottomY(i), LinePaint);
            }
           
            // Ring i is centered at MinY + i × Height, so the steps sit one Height apart.
            float GetPointCircleCenterY(int ix)
            {
                return gui.Layout.MinY() + ix * gui.Layout.Height();
            }

            float GetPointTextY(int ix)
            {
                return GetPointCircleCenterY(ix) + gui.Baseline;
            }

            float GetLineTopY(int ix)
            {
                return GetPointCircleCenterY(ix) + gui.Layout.LineMargin();
            }

            // Each connector runs from LineMargin below ring i's center to LineMargin above ring
            // i+1's center.
            float GetLineBottomY(int ix)
            {
                return GetPointCircleCenterY(ix + 1) - gui.Layout.LineMargin();
            }
        }

        /// <summary>
        /// The local functions capture this struct variable, so they see the Baseline value
        /// assigned after the layout was set.
        /// </summary>
        struct LayoutState
        {
            public MoveableArea<float, float, float, float, float, float, float> Layout;
            public float Baseline;
        }

        /// <summary>
        /// Paints are created once per type and reused for every frame.
        /// </summary>
        static readonly SKPaint StepsHeaderPaint = new SKPaint()
        {
            Color = RendererColors.StrongText,
            TextSize = 16,
            SubpixelText = false,
            IsAntialias = true,
            Typeface = SKTypeface.FromTypeface(SKTypeface.Default, SKTypefaceStyle.Bold)
        };

        /// <summary>
        /// Rings are stroked, not filled; the active ring gets the accent color and the others get
        /// the muted gray.
        /// </summary>
        static readonly SKPaint StepPointPaint = new SKPaint()
        {
            Color = AppColors.AccentColor,
            IsStroke = true,
            IsAntialias = true,
            StrokeWidth = 2,
        };

        static readonly SKPaint StepPointNotActivePaint = new SKPaint()
        {
            Color = RendererColors.MutedText,
            IsAntialias = true,
            IsStroke = true,
            StrokeWidth = 2,
        };

        static readonly SKPaint LinePaint = new SKPaint()
        {
            Color = RendererColors.MutedText,
            IsAntialias = true,
            StrokeWidth = 2,
        };

        static readonly SKPaint StepNotActivePaint = new SKPaint()
        {
            Color = RendererColors.MutedText,
            IsAntialias = true,
            TextSize = 18
        };

        static readonly SKPaint StepActivePaint = new SKPaint()
        {
            Color = RendererColors.StrongText,
            IsAntialias = true,
            TextSize = 18,
            Typeface = SKTypeface.FromTypeface(SKTypeface.Default, SKTypefaceStyle.Normal)
        };


        /// <summary>
        /// Maps the palette grays to the two text roles used by the paints above.
        /// </summary>
        public static class RendererColors
        {
            public static readonly SKColor MutedText = AppColors.GrayPalette.Gray5;

            public static readonly SKColor StrongText = AppColors.GrayPalette.Gray8;
        }
    }
}
