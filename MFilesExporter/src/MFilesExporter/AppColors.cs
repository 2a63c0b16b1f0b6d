/*
 * Shared SkiaSharp colors: a nine-step gray palette parsed from hex strings, running from light
 * Gray1 to dark Gray9, and one accent color.
 */
namespace MFilesExporter
{
    public static class AppColors
    {
        /// <summary>
        /// The step renderer draws its muted text with Gray5 and its strong text with Gray8.
        /// </summary>
        public static class GrayPalette
        {
            public static readonly SkiaSharp.SKColor Gray1 = SkiaSharp.SKColor.Parse("#CFD3D8");
            public static readonly SkiaSharp.SKColor Gray2 = SkiaSharp.SKColor.Parse("#B1B9C3");
            public static readonly SkiaSharp.SKColor Gray3 = SkiaSharp.SKColor.Parse("#919DAD");
            public static readonly SkiaSharp.SKColor Gray4 = SkiaSharp.SKColor.Parse("#74839B");
            public static readonly SkiaSharp.SKColor Gray5 = SkiaSharp.SKColor.Parse("#576988");
            public static readonly SkiaSharp.SKColor Gray6 = SkiaSharp.SKColor.Parse("#3A4F73");
            public static readonly SkiaSharp.SKColor Gray7 = SkiaSharp.SKColor.Parse("#1E355E");
            public static readonly SkiaSharp.SKColor Gray8 = SkiaSharp.SKColor.Parse("#031C3F");
            public static readonly SkiaSharp.SKColor Gray9 = SkiaSharp.SKColor.Parse("#00091F");
        }

        /// <summary>
        /// The three-byte constructor takes red, green and blue and leaves alpha at fully opaque.
        /// </summary>
        public static readonly SkiaSharp.SKColor AccentColor = new SkiaSharp.SKColor(43, 108, 176);
    }
}
