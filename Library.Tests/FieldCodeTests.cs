using System.Globalization;
using System.Threading;
using Xunit;

/// <summary>
/// Field-code rules that run without the hidden strings: the numeric picture, the cell reference
/// of a formula, and quoted text.
/// </summary>
public class FieldCodeTests
{
	private static EvalContext Context(FieldState switches)
	{
		return new EvalContext(null, null, null, switches);
	}

	// A numeric picture: '+' shows the sign of a positive value and a space for zero, '%' keeps the
	// shown number.
	[Fact]
	public void NumericPictureSignAndPercent()
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		try
		{
			FieldState signed = new FieldState();
			signed.styleRules.Add("+0.0");
			Xunit.Assert.Equal("+2.5", FieldFormatter.FormatPercent(Context(signed), 2.5));
			Xunit.Assert.Equal("-2.5", FieldFormatter.FormatPercent(Context(signed), -2.5));
			Xunit.Assert.Equal(" 0.0", FieldFormatter.FormatPercent(Context(signed), 0));
			FieldState percent = new FieldState();
			percent.styleRules.Add("0%");
			Xunit.Assert.Equal("25%", FieldFormatter.FormatPercent(Context(percent), 25));
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}

	// A cell reference is its column letters then its row number; without letters nothing is read.
	[Fact]
	public void CellReferenceReadsColumnThenRow()
	{
		Prober cell = Prober.TryParse(new SourceCursor("AB12"));
		Xunit.Assert.Equal("AB", cell.GetChildren()[0].GetText());
		Xunit.Assert.Equal("12", cell.GetChildren()[1].GetText());
		SourceCursor digits = new SourceCursor("12");
		Xunit.Assert.Null(Prober.TryParse(digits));
		Xunit.Assert.Equal(0, digits.Position());
	}

	// A quoted text keeps an escaped quote of its own kind and goes on to the next one.
	[Fact]
	public void QuotedTextKeepsAnEscapedQuote()
	{
		Xunit.Assert.Equal("it's", StringToken.TryReadFrom(new SourceCursor("'it\\'s' x")).GetText());
	}
}
