using Xunit;

public class BackEndTests
{
	// Digits are collected lowest first and reversed at the end, so the highest digit leads.
	[Fact]
	public void IdeographDigitalWritesTheHighestDigitFirst()
	{
		char[] digits = "0123456789".ToCharArray();
		NumberingFormatter formatter = new NumberingFormatter();
		Assert.Equal("105", formatter.FormatIdeographDigital(digits, 105));
		Assert.Equal("0", formatter.FormatIdeographDigital(digits, 0));
	}
}
