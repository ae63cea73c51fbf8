/*
 * Lays out a run of label strings inside an inner rectangle and thins them when they do not fit.
 * The constructor reads a placement string from the options and maps it to a PositionedItem
 * anchor; MeasureTextBox, DrawLeader and ShouldUseFallback then branch on the placement, while
 * WrapLines branches on the anchor. WrapLines asks DetectTextKind how to classify the labels and
 * may collapse runs of repeats. It then keeps every nth label, measuring each try through
 * RotateBlock and GeometryHelper, until the measured size is large enough. DrawContent is an empty
 * hook for derived classes.
 */
using System.Collections.Generic;
using System.Linq;
using WebAlvetor.WordGlue4;

class TextFitLayout : PositionedItem
{
	/// <summary>
	/// The rectangle the labels are fitted into, separate from the one passed to the base
	/// constructor; MeasureTextBox and WrapLines derive their frame sizes from it.
	/// </summary>
	private Rect innerBounds;
	/// <summary>
	/// Taken from the options or defaulted in the constructor, then compared against four fixed
	/// StringTable values elsewhere.
	/// </summary>
	private string placement;
	/// <summary>
	/// The constructor calls ContainsKey on this map straight away, so the dictionary passed in
	/// must not be null.
	/// </summary>
	private Dictionary<string, string> options;

	protected TextFitLayout( Rect r, Rect r2, Dictionary<string, string> dict ) : base( r, null )
	{
		this.SetBounds2( r2 );
		this.SetOptions( dict );
		// A recognised placement value selects the anchor; an unrecognised value is still stored
		// but leaves the anchor as the base constructor set it.
		if ( this.GetOptions().ContainsKey( StringTable.dtg( -1933017578 ) ) )
		{
			this.SetPlacement( this.GetOptions()[ StringTable.dtg( -1933017578 ) ] );
			if ( this.GetPlacement() == StringTable.dtg( -1932949939 ) )
			{
				this.SetAnchor( PositionedItem.ItemKind.subscript );
			}
			if ( this.GetPlacement() == StringTable.dtg( -1933028260 ) )
			{
				this.SetAnchor( PositionedItem.ItemKind.superscript );
			}
			if ( this.GetPlacement() == StringTable.dtg( -1933025633 ) )
			{
				this.SetAnchor( PositionedItem.ItemKind.beginning );
			}
			if ( this.GetPlacement() == StringTable.dtg( -1933026252 ) )
			{
				this.SetAnchor( PositionedItem.ItemKind.end );
				return;
			}

			return;
		}
		// With no placement option, the stored placement is the value that otherwise maps to
		// ItemKind.end, though SetAnchor is not called on this path.
		this.SetPlacement( StringTable.dtg( -1933026252 ) );

	}

	protected Rect GetBounds2()
	{
		return this.innerBounds;
	}

	protected void SetBounds2( Rect bounds )
	{
		this.innerBounds = bounds;
	}

	public string GetPlacement()
	{
		return this.placement;
	}

	public void SetPlacement( string value )
	{
		this.placement = value;
	}

	public Dictionary<string, string> GetOptions()
	{
		return this.options;
	}

	public void SetOptions( Dictionary<string, string> value )
	{
		this.options = value;
	}

