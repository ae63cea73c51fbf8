namespace WebAlvetor.WordGlue4;

/// <summary>
/// A width and height in points.
/// </summary>
public struct Size
{
	private double width;

	private double height;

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

	public Size(double width, double height)
	{
		this.width = width;
		this.height = height;
	}

	/// <summary>
	/// True only when both sides are exactly 0.0.
	/// </summary>
	public bool IsZero
	{
		get
		{
			return width == 0.0 && height == 0.0;
		}
	}

	public static Size operator +(Size a, Size b)
	{
		return new Size(a.width + b.width, a.height + b.height);
	}

	public static Size operator /(Size a, double d)
	{
		return new Size(a.width / d, a.height / d);
	}
}
