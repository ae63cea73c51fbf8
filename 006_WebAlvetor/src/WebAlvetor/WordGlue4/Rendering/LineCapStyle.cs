namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// Encapsulates information about the end-style of a line.
    /// </summary>
    public sealed class LineCapStyle
    {

        /// <summary>
        /// The style of the cap.
        /// </summary>
        private LineCap style;

        /// <summary>
        /// The defined width of the cap.
        /// </summary>
        private double width;

        /// <summary>
        /// The defined length of the cap.
        /// </summary>
        private double length;

        /// <summary>
        /// Creates a new, but non-working line cap style.
        /// </summary>
        public LineCapStyle()
        {
            // A None style with a width and length of 1 is the placeholder used by a default Pen
            // for both of its ends.
            Style = LineCap.None;
            Width = 1;
            Length = 1;
        }

        /// <summary>
        /// Creates a new cap style definition.
        /// </summary>
        /// <param name="style">The style of the end cap.</param>
        /// <param name="width">The width of the line cap style.</param>
        /// <param name="length">The length of the line cap style.</param>
        public LineCapStyle(LineCap style, double width, double length)
        {
            Style = style;
            Width = width;
            Length = length;
        }

        /// <summary>
        /// The style of this cap.
        /// </summary>
        public LineCap Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// The width of this cap.
        /// </summary>
        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        /// <summary>
        /// The length of this cap.
        /// </summary>
        public double Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// Checks to see if the given obj contains the same information.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>True if the pen object and this one have equal properties.</returns>
        public override bool Equals(object obj)
        {
            LineCapStyle p = obj as LineCapStyle;
            // All three values are compared exactly, so widths that differ only by rounding count
            // as different. A null or non-LineCapStyle object returns false.
            return p != null ? p.Style == Style && p.Width == Width && p.Length == Length : false;
        }
    }
}