	/// <summary>
	/// Returns the labels to draw: unchanged when DetectTextKind finds no special case, otherwise
	/// possibly with repeats collapsed and then thinned to every nth label. The caller's frame is
	/// measured only once, up front; later passes rebuild the frame from the inner bounds.
	/// </summary>
	protected List<string> WrapLines( List<string> items, WebAlvetor.WordGlue4.Rendering.Font font, System.Drawing.Graphics graphics, TextBlock frame )
	{
		string s = this.DetectTextKind( items );

		if ( s.Length == 0 ) // There is no special case to consider - no transformation should take place.
		{
			return items;
		}

		List<string> selectedItems = items;

		// Collapses consecutive duplicates: the inner while skips the rest of a run, and i--
		// undoes the extra step before the for loop's own increment. Example: a,a,b,b,b,a becomes
		// a,b,a.
		if (s == StringTable.dtg( -1932945009 ))
		{
			selectedItems = new List<string>();

			for (int i = 0; i < items.Count; i++)
			{
				selectedItems.Add(items[i]);

				while (i < items.Count && items[i] == selectedItems.Last())
				{
					i++;
				}
				i--;
			}

			items = selectedItems;
		}
		List<string> candidates = items;

		// The angle option is divided by -60000 and wrapped with %, which keeps the sign in C#:
		// 5400000 gives -90 and -2700000 gives 45. Without the option the angle is 0, and
		// RotateBlock then returns frames unchanged.
		double key = this.GetOptions().ContainsKey( StringTable.dtg( -1932944974 ) ) ? double.Parse( this.GetOptions()[ StringTable.dtg( -1932944974 ) ] ) * -1.0 / 60000.0 % 360 : 0.0;


		// This is the size of the caller's frame with all labels; if it already reaches font.Size,
		// the loop never runs and the labels come back unthinned.
		double max = GeometryHelper.bwu( frame, items, graphics ).Size;
		double newMax = 0;
		int attempts = 1;

		// Counts rejected passes in a row; ten rejections end the search.
		int sequentialFailures = 0;
		
		// The loop also stops once a sampled list has three or fewer labels, or once any pass,
		// accepted or not, measures at least font.Size, since max is overwritten on every pass.
		while (max < font.Size && sequentialFailures < 10 && candidates.Count > 3)
		{
			// Keeps labels whose first index is a multiple of attempts: pass 1 keeps all of them,
			// and pass 3 on ten labels keeps indices 0, 3, 6 and 9. IndexOf finds the first copy,
			// so a repeated string is kept or dropped along with its first occurrence.
			candidates = items.Where(x => items.IndexOf(x) % attempts == 0).ToList(); //Modulus

			double width;
			double height;
			// For the end and superscript anchors the labels share the width; for any other anchor
			// they share the height, each label getting an equal slice.
			if (this.GetAnchor() == PositionedItem.ItemKind.end || this.GetAnchor() == PositionedItem.ItemKind.superscript)
			{
				width = this.GetBounds2().Width / candidates.Count;
				height = this.GetBounds2().Height;
			}
			else
			{
				width = this.GetBounds2().Width;
				height = this.GetBounds2().Height / candidates.Count;
			}

			frame = new TextBlock( string.Empty, 0, 0, GeometryHelper.bwv( width ), height, font );
			frame = this.RotateBlock( frame, key, false );

			max = GeometryHelper.bwu(frame, candidates, graphics).Size;
			// A pass is accepted only if it beats the best so far by more than 5% and still stays
			// below font.Size; the first pass beats 0 whenever it measures above zero.
			if (max > newMax * 1.05 && max < font.Size) //Require space hog to ensure time is worth it.
			{
				selectedItems = candidates;
				newMax = max;
				sequentialFailures = 0;
			}
			else
			{
				sequentialFailures += 1;
			}
			attempts += 1;
		}


		// If no pass was accepted, this is the input list, after run collapsing when that case
		// applied.
		return selectedItems;
	}

	/// <summary>
	/// Draws a short tick from location only when one of two option keys is present. The first key
	/// wins when both are present and also lengthens the tick from 2.0 to 2.25; a matching option
	/// value flips the direction sign to -1.
	/// </summary>
	protected void DrawLeader( WebAlvetor.WordGlue4.Rendering.IRenderingContext context, WebAlvetor.WordGlue4.Point location, WebAlvetor.WordGlue4.Rendering.Pen pen )
	{
		if ( !this.GetOptions().ContainsKey( StringTable.dtg( -1932944991 ) ) && !this.GetOptions().ContainsKey( StringTable.dtg( -1932945315 ) ) )
		{
			return;
		}
		double num = this.GetOptions().ContainsKey( StringTable.dtg( -1932944991 ) ) ? 2.25 : 2.0;
		int num2;
		if ( this.GetOptions().ContainsKey( StringTable.dtg( -1932944991 ) ) )
		{
			num2 = ( ( this.GetOptions()[ StringTable.dtg( -1932944991 ) ] == StringTable.dtg( -1932945335 ) ) ? -1 : 1 );
		}
		else
		{
			num2 = ( ( this.GetOptions()[ StringTable.dtg( -1932945315 ) ] == StringTable.dtg( -1932945335 ) ) ? -1 : 1 );
		}
		// Subscript placement moves along +X and beginning along -X, while end and superscript
		// both move along -Y. Example: first key present with a non-matching value, subscript
		// placement and location (10, 5) give an end of (12.25, 5). Any other placement leaves end
		// at location, so a zero-length line is drawn.
		Point end = location;
		if ( this.GetPlacement() == StringTable.dtg( -1932949939 ) )
		{
			end = new Point( location.X + (double)num2 * num, location.Y );
		}
		if ( this.GetPlacement() == StringTable.dtg( -1933025633 ) )
		{
			end = new Point( location.X - (double)num2 * num, location.Y );
		}
		if ( this.GetPlacement() == StringTable.dtg( -1933026252 ) )
		{
			end = new Point( location.X, location.Y - (double)num2 * num );
		}
		if ( this.GetPlacement() == StringTable.dtg( -1933028260 ) )
		{
			end = new Point( location.X, location.Y - (double)num2 * num );
		}

		context.DrawLine( pen, location, end );
	}

