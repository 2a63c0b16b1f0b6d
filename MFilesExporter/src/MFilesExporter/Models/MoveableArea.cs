namespace MFilesExporter.Models
{
    /// <summary>
    /// The layout values of the step diagram, in the order the constructor takes them: left
    /// margin, header baseline, row height, first row centre, circle radius, label offset and line
    /// margin.
    /// </summary>
    public class MoveableArea<TMinX, THeaderY, THeight, TMinY, TRadius, TWidth, TLineMargin>
    {
        private readonly TMinX minX;
        private readonly THeaderY headerY;
        private readonly THeight height;
        private readonly TMinY minY;
        private readonly TRadius radius;
        private readonly TWidth width;
        private readonly TLineMargin lineMargin;

        public MoveableArea(TMinX minX, THeaderY headerY, THeight height, TMinY minY, TRadius radius, TWidth width, TLineMargin lineMargin)
        {
            this.minX = minX;
            this.headerY = headerY;
            this.height = height;
            this.minY = minY;
            this.radius = radius;
            this.width = width;
            this.lineMargin = lineMargin;
        }

        public TMinX MinX() => minX;
        public THeaderY HeaderY() => headerY;
        public THeight Height() => height;
        public TMinY MinY() => minY;
        public TRadius Radius() => radius;
        public TWidth Width() => width;
        public TLineMargin LineMargin() => lineMargin;
    }
}
