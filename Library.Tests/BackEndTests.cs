using Xunit;

public class BackEndTests
{
	// Digits are collected lowest first and reversed at the end, so the highest digit leads.
	[Fact]
	public void IdeographDigitalWritesTheHighestDigitFirst()
	{
		char[] digits = "0123456789".ToCharArray();
		NumberingFormatter formatter = new NumberingFormatter();
		Xunit.Assert.Equal("105", formatter.FormatIdeographDigital(digits, 105));
		Xunit.Assert.Equal("0", formatter.FormatIdeographDigital(digits, 0));
	}
}