	/// <summary>
	/// Builds an empty TextBlock sized for one label, using a 1x1 bitmap at 96 DPI only to obtain a
	/// Graphics for measuring. With include_caption, the caption option must be present, since it
	/// is read with the indexer.
	/// </summary>
	protected TextBlock MeasureTextBox( List<string> content, WebAlvetor.WordGlue4.Rendering.Font font, bool include_caption )
	{
		System.Drawing.Bitmap image = new System.Drawing.Bitmap( 1, 1 );
		image.SetResolution( 96, 96 );
		System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage( image );

		double width;
		double height;
		// For subscript and beginning placements the labels stack vertically, so height is split
		// by content.Count and a caption eats into the width. The else branch mirrors this,
		// splitting the width and shrinking the height. content needs at least one entry for the
		// split to mean anything.
		if ( this.GetPlacement() == StringTable.dtg( -1932949939 ) || this.GetPlacement() == StringTable.dtg( -1933025633 ) )
		{
			if ( include_caption == false )
			{
				width = this.GetBounds2().Width;
			}
			else
			{
				// The caption block uses the inner height as its width, so the caption is measured
				// running along the height of the bounds.
				TextBlock furniture2 = new TextBlock( this.GetOptions()[ StringTable.dtg( -1933026797 ) ], 0f, 0f, this.GetBounds2().Height, 200f, font );
				System.Drawing.SizeF sizeF = graphics.MeasureString( this.GetOptions()[ StringTable.dtg( -1933026797 ) ], furniture2.btd() );
				// If the caption is narrower than the inner height, 1.5 times its measured height
				// is reserved.
				if ( sizeF.Width < this.GetBounds2().Height )
				{
					//too short for two lines
					width = this.GetBounds2().Width - sizeF.Height * 1.5;
				}
				else
				{
					// Otherwise btp lays the block out, and the count from btj sets the
					// reservation. Example: inner width 100, caption height 12 and count 3 give
					// 36, which is below 50, so the width is 64; with count 5, 60 is not below 50
					// and the width becomes 50.
					furniture2.btp( graphics );
					if ( furniture2.btj() == null || furniture2.btj().Count == 0 )
					{
						width = this.GetBounds2().Width - sizeF.Height * 1.5;
					}
					else if ( sizeF.Height * (double)furniture2.btj().Count < this.GetBounds2().Width / 2.0 )
					{
						width = this.GetBounds2().Width - sizeF.Height * (double)furniture2.btj().Count;
					}
					else
					{
						width = this.GetBounds2().Width / 2.0;
					}
				}
				if ( width < this.GetBounds2().Width / 2.0 ) //never reduce content below half the bracket space
				{
					width = this.GetBounds2().Width / 2.0;
				}

			}
			height = this.GetBounds2().Height / (double)content.Count;
		}
		else
		{
			width = this.GetBounds2().Width / (double)content.Count;

			if ( include_caption == false )
			{
				height = this.GetBounds2().Height;
			}
			else
			{
				// The same steps as above with width and height swapped; this caption block runs
				// along the inner width.
				TextBlock furniture3 = new TextBlock( this.GetOptions()[ StringTable.dtg( -1933026797 ) ], 0f, 0f, this.GetBounds2().Width, 200f, font );
				System.Drawing.SizeF sizeF2 = graphics.MeasureString( this.GetOptions()[ StringTable.dtg( -1933026797 ) ], furniture3.btd() );
				if ( sizeF2.Width < this.GetBounds2().Width )
				{
					//too short for two lines
					height = this.GetBounds2().Height - sizeF2.Height * 1.5;
				}
				else
				{
					furniture3.btp( graphics );
					if ( furniture3.btj() == null || furniture3.btj().Count == 0 )
					{
						height = this.GetBounds2().Height - sizeF2.Height * 1.5;
					}
					else if ( sizeF2.Height * (double)furniture3.btj().Count < this.GetBounds2().Height / 2.0 )
					{
						height = this.GetBounds2().Height - sizeF2.Height * (double)furniture3.btj().Count;
					}
					else
					{
						height = this.GetBounds2().Height / 2.0;
					}
				}
				if ( height < this.GetBounds2().Height / 2.0 ) //never reduce content below half the bracket space
				{
					height = this.GetBounds2().Height / 2.0;
				}
			}
		}
		return new TextBlock( string.Empty, 0f, 0f, width, height, font );
	}

