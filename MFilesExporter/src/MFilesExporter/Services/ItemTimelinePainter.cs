/*
 * Draws a vertical step timeline on a Skia surface. It shows a heading with the current step
 * number and the step count, then one circle and one label per item, with lines between them. The
 * current item gets a green circle and a strong label, and the rest are muted. The paints are
 * static and shared by every call. The canvas is cleared first, so each call redraws the whole
 * chart.
 */
using MFilesExporter.Models;
using System;
using SkiaSharp;

namespace MFilesExporter.Services
{
    internal class ItemTimelinePainter : IChartPainter
    {
        private static readonly SKPaint labelPaint = new SKPaint()
        {
            Color = Palette.StrongColor,
            TextSize = 16,
            SubpixelText = false,
            IsAntialias = true,
            Typeface = SKTypeface.FromTypeface(SKTypeface.Default, SKTypefaceStyle.Bold)
        };

        private static readonly SKPaint selectedCirclePaint = new SKPaint()
        {
            Color = ThemeColors.Green,
            IsStroke = true,
            IsAntialias = true,
            StrokeWidth = 2
        };

        private static readonly SKPaint unselectedCirclePaint = new SKPaint()
        {
            Color = Palette.MutedColor,
            IsAntialias = true,
            IsStroke = true,
            StrokeWidth = 2
        };

        private static readonly SKPaint linePaint = new SKPaint()
        {
            Color = Palette.MutedColor,
            IsAntialias = true,
            StrokeWidth = 2
        };

        private static readonly SKPaint unselectedLabelPaint = new SKPaint()
        {
            Color = Palette.MutedColor,
            IsAntialias = true,
            TextSize = 18
        };

        private static readonly SKPaint selectedLabelPaint = new SKPaint()
        {
            Color = Palette.StrongColor,
            IsAntialias = true,
            TextSize = 18,
            Typeface = SKTypeface.FromTypeface(SKTypeface.Default, SKTypefaceStyle.Normal)
        };

        void IChartPainter.Paint(SKImageInfo info, SKSurface surface, ChartModel options)
        {
            DrawChart(info, surface, options);
        }

        public static void DrawChart(SKImageInfo info, SKSurface surface, ChartModel options)
        {
            var canvas = surface.Canvas;
            // Clearing to transparent wipes the previous frame and lets the host background show
            // through.
            canvas.Clear(SKColors.Transparent);

            // Fixed pixel layout: item i has its circle centre at y = 70 + 55*i, so the fourth
            // item (i = 3) sits at y 235.
            var layout = new { X = 20f, Y = 22f, Spacing = 55f, ItemsTop = 70f, CircleRadius = 9f, LabelOffsetX = 30f, LineMargin = 16f };

            int currentStepIndex = ItemLocator.IndexOf(options.Items, options.CurrentItem);
            // The step number is one-based, so with the current item at index 2 of 5 the heading
            // gets 3 and 5, upper-cased after formatting.
            int stepNumber = currentStepIndex + 1;
            int stepCount = options.Items.Length;

            canvas.DrawText(
                String.Format(Localized.Main.StepsIconLabelF, stepNumber, stepCount).ToUpperInvariant(),
                x: layout.X, y: layout.Y, labelPaint);

            // Worked numbers: circle centres sit at x 29 (20 + 9) and labels start at x 59 (29 +
            // 30).
            float circleOffset = layout.X + layout.CircleRadius;
            float itemOffset = circleOffset + layout.LabelOffsetX;
            // Half the cap height moves the baseline down, so capital letters sit centred on the
            // circle's y.
            float textCenterOffset = unselectedLabelPaint.FontMetrics.CapHeight / 2f;

            for (int i = 0; i < options.Items.Length; i++)
            {
                canvas.DrawCircle(circleOffset, GetItemY(i), layout.CircleRadius, i == currentStepIndex ? selectedCirclePaint : unselectedCirclePaint);
                canvas.DrawText(options.Items[i].Name, itemOffset, GetLabelY(i), i == currentStepIndex ? selectedLabelPaint : unselectedLabelPaint);
                // Lines go only between neighbouring items, so n items draw n - 1 lines.
                if (i != options.Items.Length - 1)
                {
                    canvas.DrawLine(circleOffset, GetLineStartY(i), circleOffset, GetLineStopY(i), linePaint);
                }
            }

            // Local functions
            float GetItemY(int i) => layout.ItemsTop + i * layout.Spacing;                                      // Y-position for center of current item
            float GetLabelY(int i) => GetItemY(i) + textCenterOffset;                                           // Y-position for item label, aligned to center of item
            float GetLineStartY(int i) => GetItemY(i) + layout.LineMargin;                                      // Y-position for start of connecting line between circles
            // Example: item 0 is at y 70 and item 1 at y 125, so the line runs from 86 to 109 and
            // leaves 16 px clear beside each circle.
            float GetLineStopY(int i) => GetItemY(i + 1) - layout.LineMargin;                                   // Y-position for stop of connecting line between circles
        }

        /// <summary>
        /// Two gray shades: muted for inactive circles, lines and labels, and strong for the
        /// heading and the current label.
        /// </summary>
        public static class Palette
        {
            public static readonly SKColor MutedColor = ThemeColors.GrayPalette.Gray5;
            public static readonly SKColor StrongColor = ThemeColors.GrayPalette.Gray8;
        }
    }
}
