/*
 * A layout element that fits a list of text lines into an inner target rectangle. The constructor
 * maps the "align" option to a container and an alignment string. The helpers classify the lines
 * (numeric, date-like, sharing a digit run, or repetitive), measure or rotate text blocks, and
 * thin the list until the size BrushFactory.bhp returns is usable. Justify and right containers
 * share the width among lines, and the others share the height. Rotation comes from an option
 * value divided by -60000.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Rendering;

internal class TextFitLayout : LayoutElement
{
	private Rect _targetRect;

	private string _alignment;

	private Dictionary<string, string> _options;

	protected TextFitLayout(Rect outerRect, Rect innerRect, Dictionary<string, string> attributes) : base(outerRect, null)
	{
		SetTargetRect(innerRect);
		SetOptions(attributes);
		// An unknown "align" value is stored as the alignment but leaves the container as the base
		// set it. Without the option, alignment becomes "justify" but the container is not
		// changed.
		if (GetOptions().ContainsKey("align"))
		{
			SetAlignment(GetOptions()["align"]);
			if (GetAlignment() == "left")
			{
				SetContainer(LayoutContainer.Left);
			}
			if (GetAlignment() == "right")
			{
				SetContainer(LayoutContainer.Right);
			}
			if (GetAlignment() == "center")
			{
				SetContainer(LayoutContainer.Center);
			}
			if (GetAlignment() == "justify")
			{
				SetContainer(LayoutContainer.Justify);
			}
		}
		else
		{
			SetAlignment("justify");
		}
	}

	protected Rect GetTargetRect()
	{
		return _targetRect;
	}

	protected void SetTargetRect(Rect rect)
	{
		_targetRect = rect;
	}

	public string GetAlignment()
	{
		return _alignment;
	}

	public void SetAlignment(string alignment)
	{
		_alignment = alignment;
	}

	public Dictionary<string, string> GetOptions()
	{
		return _options;
	}

	public void SetOptions(Dictionary<string, string> options)
	{
		_options = options;
	}

	protected List<string> FitLinesToBox(List<string> lines, Font font, System.Drawing.Graphics graphics, TextBlock block)
	{
		// An empty kind means no pattern was found, and the lines are returned unchanged.
		string kind = DetectSequenceKind(lines);
		if (kind.Length == 0)
		{
			return lines;
		}
		List<string> best = lines;
		// For the repetitive kind, runs of equal consecutive lines collapse to one each: a,a,b,a
		// gives a,b,a.
		if (kind == StringTable.cin(301778469))
		{
			best = new List<string>();
			for (int index = 0; index < lines.Count; index++)
			{
				best.Add(lines[index]);
				for (; index < lines.Count && lines[index] == best.Last(); index++)
				{
				}
				index--;
			}
			lines = best;
		}
		List<string> candidate = lines;
		// Worked example: the option value 5400000 divided by -60000 is -90, and % 360 keeps it at
		// -90, which RotateBlock handles by swapping width and height.
		double rotation = GetOptions().ContainsKey(StringTable.cin(301778456)) ? double.Parse(GetOptions()[StringTable.cin(301778456)]) / -60000d % 360d : 0d;
		double size = BrushFactory.bhp(block, lines, graphics).Size;
		double bestSize = 0d;
		int stride = 1;
		int misses = 0;
		// The loop continues while the size stays below the font size, fewer than ten tries in a
		// row have failed, and more than three lines remain. Each pass keeps lines whose first
		// occurrence has an index divisible by stride.
		while (size < font.Size && misses < 10 && candidate.Count > 3)
		{
			candidate = lines.Where(line => lines.IndexOf(line) % stride == 0).ToList();
			double width;
			double height;
			if (GetContainer() == LayoutContainer.Justify || GetContainer() == LayoutContainer.Right)
			{
				width = GetTargetRect().Width / candidate.Count;
				height = GetTargetRect().Height;
			}
			else
			{
				width = GetTargetRect().Width;
				height = GetTargetRect().Height / candidate.Count;
			}
			block = new TextBlock(string.Empty, 0d, 0d, BrushFactory.bhq(width), height, font);
			block = RotateBlock(block, rotation, false);
			size = BrushFactory.bhp(block, candidate, graphics).Size;
			// A candidate wins only if it beats the best size by more than 5 percent while staying
			// below the font size; with a best of 10 it needs more than 10.5.
			if (size > bestSize * 1.05 && size < font.Size)
			{
				best = candidate;
				bestSize = size;
				misses = 0;
			}
			else
			{
				misses++;
			}
			stride++;
		}
		// If no candidate won, the input comes back, collapsed when it was repetitive.
		return best;
	}

	protected void DrawAlignmentMark(IRenderingContext context, Point origin, Pen pen)
	{
		if (!GetOptions().ContainsKey(StringTable.cin(301778443)) && !GetOptions().ContainsKey(StringTable.cin(301778935)))
		{
			return;
		}
		// Nothing is drawn unless one of two options is present. The first option gives length
		// 2.25, otherwise 2; a value equal to the table string makes direction -1.
		double length = GetOptions().ContainsKey(StringTable.cin(301778443)) ? 2.25 : 2d;
		int direction;
		if (GetOptions().ContainsKey(StringTable.cin(301778443)))
		{
			direction = GetOptions()[StringTable.cin(301778443)] == StringTable.cin(301778915) ? -1 : 1;
		}
		else
		{
			direction = GetOptions()[StringTable.cin(301778935)] == StringTable.cin(301778915) ? -1 : 1;
		}
		// Left moves along X by direction, center moves the opposite way, and justify and right
		// move along Y (upward for direction 1). Any other alignment draws a zero-length line.
		Point end = origin;
		if (GetAlignment() == "left")
		{
			end = new Point(origin.X + direction * length, origin.Y);
		}
		if (GetAlignment() == "center")
		{
			end = new Point(origin.X - direction * length, origin.Y);
		}
		if (GetAlignment() == "justify")
		{
			end = new Point(origin.X, origin.Y - direction * length);
		}
		if (GetAlignment() == "right")
		{
			end = new Point(origin.X, origin.Y - direction * length);
		}
		context.DrawLine(pen, origin, end);
	}

	protected TextBlock MeasureTextBlock(List<string> lines, Font font, bool withTitle)
	{
		// A 1x1 bitmap at 96 DPI gives a Graphics for measuring only, so sizes come out in 96-DPI
		// units.
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1);
		bitmap.SetResolution(96f, 96f);
		System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
		double width;
		double height;
		// Left and center give each line an equal share of the height. A requested title reduces
		// the width.
		if (GetAlignment() == "left" || GetAlignment() == "center")
		{
			if (withTitle)
			{
				TextBlock title = new TextBlock(GetOptions()[StringTable.cin(301794745)], 0d, 0d, GetTargetRect().Height, 200d, font);
				System.Drawing.SizeF titleSize = graphics.MeasureString(GetOptions()[StringTable.cin(301794745)], title.ape());
				// The title block is created with the target height as its width, so its measured
				// width is compared with that height. If it fits, 1.5 title heights are reserved;
				// otherwise the apk() count after apq decides the reservation.
				if (titleSize.Width < GetTargetRect().Height)
				{
					width = GetTargetRect().Width - titleSize.Height * 1.5;
				}
				else
				{
					title.apq(graphics);
					if (title.apk() == null || title.apk().Count == 0)
					{
						width = GetTargetRect().Width - titleSize.Height * 1.5;
					}
					else if (titleSize.Height * title.apk().Count < GetTargetRect().Width / 2d)
					{
						width = GetTargetRect().Width - titleSize.Height * title.apk().Count;
					}
					else
					{
						width = GetTargetRect().Width / 2d;
					}
				}
				// At least half the target width always remains: with width 100 and a 70
				// reservation, the result is 50 rather than 30.
				width = width < GetTargetRect().Width / 2d ? GetTargetRect().Width / 2d : width;
			}
			else
			{
				width = GetTargetRect().Width;
			}
			height = GetTargetRect().Height / lines.Count;
		}
		else
		{
			// Other alignments share the width among lines. A title reduces the height by the same
			// rules, with the same half-size floor.
			width = GetTargetRect().Width / lines.Count;
			if (withTitle)
			{
				TextBlock title = new TextBlock(GetOptions()[StringTable.cin(301794745)], 0d, 0d, GetTargetRect().Width, 200d, font);
				System.Drawing.SizeF titleSize = graphics.MeasureString(GetOptions()[StringTable.cin(301794745)], title.ape());
				if (titleSize.Width < GetTargetRect().Width)
				{
					height = GetTargetRect().Height - titleSize.Height * 1.5;
				}
				else
				{
					title.apq(graphics);
					if (title.apk() == null || title.apk().Count == 0)
					{
						height = GetTargetRect().Height - titleSize.Height * 1.5;
					}
					else if (titleSize.Height * title.apk().Count < GetTargetRect().Height / 2d)
					{
						height = GetTargetRect().Height - titleSize.Height * title.apk().Count;
					}
					else
					{
						height = GetTargetRect().Height / 2d;
					}
				}
				height = height < GetTargetRect().Height / 2d ? GetTargetRect().Height / 2d : height;
			}
			else
			{
				height = GetTargetRect().Height;
			}
		}
		return new TextBlock(string.Empty, 0d, 0d, width, height, font);
	}

	protected TextBlock RotateBlock(TextBlock block, double angle, bool adjust)
	{
		if (angle == 0d)
		{
			return block;
		}
		if (angle == 90d || angle == -90d)
		{
			return new TextBlock(block.apa(), block.apc().X, block.apc().Y, block.apc().Height, block.apc().Width, block.apg());
		}
		// For a positive angle a: new height = width·cos(90−a), and new width = height/sin(a) −
		// newHeight/tan(a), anchored at X and Bottom. Worked example: a = 60, width 2, height 10
		// gives height ≈ 1.73 and width ≈ 11.55 − 1.0 = 10.55.
		double complement;
		double height;
		double offset;
		double width;
		if (angle > 0d)
		{
			complement = Math.PI * (90d - angle) / 180d;
			angle = Math.PI * angle / 180d;
			height = block.apc().Width * Math.Cos(complement);
			offset = height / Math.Tan(angle);
			width = block.apc().Height / Math.Sin(angle) - offset;
			return new TextBlock(block.apa(), block.apc().X, block.apc().Bottom, width, height, block.apg());
		}
		// A negative angle first scales the width by |angle|/90 (so −45 uses half the width), then
		// applies the same formulas anchored at X and Y.
		angle *= -1d;
		double scaled = block.apc().Width * (angle / 90d);
		complement = Math.PI * (90d - angle) / 180d;
		angle = Math.PI * angle / 180d;
		height = scaled * Math.Cos(complement);
		offset = height / Math.Tan(angle);
		width = block.apc().Height / Math.Sin(angle) - offset;
		return new TextBlock(block.apa(), block.apc().X, block.apc().Y, width, height, block.apg());
	}

	protected bool ShouldBreakLines(TextBlock block, List<string> lines, double threshold, System.Drawing.Graphics graphics)
	{
		// Only justify layouts may break lines. Numeric lists need at least 20 lines if every line
		// has four characters, and 100 otherwise. Non-numeric lists under six lines whose lines
		// are all under 10 characters never break.
		if (GetAlignment() != "justify")
		{
			return false;
		}
		if (lines.All(line => double.TryParse(line, out _)))
		{
			if (lines.All(line => line.Length == 4))
			{
				if (lines.Count < 20)
				{
					return false;
				}
			}
			else if (lines.Count < 100)
			{
				return false;
			}
		}
		else if (lines.Count < 6)
		{
			if (lines.All(line => line.Length < 10))
			{
				return false;
			}
		}
		// Any line whose apk() count after apq exceeds three, in a block with width and height
		// swapped, vetoes breaking.
		foreach (string line in lines)
		{
			TextBlock measured = new TextBlock(line, 0d, 0d, block.apc().Height, block.apc().Width, block.apg());
			measured.apq(graphics);
			if (measured.apk() != null && measured.apk().Count > 3)
			{
				return false;
			}
		}
		// Otherwise breaking is wanted when the size fitted in the swapped block exceeds
		// threshold.
		return BrushFactory.bhp(new TextBlock(string.Empty, 0d, 0d, block.apc().Height, block.apc().Width, block.apg()), lines, graphics).Size > threshold;
	}

	protected bool FitsWithinBounds(TextBlock block, List<string> lines, System.Drawing.Graphics graphics)
	{
		TextBlock rotated;
		// Rotation applies unless the option is missing or equals the table string; unlike
		// FitLinesToBox, no modulo 360 is taken.
		if (GetOptions().ContainsKey(StringTable.cin(301778456)) && GetOptions()[StringTable.cin(301778456)] != StringTable.cin(301778901))
		{
			rotated = RotateBlock(block, double.Parse(GetOptions()[StringTable.cin(301778456)]) / -60000d, false);
		}
		else
		{
			rotated = block;
		}
		double size = BrushFactory.bhp(rotated, lines, graphics).Size;
		// Passes only when the size is under 5 and under 80 percent of the font size: with font
		// size 10, a size of 4 passes and 6 fails.
		return size < 5d && size < block.apg().Size * 0.8;
	}

	protected string DetectSequenceKind(List<string> lines)
	{
		// Checks run in order and the first match wins: all numeric, all dates, a shared digit
		// run, more than a third dates, then repetition.
		if (lines.All(line => double.TryParse(line, out _)))
		{
			return StringTable.cin(301778885);
		}
		if (lines.All(line => DateTime.TryParse(line, out _)))
		{
			return StringTable.cin(301794674);
		}
		// Finds the first digit run in the first line: "ab12c" gives scan 2 and digitEnd 3.
		int digitEnd = 0;
		string first = lines[0];
		int scan = 0;
		while (scan < first.Length)
		{
			if (double.TryParse(first[scan].ToString(), out _))
			{
				digitEnd = scan;
				while (digitEnd + 1 < first.Length && double.TryParse(first[digitEnd + 1].ToString(), out _))
				{
					digitEnd++;
				}
				break;
			}
			scan++;
		}
		// This needs a run of at least two digits, and at least 95 percent of lines (rounded down)
		// must parse there; 10 lines need 9.
		if (digitEnd != 0 && scan != digitEnd && lines.Count(line => digitEnd < line.Length && double.TryParse(line.Substring(scan, digitEnd - scan + 1), out _)) >= (int)(lines.Count * 0.95))
		{
			return StringTable.cin(301778872);
		}
		List<string> nonDates = new List<string>();
		foreach (string line in lines)
		{
			DateTime date;
			if (!DateTime.TryParse(line, out date))
			{
				nonDates.Add(line);
			}
		}
		// Integer division applies here: 4 date lines out of 9 exceed 9/3 = 3.
		if (lines.Count - nonDates.Count > lines.Count / 3)
		{
			return StringTable.cin(301794674);
		}
		List<string> runs = new List<string>();
		scan = 0;
		while (scan < lines.Count)
		{
			runs.Add(lines[scan]);
			while (scan < lines.Count && lines[scan] == runs.Last())
			{
				scan++;
			}
		}
		// Fewer runs than half the lines marks the list as repetitive: a,a,a,b,b,b gives 2 runs
		// against 3.
		if (runs.Count < lines.Count / 2)
		{
			return StringTable.cin(301778469);
		}
		return string.Empty;
	}

	public virtual void Paint(System.Drawing.Graphics graphics, Rect? clip, Rect rect, Color color)
	{
	}
}
