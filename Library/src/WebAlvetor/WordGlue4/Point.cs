using System;

namespace WebAlvetor.WordGlue4;

/// <summary>
/// A position in points (1/72 inch), x to the right and y downwards.
/// </summary>
public struct Point
{
	private double x;

	private double y;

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

	public Point(double x, double y)
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// True only when both coordinates are exactly 0.0.
	/// </summary>
	public bool IsZero
	{
		get
		{
			return x == 0.0 && y == 0.0;
		}
	}

	/// <summary>
	/// Equal when each coordinate differs by no more than the tolerance.
	/// </summary>
	public bool Equals(Point p, double tolerance)
	{
		return Math.Abs(x - p.x) <= tolerance && Math.Abs(y - p.y) <= tolerance;
	}

	public static Point operator +(Point a, Point b)
	{
		return new Point(a.x + b.x, a.y + b.y);
	}

	public static Point operator -(Point a, Point b)
	{
		return new Point(a.x - b.x, a.y - b.y);
	}

	/// <summary>
	/// Divides both coordinates, so (10, 4) / 2 is (5, 2).
	/// </summary>
	public static Point operator /(Point a, double d)
	{
		return new Point(a.x / d, a.y / d);
	}

	public static Point operator -(Point a)
	{
		return new Point(0.0 - a.x, 0.0 - a.y);
	}
}