	/// <summary>
	/// key is in degrees. 0 returns the same frame object, and ±90 swaps width and height. Other
	/// angles copy bsz() and btf() across and derive a new width and height by trigonometry.
	/// </summary>
	protected TextBlock RotateBlock( TextBlock preliminary_frame, double key, bool calculate_height )
	{
		if ( key == 0.0 )
		{
			return preliminary_frame;
		}
		if ( key == 90.0 || key == -90.0 )
		{
			return new TextBlock( preliminary_frame.bsz(), preliminary_frame.btb().X, preliminary_frame.btb().Y, preliminary_frame.btb().Height, preliminary_frame.btb().Width, preliminary_frame.btf() );
		}
		if ( key > 0.0 )
		{
			//angle above horizontal reference line - text will appear up and to the right.
			double num = 3.1415926535897931 * (90.0 - key) / 180.0;
			key = 3.1415926535897931 * key / 180.0;
			// For positive angles num is 90-key in radians, so the new height is Width*sin(key)
			// and num3 is Width*cos(key). Example: Width 10, Height 20 and key 30 give height 5
			// and width 40 - 8.66 = 31.34, anchored at the frame's Bottom.
			double num2 = preliminary_frame.btb().Width * System.Math.Cos( num );
			double num3 = num2 / System.Math.Tan( key );
			double width = preliminary_frame.btb().Height / System.Math.Sin( key ) - num3;
			return new TextBlock( preliminary_frame.bsz(), preliminary_frame.btb().X, preliminary_frame.btb().Bottom, width, num2, preliminary_frame.btf() );
		}
		//angle below horizontal reference line - text will appear down and to the right.
		key *= -1.0;
		// Negative angles are mirrored to positive, and the width is first scaled by key/90.
		// Example: Width 100, Height 40 and key -45 give 50 after scaling, height 35.36 and width
		// 56.57 - 35.36 = 21.21, anchored at the frame's Y.
		double num4 = preliminary_frame.btb().Width * (key / 90.0);
		double num5 = 3.1415926535897931 * (90.0 - key) / 180.0;
		key = 3.1415926535897931 * key / 180.0;
		double num6 = num4 * System.Math.Cos( num5 );
		double num7 = num6 / System.Math.Tan( key );
		double width2 = preliminary_frame.btb().Height / System.Math.Sin( key ) - num7;
		return new TextBlock( preliminary_frame.bsz(), preliminary_frame.btb().X, preliminary_frame.btb().Y, width2, num6, preliminary_frame.btf() );
	}

	/// <summary>
	/// Returns true only under all of these conditions: the placement maps to ItemKind.end, the
	/// list is large enough, no single label yields more than three btj entries in a frame with
	/// height and width swapped, and the whole list measured in that swapped frame exceeds width.
	/// </summary>
	protected bool ShouldUseFallback( TextBlock main_frame, List<string> items, double width, System.Drawing.Graphics graphics )
	{
		if ( this.GetPlacement() != StringTable.dtg( -1933026252 ) )
		{
			return false;
		}

		// All-numeric lists need at least 20 labels when every label has four characters, and at
		// least 100 otherwise; an empty list counts as numeric and returns false. Other lists
		// return false only when they have fewer than six labels, all shorter than ten characters.
		if ( items.All( ( string s ) => { double d; return double.TryParse( s, out d ); } ) )
		{
			if ( items.All( ( string s ) => s.Length == 4 ) )
			{
				if ( items.Count < 20 )
				{
					return false;
				}
			}
			else
			{
				if ( items.Count < 100 )
				{
					return false;
				}
			}
		}
		else
		{
			if ( items.Count < 6 )
			{
				if ( items.All( ( string r ) => r.Length < 10 ) )
				{
					return false;
				}
			}
		}

		foreach ( string text in items )
		{
			TextBlock block = new TextBlock( text, 0, 0, main_frame.btb().Height, main_frame.btb().Width, main_frame.btf() );
			block.btp( graphics );
			if ( block.btj() != null && block.btj().Count > 3 )
			{
				return false;
			}
		}
		double size = GeometryHelper.bwu( new TextBlock( string.Empty, 0f, 0f, main_frame.btb().Height, main_frame.btb().Width, main_frame.btf() ), items, graphics ).Size;
		return size > width;
	}

