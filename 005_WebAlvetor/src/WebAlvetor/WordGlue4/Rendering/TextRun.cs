/*
 * Holds a run of text with its brush, font, character spacing and horizontal scale, plus the
 * advance width of each character. When no widths are supplied, SetText computes them from a
 * FontMetrics2. That metrics object is created on first need and also returned by GetMetrics.
 */
using System;
using System.Diagnostics;

namespace WebAlvetor.WordGlue4.Rendering {
    /// <summary>
    /// Contains information about a single run of draw text.
    /// </summary>
    public class TextRun {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly Brush brush;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly Font font;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly double charSpacing;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly double charScale;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string text;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double[] widths;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IFontMetrics metrics;

        /// <summary>
        /// A run built with this constructor has no extra spacing and a scale of 1.
        /// </summary>
        public TextRun(string s, Brush brush, Font font)
            : this(brush, font, 0, 1) {
            SetText(s);
        }

        internal TextRun(Brush brush, Font font, double charSpacing, double charScale) {
            this.font = font;
            this.brush = brush;
            this.charSpacing = charSpacing;
            this.charScale = charScale;
            text = string.Empty;
            widths = null;
        }

        internal TextRun(string text, double[] widths, Brush brush, Font font, double charSpacing, double charScale) {
            this.font = font;
            this.brush = brush;
            this.charSpacing = charSpacing;
            this.charScale = charScale;
            SetText(text, widths);
        }

        internal void SetText(string s) {
            SetText(s, null);
        }

        /// <summary>
        /// Each width is the measured glyph width times charScale plus charSpacing, with zero as
        /// the floor: a glyph of 6 at scale 0.5 with spacing -4 gives 0, not -1. Widths that are
        /// passed in are kept as given, and null text becomes empty.
        /// </summary>
        internal void SetText(string s, double[] charWidths) {
            text = s ?? string.Empty;
            widths = charWidths;

            if (widths == null) {
                widths = new double[text.Length];
                if (metrics == null) {
                    metrics = new FontMetrics2(font);
                }
                for (int i = 0; i < text.Length; i++) {

                    widths[i] = Math.Max(0, metrics.MeasureChar(text[i]) * charScale + charSpacing);

                }
            }
        }

        internal IFontMetrics GetMetrics() {

            if (metrics == null) {
                metrics = new FontMetrics2(font);
            }

            return metrics;

        }

        public string Text => text;

        public double[] Widths => widths;

        public Brush Brush => brush;

        public Font Font => font;

        public double CharSpacing => charSpacing;

        public double CharScale => charScale;

    }

}
