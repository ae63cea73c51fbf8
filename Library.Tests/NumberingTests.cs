using Xunit;

/// <summary>
/// The numbering formatter's rules that run without the hidden strings: the labels list numbering
/// gives each format, and the text forms of the field number switches.
/// </summary>
public class NumberingTests
{
	[Fact]
	public void LetterLabelsRepeatTheLetterAfterZ()
	{
		NumberingFormatter f = new NumberingFormatter();
		Xunit.Assert.Equal("Z", f.FormatNumber(NumberFormat.UpperLetter, 26));
		Xunit.Assert.Equal("AA", f.FormatNumber(NumberFormat.UpperLetter, 27));
		Xunit.Assert.Equal("bbb", f.FormatNumber(NumberFormat.LowerLetter, 54));
	}

	[Fact]
	public void RomanAndOrdinalLabels()
	{
		NumberingFormatter f = new NumberingFormatter();
		Xunit.Assert.Equal("MCMXCIV", f.FormatNumber(NumberFormat.UpperRoman, 1994));
		Xunit.Assert.Equal("iv", f.FormatNumber(NumberFormat.LowerRoman, 4));
		Xunit.Assert.Equal("112th", f.FormatNumber(NumberFormat.Ordinal, 112));
		Xunit.Assert.Equal("22nd", f.FormatNumber(NumberFormat.Ordinal, 22));
		Xunit.Assert.Equal("twenty-first", f.FormatNumber(NumberFormat.OrdinalText, 21));
		Xunit.Assert.Equal("07", f.FormatNumber(NumberFormat.DecimalZero, 7));
		Xunit.Assert.Equal("12", f.FormatNumber(NumberFormat.DecimalZero, 12));
	}

	// Digits are collected lowest first and reversed at the end, so the highest digit leads.
	[Fact]
	public void IdeographDigitalWritesTheHighestDigitFirst()
	{
		char[] digits = "0123456789".ToCharArray();
		NumberingFormatter formatter = new NumberingFormatter();
		Xunit.Assert.Equal("105", formatter.FormatIdeographDigital(digits, 105));
		Xunit.Assert.Equal("0", formatter.FormatIdeographDigital(digits, 0));
	}

	// The cardinal-text switch writes the hundreds and thousands apart from their multiplier.
	[Fact]
	public void CardinalTextSeparatesHundredsAndThousands()
	{
		NumberingFormatter formatter = new NumberingFormatter();
		Xunit.Assert.Equal("three hundred", formatter.FormatNumber(NumberFormat.CardinalText, 300));
		Xunit.Assert.Equal("one thousand two hundred thirty-four", formatter.FormatNumber(NumberFormat.CardinalText, 1234));
	}

	// The dollar-text switch writes the tenths digit alone, not the whole value times ten.
	[Fact]
	public void DollarTextWritesTheTenthsDigit()
	{
		Xunit.Assert.Equal("twelve and 3/10 and 4/100 dollars", new NumberingFormatter().FormatCardinalWithFraction(12.34));
	}
}
