/*
 * Mutable 2D affine matrix with the same six-element layout as the WPF Matrix it converts to: a
 * point maps to (x*M11 + y*M21 + OffsetX, x*M12 + y*M22 + OffsetY). Methods ending in Prepend
 * place the new operation before the existing mapping, so it is applied to the input first. The
 * plain forms place it after, so it is applied to the result. Every operation changes the instance
 * in place, so Clone or the copy constructor is needed to keep an earlier state. The parameterless
 * constructor and NewIdentity start from the identity.
 */
using System;
using System.Diagnostics;
using System.Globalization;

using MediaMatrix = System.Windows.Media.Matrix;

namespace WebAlvetor.WordGlue4.Rendering {

    sealed public class Transform {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double m11;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double m12;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double m21;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double m22;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double offsetX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        double offsetY;

        public Transform() {

            m11 = 1;
            m22 = 1;

        }

        public Transform(Transform clone) {

            m11 = clone.m11;
            m12 = clone.m12;
            m21 = clone.m21;
            m22 = clone.m22;
            offsetX = clone.offsetX;
            offsetY = clone.offsetY;

        }

        public Transform(double m11, double m12, double m21, double m22, double offsetX, double offsetY) {

            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        /// <summary>
        /// Maps src onto dst by scaling each axis by the ratio of the sizes and aligning the left
        /// edges and the bottom edges. With src spanning x 0 to 100 and dst spanning 10 to 210, the
        /// x scale is 2 and OffsetX is 10. A src of zero width or height gives infinite or NaN
        /// components.
        /// </summary>
        public Transform(Rect src, Rect dst) {

            double scaleX = dst.Width / src.Width;
            double scaleY = dst.Height / src.Height;

            double offsetX = dst.Left - src.Left * scaleX;
            double offsetY = dst.Bottom - src.Bottom * scaleY;

            m11 = scaleX;
            m12 = 0;
            m21 = 0;
            m22 = scaleY;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        public static Transform NewIdentity() {
            return new Transform();
        }

        /// <summary>
        /// Counts NaN, infinities and values within ±double.Epsilon as zero, so HasInverse is false
        /// for them and Invert refuses them.
        /// </summary>
        static bool IsNonZero(double value) {
            return (value > double.Epsilon || value < -double.Epsilon) && !double.IsInfinity(value);
        }

        #region Properties

        public double M11 { get => m11; set => m11 = value; }

        public double M12 { get => m12; set => m12 = value; }

        public double M21 { get => m21; set => m21 = value; }

        public double M22 { get => m22; set => m22 = value; }

        public double OffsetX { get => offsetX; set => offsetX = value; }

        public double OffsetY { get => offsetY; set => offsetY = value; }

        public double Determinant => m11 * m22 - m12 * m21;

        /// <summary>
        /// Uses exact comparisons, so a matrix with any rounding residue is not treated as the
        /// identity.
        /// </summary>
        public bool IsIdentity => offsetX == 0 && offsetY == 0 && m11 == 1 && m22 == 1 && m12 == 0 && m21 == 0;

        internal bool AllComponentsFinite() {
            return !double.IsInfinity(offsetX)
                && !double.IsNaN(offsetX)
                && !double.IsInfinity(offsetY)
                && !double.IsNaN(offsetY)
                && !double.IsInfinity(m11)
                && !double.IsNaN(m11)
                && !double.IsInfinity(m22)
                && !double.IsNaN(m22)
                && !double.IsInfinity(m12)
                && !double.IsNaN(m12)
                && !double.IsInfinity(m21)
                && !double.IsNaN(m21);
        }

        public bool HasInverse => IsNonZero(Determinant);

        #endregion

        /// <summary>
        /// The argument order matches the WPF Matrix constructor, so the mapping stays the same.
        /// </summary>
        internal MediaMatrix ToWpfMatrix() {
            return new MediaMatrix(m11, m12, m21, m22, offsetX, offsetY);
        }

        #region Public Methods

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5}", m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Compares each component exactly. GetHashCode combines the same six components, so equal
        /// transforms hash alike.
        /// </summary>
        public override bool Equals(object obj) {
            Transform transform = obj as Transform;
            return transform != null
                && offsetX == transform.offsetX
                && offsetY == transform.offsetY
                && m11 == transform.m11
                && m22 == transform.m22
                && m12 == transform.m12
                && m21 == transform.m21;
        }

        public override int GetHashCode() {
            return (((((31 * 23 + m11.GetHashCode()) * 23 + m12.GetHashCode()) * 23 + m21.GetHashCode()) * 23 +
                    m22.GetHashCode()) * 23 + offsetX.GetHashCode()) * 23 + offsetY.GetHashCode();
        }

        public Transform Clone() {
            return new Transform(m11, m12, m21, m22, offsetX, offsetY);
        }

        /// <summary>
        /// Returns the axis-aligned box around the transformed rectangle: the transformed position
        /// plus the x and y parts of each edge vector. Negative parts are collected in Right and
        /// Bottom, positive ones in Left and Top. Flipping y (M22 = -1) on a 10 by 20 rectangle
        /// gives a box starting 20 above the transformed position, 10 wide and 20 high.
        /// </summary>
        internal Rect TransformBounds(Rect a) {

            Point Position = TransformPoint(a.Position);

            double NewWidth;

            double Right = 0;
            double Left = 0;

            NewWidth = a.Width * m11;

            if (NewWidth < 0) {
                Right += NewWidth;
            }
            else {
                Left += NewWidth;
            }


            NewWidth = a.Height * m21;

            if (NewWidth < 0) {
                Right += NewWidth;
            }
            else {
                Left += NewWidth;
            }

            double Bottom = 0;
            double Top = 0;

            NewWidth = a.Width * m12;

            if (NewWidth < 0) {
                Bottom += NewWidth;
            }
            else {
                Top += NewWidth;
            }


            NewWidth = a.Height * m22;

            if (NewWidth < 0) {
                Bottom += NewWidth;
            }
            else {
                Top += NewWidth;
            }


            return new Rect(Position.X + Right, Position.Y + Bottom, Left - Right, Top - Bottom);

        }

        public Point TransformPoint(Point point) {
            return new Point(point.X * m11 + point.Y * m21 + offsetX, point.X * m12 + point.Y * m22 + offsetY);
        }

        public void TransformPoints(Point[] pts) {

            if (pts == null) {
                throw new ArgumentNullException("pts");
            }

            for (int num = 0; num < pts.Length; num++) {
                // Y goes into a local first because X is overwritten before the Y formula could
                // read the old X.
                double y = pts[num].X * m12 + pts[num].Y * m22 + offsetY;
                pts[num].X = pts[num].X * m11 + pts[num].Y * m21 + offsetX;
                pts[num].Y = y;
            }
        }

        /// <summary>
        /// Ignores the offsets, which suits directions and sizes.
        /// </summary>
        public Point TransformVector(Point point) {
            return new Point(point.X * m11 + point.Y * m21, point.X * m12 + point.Y * m22);
        }

        public void TransformVectors(Point[] pts) {

            if (pts == null) {
                throw new ArgumentNullException("pts");
            }

            for (int num = 0; num < pts.Length; num++) {
                double y = pts[num].X * m12 + pts[num].Y * m22;
                pts[num].X = pts[num].X * m11 + pts[num].Y * m21;
                pts[num].Y = y;
            }
        }

        public void SetIdentity() {
            m11 = 1;
            m12 = 0;
            m21 = 0;
            m22 = 1;
            offsetX = 0;
            offsetY = 0;
        }

        /// <summary>
        /// Inverts in place using the closed-form 2x2 inverse, with the offsets carried through it.
        /// The temporary num holds a new value while the old one it replaces is still needed. When
        /// the determinant counts as zero under IsNonZero, this throws InvalidOperationException
        /// and leaves the matrix unchanged.
        /// </summary>
        public void Invert() {
            double det = Determinant;
            if (!IsNonZero(det)) {
                throw new InvalidOperationException("Invert matrix is not possible.");
            }
            double num = (m12 * offsetX - m11 * offsetY) / det;
            offsetX = (m21 * offsetY - m22 * offsetX) / det;
            offsetY = num;
            num = m11 / det;
            m11 = m22 / det;
            m22 = num;
            m12 = (0d - m12) / det;
            m21 = (0d - m21) / det;
        }

        /// <summary>
        /// The offset is given in input coordinates, so it goes through the linear part before
        /// being added. Translate adds in output coordinates instead.
        /// </summary>
        public void TranslatePrepend(double offsetX, double offsetY) {
            this.offsetX = offsetX * m11 + offsetY * m21 + this.offsetX;
            this.offsetY = offsetX * m12 + offsetY * m22 + this.offsetY;
        }

        public void Translate(double offsetX, double offsetY) {
            this.offsetX += offsetX;
            this.offsetY += offsetY;
        }

        /// <summary>
        /// Scales the input axes, which are the rows of the linear part; the offsets are untouched.
        /// </summary>
        public void ScalePrepend(double scaleX, double scaleY) {
            m11 *= scaleX;
            m12 *= scaleX;
            m21 *= scaleY;
            m22 *= scaleY;
        }

        /// <summary>
        /// Scales the output, meaning both columns and the offsets.
        /// </summary>
        public void Scale(double scaleX, double scaleY) {
            m11 *= scaleX;
            m21 *= scaleX;
            offsetX *= scaleX;
            m12 *= scaleY;
            m22 *= scaleY;
            offsetY *= scaleY;
        }

        public void ShearPrepend(double shearX, double shearY) {
            double num = shearX * m11;
            m11 += shearY * m21;
            m21 += num;
            num = shearX * m12;
            m12 += shearY * m22;
            m22 += num;
        }

        public void Shear(double shearX, double shearY) {
            double num = shearY * offsetX;
            offsetX += shearX * offsetY;
            offsetY += num;
            num = shearY * m11;
            m11 += shearX * m12;
            m12 += num;
            num = shearY * m21;
            m21 += shearX * m22;
            m22 += num;
        }

        /// <summary>
        /// Angles are in degrees and become shear factors through their tangent, so 45 gives about
        /// 1.
        /// </summary>
        public void SkewPrepend(double skewX, double skewY) {
            ShearPrepend(Math.Tan((skewX * 3.1415926535897931) / 180.0), Math.Tan((skewY * 3.1415926535897931) / 180.0));
        }

        public void Skew(double skewX, double skewY) {
            Shear(Math.Tan(skewX * 3.1415926535897931 / 180.0), Math.Tan((skewY * 3.1415926535897931) / 180.0));
        }

        /// <summary>
        /// Multiplies the given linear matrix in front of the current linear part and leaves the
        /// offsets alone, which is why Prepend translates first.
        /// </summary>
        void PrependLinear(double mm11, double mm12, double mm21, double mm22) {

            double num = mm21 * m11 + mm22 * m21;
            m11 = mm11 * m11 + mm12 * m21;
            m21 = num;
            num = mm21 * m12 + mm22 * m22;
            m12 = mm11 * m12 + mm12 * m22;
            m22 = num;

        }

        /// <summary>
        /// Multiplies the whole current matrix, offsets included, by the given linear part on the
        /// right.
        /// </summary>
        void AppendLinear(double mm11, double mm12, double mm21, double mm22) {
            double num = mm12 * offsetX + mm22 * offsetY;
            offsetX = mm11 * offsetX + mm21 * offsetY;
            offsetY = num;
            num = mm12 * m11 + mm22 * m12;
            m11 = mm11 * m11 + mm21 * m12;
            m12 = num;
            num = mm12 * m21 + mm22 * m22;
            m21 = mm11 * m21 + mm21 * m22;
            m22 = num;
        }

        /// <summary>
        /// The result maps through transform first, then through this one. TranslatePrepend must
        /// run before PrependLinear because it needs the current linear part before it changes.
        /// </summary>
        public void Prepend(Transform transform) {
            if (transform == null) {
                throw new ArgumentNullException("transform");
            }
            TranslatePrepend(transform.offsetX, transform.offsetY);
            PrependLinear(transform.m11, transform.m12, transform.m21, transform.m22);
        }

        /// <summary>
        /// The result maps through this one first, then through transform. The linear part is
        /// applied to everything, offsets included, before transform's offsets are added.
        /// </summary>
        public void Append(Transform transform) {
            if (transform == null) {
                throw new ArgumentNullException("transform");
            }
            AppendLinear(transform.m11, transform.m12, transform.m21, transform.m22);
            Translate(transform.offsetX, transform.offsetY);
        }

        /// <summary>
        /// The angle is in degrees, and the rotation is applied to the input before the existing
        /// mapping.
        /// </summary>
        public void RotatePrepend(double angle) {

            // convert to radians

            angle = angle * Math.PI / 180;

            // vector

            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);

            // prepend the rotation matrix

            PrependLinear(cos, sin, -sin, cos);
        }

        public void Rotate(double angle) {
            angle = angle * Math.PI / 180;
            double num = Math.Cos(angle);
            double num2 = Math.Sin(angle);
            AppendLinear(num, num2, -num2, num);
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The three prepends apply to the input in reverse order: move center to the origin,
        /// rotate, move back, then apply the existing mapping.
        /// </summary>
        internal void RotatePrependAbout(double angle, Point center) {

            TranslatePrepend(center.X, center.Y);
            RotatePrepend(angle);
            TranslatePrepend(-center.X, -center.Y);

        }

        /// <summary>
        /// These steps come after the existing mapping: shift so center is at the origin, rotate,
        /// then shift back.
        /// </summary>
        internal void RotateAbout(double angle, Point center) {
            Translate(-center.X, -center.Y);
            Rotate(angle);
            Translate(center.X, center.Y);
        }

        #endregion

    }

}
