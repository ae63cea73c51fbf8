using System;
using System.Drawing;
using System.Linq;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// Encapsulates a set of graphics settings with which to draw a line. Similar to System.Drawing.Pen.
    /// </summary>
    public sealed class Pen
    {

        /// <summary>
        /// The color of the pen.
        /// </summary>
        private Color color;
        /// <summary>
        /// The width of the pen.
        /// </summary>
        private double width;
        /// <summary>
        /// The corner/join style of the pen.
        /// </summary>
        private LineJoin lineJoin;
        /// <summary>
        /// The content of a line's start cap.
        /// </summary>
        private LineCapStyle lineStart;
        /// <summary>
        /// The contents of a line's end cap.
        /// </summary>
        private LineCapStyle lineEnd;
        /// <summary>
        /// The dash cap style.
        /// </summary>
        private DashCap dashCap;
        /// <summary>
        /// The dash pattern of the pen's stroke.
        /// </summary>
        private double[] dashPattern;
        /// <summary>
        /// The dash offset.
        /// </summary>
        private double dashOffset;
        /// <summary>
        /// The miter limit.
        /// </summary>
        private double miterLimit;

        /// <summary>
        /// Creates a new pen.
        /// </summary>
        public Pen()
        {
            // The defaults are width 0, a miter join with limit 10, flat dash caps and an empty
            // dash pattern, which counts as not dashed.
            Color = new Color();
            Width = 0;
            LineJoin = LineJoin.Miter;
            // Each pen gets its own LineCapStyle objects, so changing one pen's caps does not
            // change another's.
            LineStart = new LineCapStyle();
            LineEnd = new LineCapStyle();
            DashCap = DashCap.Flat;
            DashPattern = new double[] { };
            DashOffset = 0;
            MiterLimit = 10;
        }

        /// <summary>
        /// Creates a new pen with the given color.
        /// </summary>
        /// <param name="color">The pen color to use.</param>
        public Pen(Color color) : this()
        {
            // this() runs first, so the remaining settings keep the defaults.
            Color = color;
        }

        /// <summary>
        /// Creates a new pen with the given color and width.
        /// </summary>
        /// <param name="color">The pen color to use.</param>
        /// <param name="width">The width of the pen to use.</param>
        public Pen(Color color, double width) : this()
        {
            Width = width;
            Color = color;
        }

        /// <summary>
        /// The color of the pen.
        /// </summary>
        public Color Color
        {
            get { return color; }
			set { color = value; }
		}

        /// <summary>
        /// The width of the pen.
        /// </summary>
        public double Width
        {
            get { return width; }
			set { width = value; }
		}

        /// <summary>
        /// Gets the end style for the pen.
        /// </summary>
        public LineJoin LineJoin
        {
            get { return lineJoin; }
            set { lineJoin = value; }
        }

        /// <summary>
        /// Gets the start cap for the pen.
        /// </summary>
        public LineCapStyle LineStart
        {
            get { return lineStart; }
            set { lineStart = value; }
        }

        /// <summary>
        /// Gets the end cap for the pen.
        /// </summary>
        public LineCapStyle LineEnd
        {
            get { return lineEnd; }
            set { lineEnd = value; }
        }

        /// <summary>
        /// Checks to see if the pen has dash properties that include valid dashes.
        /// </summary>
        public bool Dashed
        {
            get
            {
                // A null or empty pattern means a solid line.
                if (DashPattern == null || DashPattern.Length == 0) { return false; }
                double pat = 0;
                for (int i = 0; i < DashPattern.Length; i++)
                {
                    // Any negative length makes the whole pattern count as solid.
                    if (DashPattern[i] < 0) { return false; }
                    pat += DashPattern[i];
                }
                // The lengths must add up to more than zero. {0, 0} is solid, while {3, 0} is
                // dashed.
                return pat > 0;
            }
        }

        /// <summary>
        /// The dash cap style.
        /// </summary>
        public DashCap DashCap
        {
            get { return dashCap; }
            set { dashCap = value; }
        }

        /// <summary>
        /// The dash pattern
        /// </summary>
        public double[] DashPattern
        {
            get { return dashPattern; }
            set { dashPattern = value; }
        }

        /// <summary>
        /// The dash offset
        /// </summary>
        public double DashOffset
        {
            get { return dashOffset; }
            set { dashOffset = value; }
        }

        /// <summary>
        /// The sharp join limit for a path.
        /// </summary>
        public double MiterLimit
        {
            get { return miterLimit; }
            set { miterLimit = value; }
        }

        /// <summary>
        /// Checks to see if the given obj contains the same information.
        /// </summary>
        /// <param name="obj">The object to test.</param>
        /// <returns>True if the pen object and this one have equal properties.</returns>
        public override bool Equals(object obj)
        {
            if (obj is Pen p)
            {
                // Two null patterns are equal, while null and empty are not. Non-null patterns are
                // compared element by element.
                bool dashEqual = (DashPattern == null && p.DashPattern == null) ||
                    (DashPattern != null && p.DashPattern != null && DashPattern.SequenceEqual(p.DashPattern));
                // DashCap is not compared, so pens that differ only in dash cap count as equal.
                return p.Color.Equals(Color) &&
                    DashOffset == p.DashOffset &&
                    dashEqual &&
                    Equals(LineStart, p.LineStart) &&
                    Equals(LineEnd, p.LineEnd) &&
                    LineJoin == p.LineJoin &&
                    MiterLimit == p.MiterLimit &&
                    Width == p.Width;
            }
            return false;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = Color.GetHashCode();
                hash = hash * 31 + Width.GetHashCode();
                hash = hash * 31 + LineJoin.GetHashCode();
                hash = hash * 31 + MiterLimit.GetHashCode();
                hash = hash * 31 + DashOffset.GetHashCode();
                return hash;
            }
        }
    }
}
