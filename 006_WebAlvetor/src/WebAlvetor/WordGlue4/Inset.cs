/*
 * A value type holding four edge distances, with arithmetic for combining and comparing them and
 * for applying them to rectangles and sizes. Adding an Inset to a Rect or Size moves the origin in
 * by Left and Top and shrinks the extent by both sides. Map computes the Inset that turns one Rect
 * into another.
 */
using System;
using System.Globalization;

namespace WebAlvetor.WordGlue4;

public struct Inset : IComparable<Inset>
{
	private double left;

	private double right;

	private double top;

	private double bottom;

	public double Left
	{
		readonly get
		{
			return left;
		}
		set
		{
			left = value;
		}
	}

	public double Right
	{
		readonly get
		{
			return right;
		}
		set
		{
			right = value;
		}
	}

	public double Top
	{
		readonly get
		{
			return top;
		}
		set
		{
			top = value;
		}
	}

	public double Bottom
	{
		readonly get
		{
			return bottom;
		}
		set
		{
			bottom = value;
		}
	}

	public Inset(double size)
	{
		Left = size;
		Right = size;
		Top = size;
		Bottom = size;
	}

	public Inset(double left, double right, double top, double bottom)
	{
		Left = left;
		Right = right;
		Top = top;
		Bottom = bottom;
	}

	public override string ToString()
	{
		return ToString(CultureInfo.InvariantCulture);
	}

	public string ToString(IFormatProvider format)
	{
		return string.Format(format, ResourceStrings.GetString(-1833384415), Left, Right, Top, Bottom);
	}

	public static bool operator ==(Inset a, Inset b)
	{
		return a.Left == b.Left && a.Right == b.Right && a.Top == b.Top && a.Bottom == b.Bottom;
	}

	public static bool operator !=(Inset a, Inset b)
	{
		return !(a == b);
	}

	/// <summary>
	/// lhs is a by-value copy, so changing it leaves the caller's value untouched.
	/// </summary>
	public static Inset operator -(Inset lhs, Inset rhs)
	{
		lhs.Left -= rhs.Left;
		lhs.Right -= rhs.Right;
		lhs.Top -= rhs.Top;
		lhs.Bottom -= rhs.Bottom;
		return lhs;
	}

	public static Inset operator +(Inset lhs, Inset rhs)
	{
		lhs.Left += rhs.Left;
		lhs.Right += rhs.Right;
		lhs.Top += rhs.Top;
		lhs.Bottom += rhs.Bottom;
		return lhs;
	}

	/// <summary>
	/// Positive insets shrink the rectangle inward. Example: Rect(0, 0, 100, 50) + Inset(10, 5, 2,
	/// 3) gives Rect(10, 2, 85, 45).
	/// </summary>
	public static Rect operator +(Rect r, Inset i)
	{
		double width = i.Left + i.Right;
		double height = i.Top + i.Bottom;
		double x = i.Left;
		double y = i.Top;
		return new Rect(r.X + x, r.Y + y, r.Width - width, r.Height - height);
	}

	/// <summary>
	/// Treats the size as a rectangle at the origin. Example: 100 by 50 with Inset(10) gives
	/// Rect(10, 10, 80, 30).
	/// </summary>
	public static Rect operator +(Size s, Inset i)
	{
		double width = i.Left + i.Right;
		double height = i.Top + i.Bottom;
		double x = i.Left;
		double y = i.Top;
		return new Rect(x, y, s.Width - width, s.Height - height);
	}

	public static Inset operator -(Inset i)
	{
		return new Inset(-i.Left, -i.Right, -i.Top, -i.Bottom);
	}

	/// <summary>
	/// Orders by Left only, so two insets can compare as equal here while == is false.
	/// </summary>
	public int CompareTo(Inset other)
	{
		return Left.CompareTo(other.Left);
	}

	public override bool Equals(object obj)
	{
		if (obj is Inset)
		{
			return (Inset)obj == this;
		}
		return false;
	}

	public override int GetHashCode()
	{
		return (((29 * 23 + Left.GetHashCode()) * 23 + Right.GetHashCode()) * 23 + Top.GetHashCode()) * 23 + Bottom.GetHashCode();
	}

	public bool IsEmpty
	{
		get
		{
			if (Left == 0.0 && Right == 0.0 && Top == 0.0)
			{
				return Bottom == 0.0;
			}
			return false;
		}
	}

	public static Inset Max(Inset a, Inset b)
	{
		double left = Math.Max(a.Left, b.Left);
		double right = Math.Max(a.Right, b.Right);
		double top = Math.Max(a.Top, b.Top);
		double bottom = Math.Max(a.Bottom, b.Bottom);
		return new Inset(left, right, top, bottom);
	}

	public static Inset Min(Inset a, Inset b)
	{
		double left = Math.Min(a.Left, b.Left);
		double right = Math.Min(a.Right, b.Right);
		double top = Math.Min(a.Top, b.Top);
		double bottom = Math.Min(a.Bottom, b.Bottom);
		return new Inset(left, right, top, bottom);
	}

	/// <summary>
	/// The inverse of Rect + Inset, so r1 + Map(r1, r2) yields r2. Example: r1 (0, 0, 100, 50) and
	/// r2 (10, 2, 85, 45) give Inset(10, 5, 2, 3).
	/// </summary>
	public static Inset Map(Rect r1, Rect r2)
	{
		return new Inset(r2.Left - r1.Left, r1.Right - r2.Right, r2.Top - r1.Top, r1.Bottom - r2.Bottom);
	}
}