	/// <summary>
	/// Rotates main_frame by the angle option unless the option is absent or equals one fixed
	/// StringTable value; unlike in WrapLines, the angle is not wrapped with % 360. The measured
	/// size must stay below both 5.0 and 80% of the font size: with font size 10 the limit is 5,
	/// and with font size 5 it is 4.
	/// </summary>
	protected bool FitsWithin( TextBlock main_frame, List<string> items, System.Drawing.Graphics graphics )
	{
		TextBlock block;
		if ( this.GetOptions().ContainsKey( StringTable.dtg( -1932944974 ) ) && this.GetOptions()[ StringTable.dtg( -1932944974 ) ] != StringTable.dtg( -1932945281 ) )
		{
			block = this.RotateBlock( main_frame, double.Parse( this.GetOptions()[ StringTable.dtg( -1932944974 ) ] ) * -1.0 / 60000.0, false );
		}
		else
		{
			block = main_frame;
		}
		double size = GeometryHelper.bwu( block, items, graphics ).Size;
		return size < 5.0 && size < main_frame.btf().Size * 0.8;
	}

	/// <summary>
	/// Returns one of four StringTable kind strings, or an empty string when none applies; the
	/// checks run in order and the first match wins.
	/// </summary>
	protected string DetectTextKind( List<string> items )
	{
		//Measure the content - establish exceptions cases where there is nothing to consider and simple transformation are required.

		if ( items.All( ( string s ) => { double value; return double.TryParse( s, out value ); } ) )
		{
			// An empty list satisfies All and returns here, so items[0] below is read only when
			// items is non-empty.
			return StringTable.dtg( -1932945297 );
		}

		if ( items.All( ( string s ) => { System.DateTime dt; return System.DateTime.TryParse( s, out dt ); } ) )
		{
			return StringTable.dtg( -1933026600 );
		}

		int x = 0;
		int y = 0;
		int i;//temporary variables
		double d;//temporary variables
		System.DateTime dt2;//temporary variables
		string s2 = items[ 0 ];
		// Finds the first run of digit characters in the first label: x is its start and y its
		// last index. With no digit, x ends at the length and y stays 0.
		for ( x = 0; x < s2.Length; x++ )
		{
			if ( double.TryParse( s2[ x ].ToString(), out d ) )
			{
				y = x;
				while ( y + 1 < s2.Length )
				{
					if ( !double.TryParse( s2[ y + 1 ].ToString(), out d ) )
					{
						break;
					}
					y++;
				}
				break;
			}
		}
		// A run of at least two characters must parse at the same position in at least 95%,
		// rounded down, of the labels. Example: a first label of Q12 gives x 1 and y 2, so with 20
		// labels, 19 must hold a number at positions 1 to 2. The y < s.Length test keeps Substring
		// in range.
		if ( ( y != 0 ) && ( x != y ) && ( items.Count( ( string s ) => y < s.Length && double.TryParse( s.Substring( x, y - x + 1 ), out d ) ) >= (int)( items.Count * 0.95 ) ) )
		{
			return StringTable.dtg( -1932945390 );
		}

		List<string> other = new List<string>();
		List<string> list = new List<string>();
		foreach ( string text in items )
		{
			if ( !System.DateTime.TryParse( text, out dt2 ) )
			{
				other.Add( text );
			}
			else
			{
				list.Add( dt2.ToString() );
			}
		}
		// More than a third of the labels must parse as dates, using integer division: with 10
		// labels, 4 dates are needed.
		if ( items.Count - other.Count > items.Count / 3 )
		{
			return StringTable.dtg( -1933026600 );
		}

		List<string> num = new List<string>();
		// Uses the same run collapsing as WrapLines. If fewer than half (integer division) remain,
		// the kind returned makes WrapLines collapse them. Example: a,a,a,b,b,b leaves 2, which is
		// below 3.
		for ( i = 0; i < items.Count; i++ )
		{
			num.Add( items[ i ] );
			while ( i < items.Count && items[ i ] == num.Last() )
			{
				i++;
			}
			i--;
		}
		if ( num.Count < items.Count / 2 )
		{
			return StringTable.dtg( -1932945009 );
		}
		return string.Empty;
	}

	/// <summary>
	/// Draws nothing here; derived classes override it.
	/// </summary>
	public virtual void DrawContent( System.Drawing.Graphics graphics, Rect? computedClipScope, Rect computedBounds, WebAlvetor.WordGlue4.Rendering.Color black )
	{
	}
}
