/*
 * Splits a string into lines that fit a given width, one BreakLine call per line, with a position
 * that carries over between calls. Each call measures characters through IFontMetrics and groups
 * them into SpacedTextItem runs at word and character-class boundaries. It backs off when the
 * width is exceeded, then folds trailing whitespace into the last run's padding. Caps style
 * upper-cases the text up front, while small caps is applied during measuring.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.WordGlue4.Rendering;

internal sealed class TextLineBreaker {
    private string text;
    private int position;
    private int lineStart;
    private readonly IFontMetrics metrics;
    private readonly FontSettings settings;
    private bool smallCaps;

    /// <summary>
    /// Public tuning fields: GetCharWidth adds extraSpacing to each character and multiplies
    /// measured widths by scale, and maxWidth controls the single-character overflow case.
    /// </summary>
    public double extraSpacing;
    public double scale = 1.0;
    public double maxWidth = double.MaxValue;

    private TextLineBreaker() { }

    public TextLineBreaker(string text, FontStyle style, IFontMetrics metrics, FontSettings settings) {
        this.text = text;
        this.metrics = metrics;
        this.settings = settings;
        // SmallCaps wins when both flags are set, because Caps is checked only otherwise.
        if ((style & FontStyle.SmallCaps) == FontStyle.SmallCaps) { this.smallCaps = true; }
        else if ((style & FontStyle.Caps) == FontStyle.Caps) { this.text = this.text.ToUpperInvariant(); }
    }

    public bool IsAtEnd() {
        return (this.position == (this.text == null ? 0 : this.text.Length));
    }
    public string GetConsumed() {
        return this.text.Substring(0, this.position);
    }
    public string GetRemaining() {
        return this.text.Substring(this.position);
    }
    public void SkipSpaces() {
        for (; this.position < this.text.Length && this.text[this.position] == ' '; ++this.position) { }
    }
    private double[] GetCharWidths(string value) {
        if (value == null) { return null; }
        double[] widths = new double[value.Length];
        for (int i = 0; i < value.Length; ++i) { widths[i] = this.GetCharWidth(value[i]); }
        return widths;
    }
    private double GetCharWidth(char c) {
        double width;
        // Small-caps lowercase letters are measured as upper case at 80%. The result is scaled,
        // spaced and clamped at 0, so a 10-unit glyph with extraSpacing -12 counts as 0.
        if (this.smallCaps && char.IsLower(c)) { width = this.metrics.MeasureChar(char.ToUpper(c)) * 0.8; }
        else { width = this.metrics.MeasureChar(c); }
        return Math.Max(0, (width * this.scale) + this.extraSpacing);
    }
    public LineResult BreakLine(double available, bool forceBreak) {
        this.lineStart = this.position;
        LineResult line = new LineResult();
        RunSpan run = new RunSpan(this.position);
        double runWidth = 0;
        // The first character is judged as if it followed 'x'.
        char previousChar = 'x';
        int breakPosition = this.position;
        double breakWidth = 0;
        double spaceWidth = this.GetCharWidth(' ');
        // Widths are computed for the whole text on every call and shared with the runs.
        double[] widths = this.GetCharWidths(this.text);
        while (line.Width <= available && !this.IsAtEnd()) {
            char current = this.text[this.position];
            double width = widths[this.position];
            if (TextBoundaryRules.IsWordBreak(previousChar, current)) {
                line.HasContent = true;
                // After a space, or when the run is empty, the character joins the current run.
                // Otherwise the run is closed here, and this position and the width before it
                // become the last break point.
                if (previousChar == ' ' || run.Length == 0) {
                    run.Extend();
                    runWidth += width;
                }
                else if (run.Length > 0) {
                    breakPosition = this.position;
                    breakWidth = line.Width;
                    SpacedTextItem textRun = new SpacedTextItem(this.text, widths, run.Start, run.Length, runWidth);
                    line.Runs.Add(textRun);
                    bool isSpace = current == ' ';
                    // A breaking space is kept out of the next run and counted as one padding slot
                    // on the closed run, while its width still adds to the line.
                    run = isSpace ? new RunSpan(this.position + 1, 0) : new RunSpan(this.position, 1);
                    runWidth = isSpace ? 0 : width;
                    textRun.SetTrailingPadding(isSpace ? 1 : 0);
                }
            }
            else if (run.Length > 0 && TextBoundaryRules.IsCharClassBoundary(previousChar, current)) {
                line.Runs.Add(new SpacedTextItem(this.text, widths, run.Start, run.Length, runWidth));
                run = new RunSpan(this.position);
                run.Extend();
                // A change of character class inside a word adds half a space width to the line.
                line.Width += 0.5 * spaceWidth;
                runWidth = width;
            }
            else {
                run.Extend();
                runWidth += width;
            }
            previousChar = current;
            line.Width += width;
            ++this.position;
        }
        // A lone first character wider than both maxWidth and the available width is clamped to
        // the available width, so it stays on the line instead of being backed out below.
        if (run.Start == this.lineStart && run.Length == 1 && line.Width > this.maxWidth && line.Width > available) { line.Width = available; }
        if (line.Width > available) {
            // The closure captures position, line, run and runWidth, so calling it undoes the last
            // character on those same variables before it adds the shortened run.
            SeqHelpers.Callback rollback = () => {
                --this.position;
                double lastWidth = this.GetCharWidth(previousChar);
                line.Width -= lastWidth;
                runWidth -= lastWidth;
                run.Shrink();
                line.Runs.Add(new SpacedTextItem(this.text, widths, run.Start, run.Length, runWidth));
            };
            // When too wide, the line steps back one character after an East Asian character or under
            // forceBreak, goes back to the last break point if there is one, and otherwise returns
            // empty with the position restored.
            if (CharacterClasses.GetCharClass(previousChar) == CharacterClass.EastAsia) { rollback(); }
            else if (line.HasContent) {
                this.position = breakPosition;
                line.Width = breakWidth;
            }
            else if (forceBreak) { rollback(); }
            else {
                line = new LineResult();
                this.position = this.lineStart;
            }
        }
        else if (run.Length > 0) { line.Runs.Add(new SpacedTextItem(this.text, widths, run.Start, run.Length, runWidth)); }
        // Whitespace after the break is consumed into this line and its width is added. It then
        // becomes padding on the last run, or on an empty run created for that purpose.
        run = new RunSpan(this.position);
        runWidth = 0;
        while (!this.IsAtEnd()) {
            if (!TextHelpers.IsWhitespaceChar(this.text[this.position])) { break; }
            run.Extend();
            runWidth += widths[this.position];
            ++this.position;
        }
        if (run.Length > 0) {
            if (line.Runs.Count == 0) { line.Runs.Add(new SpacedTextItem(this.text, widths, run.Start, 0, 0)); }
            line.Runs[line.Runs.Count - 1].SetTrailingPadding(run.Length);
            line.Width += runWidth;
            line.HasContent = true;
        }
        return line;
    }
    public sealed class LineResult {
        public double Width;
        public bool HasContent;
        public List<SpacedTextItem> Runs = new List<SpacedTextItem>();
    } // class LineResult
    private struct RunSpan {
        public int Start;
        public int Length;
        public RunSpan(int start) {
            this.Start = start;
            this.Length = 0;
        }
        public RunSpan(int start, int length) {
            this.Start = start;
            this.Length = length;
        }
        public void Extend() {
            ++this.Length;
        }
        public void Shrink() {
            --this.Length;
        }
    } // struct RunSpan
} // class TextLineBreaker
