/// <summary>
/// Breaks a string into lines, one NextLine call at a time, and position carries over so each call
/// continues where the last stopped. A call takes characters while the line width stays within the
/// available width and groups them into runs split at word breaks and character-class boundaries.
/// On overflow it rewinds to the last break, gives back one character, or returns an empty line.
/// Following whitespace then becomes trailing padding of the last run.
/// </summary>
internal sealed class WordWrapper {
	//--- Fields ---
	private string text;
	private int position;
	private int lineStart;
	private IFontMetrics metrics;
	private DocumentSource source;
	private bool smallCaps;
	/// <summary>
	/// widthOffset and widthScale adjust every measured character width, and maxWidth limits the
	/// single-character clamp in NextLine.
	/// </summary>
	public double widthOffset;
	public double widthScale = 1;
	public double maxWidth = (double.MaxValue);

	//--- Constructors ---
	private WordWrapper() {}
	public WordWrapper(string text, WebAlvetor.WordGlue4.Rendering.FontStyle style, IFontMetrics metrics, DocumentSource source) {
		this.text = text;
		this.metrics = metrics;
		this.source = source;
		// SmallCaps is checked first, so a style with both flags keeps the text unchanged and only
		// measures lower-case letters differently.
		if ((style & WebAlvetor.WordGlue4.Rendering.FontStyle.SmallCaps) == WebAlvetor.WordGlue4.Rendering.FontStyle.SmallCaps) {
			this.smallCaps = true;
		} else if ((style & WebAlvetor.WordGlue4.Rendering.FontStyle.Caps) == WebAlvetor.WordGlue4.Rendering.FontStyle.Caps) {
			this.text = this.text.ToUpperInvariant();
		}
	}

