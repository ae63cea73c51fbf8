using System;

namespace WebAlvetor.WordGlue4;

/// <summary>
/// A rectangle in points: X and Y are the top-left corner, y grows downwards, so Right is
/// X + Width and Bottom is Y + Height.
/// </summary>
public struct Rect
{
	private double x;

	private double y;

	private double width;

	private double height;

	public double X
	{
		readonly get
		{
			return x;
		}
		set
		{
			x = value;
		}
	}

	public double Y
	{
		readonly get
		{
			return y;
		}
		set
		{
			y = value;
		}
	}

	public double Width
	{
		readonly get
		{
			return width;
		}
		set
		{
			width = value;
		}
	}

	public double Height
	{
		readonly get
		{
			return height;
		}
		set
		{
			height = value;
		}
	}

	public Rect(double x, double y, double width, double height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public Rect(Point position, Size size)
		: this(position.X, position.Y, size.Width, size.Height)
	{
	}

	/// <summary>
	/// Setting an edge moves only that edge: the opposite edge stays, and the width or height changes.
	/// </summary>
	public double Left
	{
		readonly get
		{
			return x;
		}
		set
		{
			width += x - value;
			x = value;
		}
	}

	public double Top
	{
		readonly get
		{
			return y;
		}
		set
		{
			height += y - value;
			y = value;
		}
	}

	public double Right
	{
		readonly get
		{
			return x + width;
		}
		set
		{
			width = value - x;
		}
	}

	public double Bottom
	{
		readonly get
		{
			return y + height;
		}
		set
		{
			height = value - y;
		}
	}

	public Point TopLeft => new Point(Left, Top);

	public Point TopRight => new Point(Right, Top);

	public Point BottomLeft => new Point(Left, Bottom);

	public Point BottomRight => new Point(Right, Bottom);

	/// <summary>
	/// The top-left corner; setting it moves the rectangle and keeps its size.
	/// </summary>
	public Point Position
	{
		readonly get
		{
			return new Point(x, y);
		}
		set
		{
			x = value.X;
			y = value.Y;
		}
	}

	public Size Size
	{
		readonly get
		{
			return new Size(width, height);
		}
		set
		{
			width = value.Width;
			height = value.Height;
		}
	}

	/// <summary>
	/// True when the rectangle covers no area: a zero or negative width or height.
	/// </summary>
	public bool IsEmpty
	{
		get
		{
			return width <= 0.0 || height <= 0.0;
		}
	}

	/// <summary>
	/// Rounds the position and the size to whole numbers in place.
	/// </summary>
	public void Round()
	{
		x = Math.Round(x);
		y = Math.Round(y);
		width = Math.Round(width);
		height = Math.Round(height);
	}

	/// <summary>
	/// The smallest rectangle that holds both; a zero-size rectangle still counts with its position.
	/// </summary>
	public static Rect Union(Rect a, Rect b)
	{
		double left = Math.Min(a.Left, b.Left);
		double top = Math.Min(a.Top, b.Top);
		double right = Math.Max(a.Right, b.Right);
		double bottom = Math.Max(a.Bottom, b.Bottom);
		return new Rect(left, top, right - left, bottom - top);
	}

	/// <summary>
	/// The overlap of the two; rectangles that do not overlap give the empty default rectangle.
	/// </summary>
	public static Rect Intersect(Rect a, Rect b)
	{
		double left = Math.Max(a.Left, b.Left);
		double top = Math.Max(a.Top, b.Top);
		double right = Math.Min(a.Right, b.Right);
		double bottom = Math.Min(a.Bottom, b.Bottom);
		if (right < left || bottom < top)
		{
			return default(Rect);
		}
		return new Rect(left, top, right - left, bottom - top);
	}

	/// <summary>
	/// True when the two share some area; rectangles that only touch do not intersect.
	/// </summary>
	public static bool IntersectsWith(Rect a, Rect b)
	{
		return b.Left < a.Right && a.Left < b.Right && b.Top < a.Bottom && a.Top < b.Bottom;
	}

	/// <summary>
	/// Edges count as inside.
	/// </summary>
	public static bool Contains(Rect r, Point p)
	{
		return Contains(r, p, 0.0);
	}

	/// <summary>
	/// True when the point lies inside or within the tolerance outside an edge.
	/// </summary>
	public static bool Contains(Rect r, Point p, double tolerance)
	{
		return p.X >= r.Left - tolerance && p.X <= r.Right + tolerance && p.Y >= r.Top - tolerance && p.Y <= r.Bottom + tolerance;
	}

	/// <summary>
	/// True when inner lies within outer; shared edges count as inside.
	/// </summary>
	public static bool Contains(Rect outer, Rect inner)
	{
		return inner.Left >= outer.Left && inner.Right <= outer.Right && inner.Top >= outer.Top && inner.Bottom <= outer.Bottom;
	}

	/// <summary>
	/// Moves the rectangle by the offset.
	/// </summary>
	public static Rect operator +(Rect r, Point offset)
	{
		return new Rect(r.x + offset.X, r.y + offset.Y, r.width, r.height);
	}

	public static Rect operator -(Rect r, Point offset)
	{
		return new Rect(r.x - offset.X, r.y - offset.Y, r.width, r.height);
	}

	/// <summary>
	/// Equal when position and size are exactly equal.
	/// </summary>
	public static bool operator ==(Rect a, Rect b)
	{
		return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
	}

	public static bool operator !=(Rect a, Rect b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is Rect && (Rect)obj == this;
	}

	public override int GetHashCode()
	{
		return (((17 * 23 + x.GetHashCode()) * 23 + y.GetHashCode()) * 23 + width.GetHashCode()) * 23 + height.GetHashCode();
	}
}
