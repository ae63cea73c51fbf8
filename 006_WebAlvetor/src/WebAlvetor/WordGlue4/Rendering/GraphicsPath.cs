using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Text;
using System.Linq;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// Represents a path of points and lines.
    /// </summary>
    [DebuggerDisplay("{DebugDisplay}")]
    public class GraphicsPath
    {

        /// <summary>
        /// The entries that make up this path.
        /// </summary>
        private List<Entry> entries;

        /// <summary>
        /// Creates a new, empty, path.
        /// </summary>
        public GraphicsPath()
        {
            // Every path owns its own list, so two paths never share entries.
            Init(new List<Entry>());
        }

        /// <summary>
        /// Creates a new graphics path by cloning an existing one.
        /// </summary>
        /// <param name="clone">The path to create a clone of.</param>
        public GraphicsPath(GraphicsPath clone)
        {
            // Each entry is copied along with its point array. Transform, Translate and Flip
            // change points in place, so without the copy they would also move the source path.
            Init(new List<Entry>());
            foreach (Entry e in clone.Entries)
            {
                Entries.Add(new Entry(e));
            }
        }

        /// <summary>
        /// The list of entries that make up this path.
        /// </summary>
        public List<Entry> Entries
        {
            get { return entries; }
        }

        /// <summary>
        /// Sets up the path with existing entries.
        /// </summary>
        /// <param name="entries">The entries that make up this path.</param>
        private void Init(List<Entry> entries)
        {
            this.entries = entries;
        }

        /// <summary>
        /// Gets a human-readable overview for this path.
        /// </summary>
        internal string ToDataString()
        {
            // Entries are joined by single spaces, and an empty path yields an empty string.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < Entries.Count; i++)
            {
                sb.Append(i > 0 ? " " : string.Empty);
                sb.Append(Entries[i].DescribeEntry());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adds a new entry to the end of the path.
        /// </summary>
        /// <param name="type">The type of entry.</param>
        internal void AddEntry(EntryType type)
        {
            // Entries without points, such as CloseSubpath, get a null array rather than an empty
            // one. Code that reads Points checks for null first.
            Entries.Add(new Entry(type, null));
        }

        /// <summary>
        /// Adds a new entry to the end of the path.
        /// </summary>
        /// <param name="type">The type of entry.</param>
        /// <param name="a">The point data for the entry.</param>
        internal void AddEntry(EntryType type, Point a)
        {
            Entries.Add(new Entry(type, new Point[] { a }));
        }

        /// <summary>
        /// Adds a new entry to the end of the path.
        /// </summary>
        /// <param name="type">The type of entry.</param>
        /// <param name="a">The first point data for the entry.</param>
        /// <param name="b">The second point data for the entry.</param>
        /// <param name="c">The third point data for the entry.</param>
        internal void AddEntry(EntryType type, Point a, Point b, Point c)
        {
            Entries.Add(new Entry(type, new Point[] { a, b, c }));
        }

        /// <summary>
        /// Gets the last point in the path, or null if there is none.
        /// </summary>
        internal Point? LastPoint()
        {
            // On an empty path this passes -1, which PointAt turns into null instead of indexing.
            return PointAt(Entries.Count - 1);
        }

        /// <summary>
        /// Gets the last point of the entry at the given index, or null if there is none.
        /// </summary>
        internal Point? PointAt(int x)
        {
            // Only negative indexes are caught. An index at or past Count throws from the list.
            if (x < 0) { return null; }
            Entry px = Entries[x];
            // Entries with no points, such as CloseSubpath, give null here. They do not fall back
            // to an earlier entry's point.
            if (px.Points == null || px.Points.Length == 0) { return null; }
            // The last point of a Curve is its end point, not a control point.
            return px.Points[px.Points.Length - 1];
        }

        /// <summary>
        /// Adds a line to a path.
        /// </summary>
        /// <param name="p0">The first point.</param>
        /// <param name="p1">The second point.</param>
        public void AddLine(Point p0, Point p1)
        {
            // Each line is its own closed figure, starting with a Move. Consecutive AddLine calls
            // therefore never join into one polyline.
            AddEntry(EntryType.Move, p0);
            AddEntry(EntryType.Line, p1);
            AddEntry(EntryType.CloseSubpath);
        }

        /// <summary>
        /// Adds a rectangle to a path.
        /// </summary>
        /// <param name="rect"></param>
        public void AddRect(Rect rect)
        {
            // The corners go clockwise from top-left in Rect terms, and the figure is closed
            // explicitly.
            AddEntry(EntryType.Move, rect.TopLeft);
            AddEntry(EntryType.Line, rect.TopRight);
            AddEntry(EntryType.Line, rect.BottomRight);
            AddEntry(EntryType.Line, rect.BottomLeft);
            AddEntry(EntryType.CloseSubpath);
        }

        /// <summary>
        /// Adds rounded rectangle to a path.
        /// </summary>
        /// <param name="rect">The rectangle shape.</param>
        /// <param name="radius">The radius of the corners.</param>
        public void AddRoundRect(Rect rect, double radius)
        {
            // A zero radius would make every arc below return without adding anything. It is drawn
            // as a plain rectangle instead.
            if (AngleMath.AreNearlyEqual(radius, 0d)) { AddRect(rect); return; }
            // Only the first corner arc starts the figure with a Move. The later arcs use Line, so
            // the outline stays one connected figure. The order runs top-left, top-right,
            // bottom-right, bottom-left, and each corner's centre is inset by the radius on both
            // axes.
            AddArc(180, 270, rect.Left + radius, rect.Top + radius, radius, radius, 0, EntryType.Move);
            AddEntry(EntryType.Line, new Point(rect.Right - radius, rect.Top));
            AddArc(270, 360, rect.Right - radius, rect.Top + radius, radius, radius, 0, EntryType.Line);
            AddEntry(EntryType.Line, new Point(rect.Right, rect.Bottom - radius));
            AddArc(0, 90, rect.Right - radius, rect.Bottom - radius, radius, radius, 0, EntryType.Line);
            AddEntry(EntryType.Line, new Point(rect.Left + radius, rect.Bottom));
            AddArc(90, 180, rect.Left + radius, rect.Bottom - radius, radius, radius, 0, EntryType.Line);
            // This closes the left edge back down to where the first arc began. CloseSubpath then
            // ends the figure.
            AddEntry(EntryType.Line, new Point(rect.Left, rect.Top + radius));
            AddEntry(EntryType.CloseSubpath);
        }

        /// <summary>
        /// Adds an oval to the path
        /// </summary>
        /// <param name="rect">The rectangle the oval should be within.</param>
        public void AddOval(Rect rect)
        {
            // r1 and r2 are the half-width and half-height. A 100 x 40 rect at (0,0) gives r1 =
            // 50, r2 = 20 and a centre at (50,20).
            double r1, r2, cx, cy;
            r1 = rect.Width / 2;
            r2 = rect.Height / 2;
            cx = rect.Left + r1;
            cy = rect.Top + r2;
            // The figure starts at the right-most point, then adds four cubic quarter-curves in
            // +X,+Y order.
            AddEntry(EntryType.Move, new Point(cx + r1, cy));
            // 0.5522847498 is the usual factor for placing the control points of a cubic that
            // approximates a quarter ellipse. With r1 = 50, the handle is about 27.6 long.
            AddEntry(EntryType.Curve, new Point(cx + r1, cy + r2 * .5522847498), new Point(cx + r1 * .5522847498, cy + r2), new Point(cx, cy + r2));
            AddEntry(EntryType.Curve, new Point(cx - r1 * .5522847498, cy + r2), new Point(cx - r1, cy + r2 * .5522847498), new Point(cx - r1, cy));
            AddEntry(EntryType.Curve, new Point(cx - r1, cy - r2 * .5522847498), new Point(cx - r1 * .5522847498, cy - r2), new Point(cx, cy - r2));
            AddEntry(EntryType.Curve, new Point(cx + r1 * .5522847498, cy - r2), new Point(cx + r1, cy - r2 * .5522847498), new Point(cx + r1, cy));
            AddEntry(EntryType.CloseSubpath);
        }

        /// <summary>
        /// Adds the given path to this one.
        /// </summary>
        /// <param name="path"></param>
        public void AddPath(GraphicsPath path)
        {
            // Entries are appended as copies, so later changes to either path do not reach the
            // other.
            foreach (Entry e in path.Entries)
            {
                Entries.Add(new Entry(e));
            }
        }

        /// <summary>
        /// Adds an arc.
        /// </summary>
        /// <param name="a">The first point.</param>
        /// <param name="b">The second point.</param>
        /// <param name="twist">Relates to closure and collapsing.</param>
        /// <param name="useLong">If true, use the long end of of the curve.</param>
        internal void AddCornerCurve(Point a, Point b, int twist, bool useLong)
        {
            // xd and yd are signed, so the same formulas work whichever quadrant b lies in
            // relative to a.
            double xd = b.X - a.X, yd = b.Y - a.Y;
            Point pa, pb;
            if (useLong)
            {
                // The twist is taken modulo 4 with the sign dropped, so 0 and 2, and likewise 1
                // and 3, produce the same control points. Negative twists map the same way, so -1
                // behaves like 1.
                switch (Math.Abs(twist % 4))
                {
                    // 0.4477152502 is one minus the quarter-ellipse factor. Moving it back from
                    // the far corner puts the handle about 0.552 of the span from the start, as in
                    // AddOval.
                    case 0: pa = new Point(b.X - (xd * .4477152502), a.Y); pb = new Point(b.X, a.Y + (yd * .4477152502)); break;
                    case 1: pa = new Point(a.X, b.Y - (yd * .4477152502)); pb = new Point(a.X + (xd * .4477152502), b.Y); break;
                    case 2: pa = new Point(b.X - (xd * .4477152502), a.Y); pb = new Point(b.X, a.Y + (yd * .4477152502)); break;
                    case 3: default: pa = new Point(a.X, b.Y - (yd * .4477152502)); pb = new Point(a.X + (xd * .4477152502), b.Y); break;
                }
            }
            else
            {
                // The short form swaps which corner the curve bulges toward compared with the long
                // form above.
                switch (Math.Abs(twist % 4))
                {
                    case 0: pa = new Point(a.X, b.Y - (yd * .4477152502)); pb = new Point(a.X + (xd * .4477152502), b.Y); break;
                    case 1: pa = new Point(b.X - (xd * .4477152502), a.Y); pb = new Point(b.X, a.Y + (yd * .4477152502)); break;
                    case 2: pa = new Point(a.X, b.Y - (yd * .4477152502)); pb = new Point(a.X + (xd * .4477152502), b.Y); break;
                    case 3: default: pa = new Point(b.X - (xd * .4477152502), a.Y); pb = new Point(b.X, a.Y + (yd * .4477152502)); break;
                }
            }
            // The curve starts from the path's current point and adds no Move. A current point
            // must already exist.
            AddEntry(GraphicsPath.EntryType.Curve, pa, pb, b);
        }

        /// <summary>
        /// An implementation of the ellipse arc function that returns path data.
        /// </summary>
        /// <param name="start">The start of the arc in degrees.</param>
        /// <param name="end">The end of the arc in degrees.</param>
        /// <param name="cx">The center x of the arc.</param>
        /// <param name="cy">The center y of the arc.</param>
        /// <param name="rx">The x radius of the arc.</param>
        /// <param name="ry">The y radius of the arc.</param>
        /// <param name="angle">The offset of the center relative to the arc in degrees.</param>
        /// <param name="firstPointAction">The type of action required to get to the first point, or null if this is a continuation.</param>
        public void AddArc(double start, double end, double cx, double cy, double rx, double ry, double angle, EntryType? firstPointAction)
        {
            // A zero radius on either axis adds nothing at all, not even the first point.
            if (AngleMath.AreNearlyEqual(rx, 0d) || AngleMath.AreNearlyEqual(ry, 0d)) { return; }
            angle = angle * (Math.PI / 180.0);
            start = start * (Math.PI / 180.0);
            end = end * (Math.PI / 180.0);
            double xs, rel;
            // Before conversion, angles are given in degrees and measured around the ellipse as if
            // it were a circle. Scaling sine by rx/ry turns them into the ellipse's own parameter,
            // so a 45 degree start on a 2:1 ellipse becomes about 63.4 degrees.
            xs = Math.Abs(rx / ry);
            // The sweep direction is taken from the raw angles before they are reduced. Otherwise
            // the wrap into one turn would lose it.
            bool clock = end > start;
            start = AngleMath.NormalizeAngle(Math.Atan2(Math.Sin(start) * xs, Math.Cos(start)));
            end = AngleMath.NormalizeAngle(Math.Atan2(Math.Sin(end) * xs, Math.Cos(end)));
            // Start and end that meet after reduction add nothing. A full 360 degree request
            // therefore draws nothing.
            if (AngleMath.AreNearlyEqual(start, end)) { return; }
            // This unwraps so the sweep follows the requested direction. For example, 270 to 360
            // reduces to an end of 0, which is then raised by 2 pi so the arc stays a 90 degree
            // sweep.
            if (clock && end <= start) { end += Math.PI * 2; } else if (!clock && end >= start) { start += Math.PI * 2; }
            double delta, bcp;
            // The arc is always split into seven equal cubic segments, whatever the sweep. A 90
            // degree arc uses segments of about 12.9 degrees.
            delta = (end - start) / 7;
            // This is the standard handle length for a cubic matching a circular arc of angle
            // delta. It is about 0.075 for delta = 12.9 degrees.
            bcp = 4.0 / 3.0 * (1.0 - Math.Cos(delta / 2)) / Math.Sin(delta / 2);
            double[] us, vs;
            // Eight on-curve points with two handles between each pair gives 8 + 7 * 2 = 22 slots.
            // The first point has no incoming handle and the last has no outgoing one.
            us = new double[22];
            vs = new double[22];
            double cosphi, sinphi, a, b, px, py;
            cosphi = 0;
            sinphi = 0;
            a = 0;
            b = 0;
            px = 0;
            py = 0;
            int i = 0, ti = 0;
            for (i = 0; i < 8; i++)
            {
                ti = i * 3;
                cosphi = Math.Cos(i * delta + start);
                sinphi = Math.Sin(i * delta + start);
                us[ti] = rx * cosphi;
                vs[ti] = ry * sinphi;
                sinphi = bcp * rx * sinphi;
                // The tangent is scaled by the opposite radius, because the ellipse derivative is
                // (-rx sin, ry cos).
                cosphi = bcp * ry * cosphi;
                // The bounds checks skip the handle after the last point and the handle before the
                // first.
                if (ti + 1 < 22) { us[ti + 1] = us[ti] - sinphi; } if (ti + 1 < 22) { vs[ti + 1] = vs[ti] + cosphi; }
                if (ti > 0) { us[ti - 1] = us[ti] + sinphi; } if (ti > 0) { vs[ti - 1] = vs[ti] - cosphi; }
            }
            // The whole set of points is rotated by angle about the origin and then moved to the
            // centre (cx, cy).
            cosphi = Math.Cos(angle);
            sinphi = Math.Sin(angle);
            for (i = 0; i < 22; i++)
            {
                a = us[i] * cosphi - vs[i] * sinphi + cx;
                b = us[i] * sinphi + vs[i] * cosphi + cy;
                us[i] = a;
                vs[i] = b;
            }
            // A null action continues from the current point without a connecting entry. The
            // caller must then make sure the path already ends at the arc's start.
            if (firstPointAction != null) { AddEntry(firstPointAction.Value, new Point(us[0], vs[0])); }
            for (i = 0; i < 7; i++)
            {
                ti = i * 3;
                AddEntry(EntryType.Curve, new Point(us[ti + 1], vs[ti + 1]), new Point(us[ti + 2], vs[ti + 2]), new Point(us[ti + 3], vs[ti + 3]));
            }
        }

        /// <summary>
        /// Adds a quadratic curve, as a cubic one, to the given point from the current one.
        /// </summary>
        /// <param name="a">The control point.</param>
        /// <param name="b">The point to curve to.</param>
        internal void AddQuadraticCurve(Point a, Point b)
        {
            // On an empty path, or after an entry without points such as CloseSubpath, the start
            // is taken as (0,0).
            Entry last = Entries.Count > 0 ? Entries[Entries.Count - 1] : null;
            // A quadratic is raised to a cubic by placing each control point two thirds of the way
            // from an end point toward the quadratic control. P0 (0,0), control (3,3) and end
            // (6,0) give (2,2) and (4,2).
            Point qP0 = last != null && last.Points != null && last.Points.Length > 0 ? last.Points[last.Points.Length - 1] : new Point(),
                qP1 = a, qP2 = b,
                cP1 = new Point(qP0.X + 2d * (qP1.X - qP0.X) / 3d,
                     qP0.Y + 2d * (qP1.Y - qP0.Y) / 3d),
                cP2 = new Point(qP2.X + 2d * (qP1.X - qP2.X) / 3d,
                     qP2.Y + 2d * (qP1.Y - qP2.Y) / 3d);
            AddEntry(EntryType.Curve, cP1, cP2, qP2);
        }

        /// <summary>
        /// Transforms the path.
        /// </summary>
        /// <param name="xform">The transform to use.</param>
        public void Transform(Transform xform)
        {
            // A null or identity transform leaves the points as they are.
            if (xform == null || xform.IsIdentity) { return; }
            // A transform that cannot be inverted empties the whole path, so nothing is drawn for
            // it.
            if (!xform.HasInverse) { Entries.Clear(); }
            foreach (Entry e in Entries)
            {
                if (e.Points == null) { continue; }
                for (int i = 0; i < e.Points.Length; i++)
                {
                    // Points are rewritten in place. Entries shared with another path change there
                    // too.
                    e.Points[i] = xform.TransformPoint(e.Points[i]);
                }
            }
        }

        /// <summary>
        /// Translates the path by the given amount.
        /// </summary>
        /// <param name="amount">The amount to offset the points by.</param>
        internal void Translate(Point amount)
        {
            if (amount.X == 0 && amount.Y == 0) { return; }
            foreach (Entry e in Entries)
            {
                if (e.Points == null) { continue; }
                for (int i = 0; i < e.Points.Length; i++)
                {
                    // Point arrays are changed in place, and entries without points are skipped.
                    e.Points[i] += amount;
                }
            }
        }

        /// <summary>
        /// Mirrors the given path.
        /// </summary>
        /// <param name="horizontally">A boolean indicating whether to mirror horizontally.</param>
        /// <param name="vertically">A boolean indicating whether to mirror vertically.</param>
        /// <param name="size">The size of the path.</param>
		internal void Flip(bool horizontally, bool vertically, Size size)
		{
			// Mirroring reflects within a box of the given size that starts at the origin. Width
			// 100 sends x = 30 to 70.
			if (!horizontally && !vertically) { return; }
			foreach (Entry e in Entries)
			{
				if (e.Points == null) { continue; }
				for (int i = 0; i < e.Points.Length; i++)
				{
					// Both flags may be set, which reflects through the centre of the box.
					if (horizontally)
					{
						e.Points[i].X = size.Width - e.Points[i].X;
					}
					if (vertically)
					{
						e.Points[i].Y = size.Height - e.Points[i].Y;
					}
				}
			}
		}

        /// <summary>
        /// Gets the rectangle needed to contain this path. Normally this ignores line width 
        /// but if you really want to you can specify the line width you are maybe going to draw 
        /// it with to get a precise answer.
        /// </summary>
        /// <param name="lineWidth">The width of the line that will be drawn with the path, so the bounds can be expanded by it.</param>
        /// <returns>The bounds of this path.</returns>
        public Rect GetBounds(double lineWidth)
        {
            // Bounds come only from stored points, including curve control points. The result can
            // therefore be larger than the drawn curve.
            Rect? r = null;
            foreach (Entry e in Entries)
            {
                if (e.Points == null) { continue; }
                foreach (Point p in e.Points)
                {
                    Rect next = new Rect(p, new Size(0, 0));
                    r = Rect.Union(r ?? next, next);
                }
            }
            // A path with no points returns an empty Rect and ignores the line width.
            if (r == null) { return new Rect(); }
            // The bounds are inset by minus half the line width. A width of 4 pushes each side out
            // by 2.
            double d = -lineWidth / 2;
            Inset i = new Inset(d, d, d, d);
            return r.Value + i;
        }

        /// <summary>
        /// Turns this path into a debugging path that shows points and lines.
        /// </summary>
        /// <returns></returns>
        internal GraphicsPath BuildDebugOutline()
        {
            GraphicsPath result = new GraphicsPath();

            // Marker and text sizes scale with the path, at 1% of its bounds. A 200 x 100 path
            // gives an average of 1.5, boxes 3 units wide and text of size 3.
            Size pixelSize = GetBounds(0).Size / 100d;
            double pixelAvg = (pixelSize.Width + pixelSize.Height) / 2d, textSize = pixelAvg * 2d;
            Rect pointBox = new Rect(new Point(-pixelAvg, -pixelAvg), new Size(pixelAvg * 2, pixelAvg * 2));

            for (int i = 0, l = Entries.Count; i < l; i++)
            {
                Entry e = Entries[i];
                // This is the previous entry's last point. After a CloseSubpath it is (0,0), not
                // the figure's start point.
                Point lastPoint = PointAt(i - 1) ?? new Point();
                switch (e.Type)
                {
                    case EntryType.Move:
                        {
                            // A Move is marked by a box with a diagonal from top-left to
                            // bottom-right.
                            Rect r = pointBox + e.Points[0];
                            result.AddRect(r);
                            result.AddLine(r.TopLeft, r.BottomRight);
                            result.ToDebugString(string.Concat("M", i + 1), textSize, e.Points[0]);
                        }
                        break;
                    case EntryType.Line:
                        result.AddRect(pointBox + e.Points[0]);
                        result.ToDebugString(string.Concat("L", i + 1), textSize, e.Points[0]);
                        break;
                    case EntryType.Curve:
                        {
                            // A curve marks its end point with a box and its two control points
                            // with ovals. It draws each handle line to the control point it
                            // belongs to.
                            result.AddRect(pointBox + e.Points[2]);
                            result.AddOval(pointBox + e.Points[0]);
                            result.AddOval(pointBox + e.Points[1]);
                            result.AddLine(PointAt(i - 1) ?? new Point(), e.Points[0]);
                            result.AddLine(e.Points[1], e.Points[2]);
                            result.ToDebugString(string.Concat("C", i + 1), textSize, e.Points[2]);
                        }
                        break;
                    case EntryType.CloseSubpath:
                        {
                            // A CloseSubpath is marked at the previous point by a box with the
                            // opposite diagonal to a Move.
                            Rect r = pointBox + lastPoint;
                            result.AddRect(r);
                            result.AddLine(r.TopRight, r.BottomLeft);
                            result.ToDebugString(string.Concat("X", i + 1), textSize, lastPoint);
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a string into a path and adds it to the path's entries.
        /// </summary>
        /// <param name="instr">The string to create the path from.</param>
        /// <param name="size">The size of the string in points.</param>
        /// <param name="d">The location of the string.</param>
        private void ToDebugString(string instr, double size, Point d)
        {
            // The font and the drawing path are both disposed of once the text outline has been
            // copied.
            using (System.Drawing.Font f = new System.Drawing.Font("ConvertString" + ".ttf", (float)size))
            {
                using (System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    // The size is converted to pixels for AddString. The text is laid out at the
                    // origin and then moved to d.
                    gp.AddString(instr, f.FontFamily, (int)f.Style, (float)ColorConversion.ToGdiLength(size), new System.Drawing.PointF(), new System.Drawing.StringFormat());
                    GraphicsPath path = ColorConversion.FromGdiPath(gp);
                    path.Translate(d);
                    foreach (Entry e in path.Entries)
                    {
                        // These entries come from a new path each time, so they are added without
                        // copying.
                        Entries.Add(e);
                    }
                }
            }
        }

        /// <summary>
        /// Models a single entry in a path.
        /// </summary>
        [DebuggerDisplay("{DebugDisplay}")]
        public class Entry
        {

            /// <summary>
            /// The type of this entry.
            /// </summary>
            private EntryType type;

            /// <summary>
            /// The points for this entry, if any.
            /// </summary>
            public readonly Point[] Points;

            /// <summary>
            /// Creates a new entry with the given type and points.
            /// </summary>
            internal Entry(EntryType t, params Point[] p)
            {
                // The point array is stored as given, not copied, so the caller's array stays
                // linked to this entry.
                Type = t;
                Points = p;
            }

            /// <summary>
            /// Creates a new entry by cloning an existing one.
            /// </summary>
            /// <param name="clone">The entry to clone.</param>
            internal Entry(Entry clone)
            {
                Type = clone.Type;
                // A null point array stays null in the clone.
                if (clone.Points != null)
                {
                    Points = new Point[clone.Points.Length];
                    clone.Points.CopyTo(Points, 0);
                }
            }

            /// <summary>
            /// The type of this entry.
            /// </summary>
            public EntryType Type
            {
                get { return type; }
                set { type = value; }
            }

            /// <summary>
            /// Gets a human-readable overview for this entry.
            /// </summary>
            internal string DescribeEntry()
            {
                StringBuilder sb = new StringBuilder();
                // The titles are indexed by the EntryType value, so this list must match the enum
                // order from NoOp to CloseSubpath.
                string[] titles = { "No Operation", "Move To", "Line To", "Curve To", "Close Subpath" };
                sb.Append(titles[(int)Type]);
                if (Points != null)
                {
                    foreach (Point p in Points)
                    {
                        sb.Append($" {p.X:F2}, {p.Y:F2}");
                    }
                }
                return sb.ToString();
            }

        }

        /// <summary>
        /// The possible types of entries that can appear in a path.
        /// This also defines how the request for new points is handled
        /// when you add a new one.
        /// </summary>
        public enum EntryType
        {
            /// <summary>
            /// An error point.
            /// </summary>
            NoOp = 0,
            /// <summary>
            /// Indicates a point where the path is being repointed.
            /// Also used to start a figure.
            /// </summary>
            Move = 1,
            /// <summary>
            /// Indicates a straight line between this point and the last.
            /// </summary>
            Line = 2,
            /// <summary>
            /// Indicates a bezier curve between this point and the last, with the last two points.
            /// </summary>
            Curve = 3,
            /// <summary>
            /// Indicated the end of a figure.
            /// </summary>
            CloseSubpath = 4
        }
    }
}
