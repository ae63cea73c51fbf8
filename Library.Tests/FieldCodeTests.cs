using Xunit;

/// <summary>
/// Field-code rules that run without the hidden strings: the text forms of the number switches.
/// </summary>
public class FieldCodeTests
{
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