	//--- Methods ---
	public bool IsAtEnd() {
		// A null text counts as length 0, so a wrapper over null is at the end from the start.
		return position == (text == null ? 0 : text.Length);
	}
	public string GetConsumed() {
		return text.Substring(0, position);
	}
	public string GetRemaining() {
		return text.Substring(position);
	}
	public void SkipSpaces() {
		while (position < text.Length && text[position] == ' ') {
			position++;
		}
	}
	private double[] MeasureChars(string value) {
		if (value == null) {
			return null;
		}
		double[] widths = new double[value.Length];
		for (int i = 0; i < value.Length; i++) {
			widths[i] = MeasureChar(value[i]);
		}
		return widths;
	}
	private double MeasureChar(char c) {
		double width;
		if (smallCaps && char.IsLower(c)) {
			// A small-caps lower-case letter is measured as 80% of its capital, so a capital 10
			// wide gives 8.
			width = metrics.MeasureChar(char.ToUpper(c)) * 0.8;
		} else {
			width = metrics.MeasureChar(c);
		}
		// Scale is applied before offset, and the result is clamped at 0. Width 10 with scale 1.2
		// and offset -3 gives 9; with offset -15 it gives 0.
		return System.Math.Max(0, width * widthScale + widthOffset);
	}
	public WordWrapper.WrapResult NextLine(double available, bool forceBreak) {
		WordWrapper.WrapState state = new WordWrapper.WrapState();
		state.owner = this;
		lineStart = position;
		state.result = new WordWrapper.WrapResult();
		state.run = new WordWrapper.TextRun2(position);
		state.runWidth = 0;
		state.previousChar = 'x';
		int lastBreakPosition = position;
		double lastBreakWidth = 0;
		double spaceWidth = MeasureChar(' ');
		// Widths of the whole text are measured on every call, so a text position indexes this
		// array directly.
		state.charWidths = MeasureChars(text);
		// The width is tested before each character, so the character that first passes available
		// is still taken; the code after the loop undoes that.
		while (state.result.width <= available && !IsAtEnd()) {
			char current = text[position];
			double charWidth = state.charWidths[position];
			if (TextBoundaryRules.IsWordBreak(state.previousChar, current)) {
				state.result.containsBreak = true;
				if (state.previousChar == ' ' || state.run.length == 0) {
					state.run.Extend();
					state.runWidth = state.runWidth + charWidth;
				} else if (state.run.length > 0) {
					// Records the position and width just before this break, the point to rewind
					// to on overflow. The run is closed, and a space at the break becomes one unit
					// of its trailing padding instead of starting the next run.
					lastBreakPosition = position;
					lastBreakWidth = state.result.width;
					SpacedTextItem item = new SpacedTextItem(text, state.charWidths, state.run.start, state.run.length, state.runWidth);
					state.result.runs.Add(item);
					bool isSpace = current == ' ';
					state.run = isSpace ? new WordWrapper.TextRun2(position + 1, 0) : new WordWrapper.TextRun2(position, 1);
					state.runWidth = isSpace ? 0 : charWidth;
					item.SetTrailingPadding(isSpace ? 1 : 0);
				}
			} else if (state.run.length > 0 && TextBoundaryRules.IsCharClassBoundary(state.previousChar, current)) {
				state.result.runs.Add(new SpacedTextItem(text, state.charWidths, state.run.start, state.run.length, state.runWidth));
				state.run = new WordWrapper.TextRun2(position);
				state.run.Extend();
				// Half a space width is added as a gap between the two runs; it counts in the line
				// width but in neither run's width.
				state.result.width += (spaceWidth / 2);
				state.runWidth = charWidth;
			} else {
				state.run.Extend();
				state.runWidth = state.runWidth + charWidth;
			}
			state.previousChar = current;
			state.result.width += charWidth;
			position++;
		}
		// A line holding only one character that is wider than both maxWidth and available is
		// clamped to available, so the character is kept rather than given back. With the default
		// maxWidth of double.MaxValue this never applies.
		if (state.run.start == lineStart && state.run.length == 1 && state.result.width > maxWidth && state.result.width > available) {
			state.result.width = available;
		}
		if (state.result.width > available) {
			SeqHelpers.Callback backtrack = new SeqHelpers.Callback(state.Backtrack);
			// When the last character is East Asian, only that character is given back, and no
			// earlier word break is sought.
			if (CharacterClasses.GetCharClass(state.previousChar) == CharacterClass.EastAsia) {
				backtrack();
			} else if (state.result.containsBreak) {
				position = lastBreakPosition;
				state.result.width = lastBreakWidth;
			} else if (forceBreak) {
				backtrack();
			} else {
				// An unbreakable line without forceBreak consumes nothing and yields an empty
				// result.
				state.result = new WordWrapper.WrapResult();
				position = lineStart;
			}
		} else if (state.run.length > 0) {
			state.result.runs.Add(new SpacedTextItem(text, state.charWidths, state.run.start, state.run.length, state.runWidth));
		}
		state.run = new WordWrapper.TextRun2(position);
		state.runWidth = 0;
		// Whitespace after the line is consumed and counted in the width, so the next line starts
		// at a non-whitespace character.
		while (!IsAtEnd()) {
			if (!TextHelpers.IsWhitespaceChar(text[position])) {
				break;
			}
			state.run.Extend();
			state.runWidth = state.runWidth + state.charWidths[position];
			position++;
		}
		if (state.run.length > 0) {
			if (state.result.runs.Count == 0) {
				// With no runs yet, a zero-length run at the start of the whitespace carries the
				// padding.
				state.result.runs.Add(new SpacedTextItem(text, state.charWidths, state.run.start, 0, 0));
			}
			state.result.runs[state.result.runs.Count - 1].SetTrailingPadding(state.run.length);
			state.result.width += state.runWidth;
			state.result.containsBreak = true;
		}
		return state.result;
	}

	//--- Classes ---
	public sealed class WrapResult {
		//--- Fields ---
		public double width;
		/// <summary>
		/// Set when a word break was met or trailing whitespace was consumed.
		/// </summary>
		public bool containsBreak;
		public System.Collections.Generic.List<SpacedTextItem> runs = new System.Collections.Generic.List<SpacedTextItem>();
	}
	private sealed class WrapState {
		//--- Fields ---
		public WordWrapper owner;
		public char previousChar;
		public WordWrapper.WrapResult result;
		public double runWidth;
		public WordWrapper.TextRun2 run;
		public double[] charWidths;

		//--- Methods ---
		internal void Backtrack() {
			// Gives back the last consumed character, taking its width off both the line and the
			// run before the shortened run is added. A 5-character run 40 wide whose last
			// character is 8 wide ends with 4 characters and a width of 32.
			owner.position--;
			double width = owner.MeasureChar(previousChar);
			result.width -= width;
			runWidth -= width;
			run.Shrink();
			result.runs.Add(new SpacedTextItem(owner.text, charWidths, run.start, run.length, runWidth));
		}
	}
	/// <summary>
	/// A mutable struct: Extend and Shrink change it in place when called on the field
	/// WrapState.run, but they would change only a local copy.
	/// </summary>
	private struct TextRun2 {
		//--- Fields ---
		public int start;
		public int length;

		//--- Constructors ---
		public TextRun2(int start) {
			this.start = start;
			this.length = 0;
		}
		public TextRun2(int start, int length) {
			this.start = start;
			this.length = length;
		}

		//--- Methods ---
		public void Extend() {
			length++;
		}
		public void Shrink() {
			length--;
		}
	}
}
