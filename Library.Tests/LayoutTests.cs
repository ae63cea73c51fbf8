using Xunit;

/// <summary>
/// Layout rules that run without the hidden strings: the font slot a character is laid out with,
/// and the labels list numbering gives each format.
/// </summary>
public class LayoutTests
{
    [Fact]
    public void CharactersFallIntoTheirFontSlotByRange()
    {
        Assert.Equal(CharacterClass.Ascii, CharacterClasses.GetCharClass('A'));
        Assert.Equal(CharacterClass.HighAnsi, CharacterClasses.GetCharClass(0xE9));
        Assert.Equal(CharacterClass.ComplexScript, CharacterClasses.GetCharClass(0x05D0));
        Assert.Equal(CharacterClass.EastAsia, CharacterClasses.GetCharClass(0x4E2D));
        // A range that is not listed (Cyrillic) is drawn with the Ascii font.
        Assert.Equal(CharacterClass.Ascii, CharacterClasses.GetCharClass(0x0416));
    }

    [Fact]
    public void LetterLabelsRepeatTheLetterAfterZ()
    {
        NumberingFormatter f = new NumberingFormatter();
        Assert.Equal("Z", f.FormatNumber(NumberFormat.UpperLetter, 26));
        Assert.Equal("AA", f.FormatNumber(NumberFormat.UpperLetter, 27));
        Assert.Equal("bbb", f.FormatNumber(NumberFormat.LowerLetter, 54));
    }

    [Fact]
    public void RomanAndOrdinalLabels()
    {
        NumberingFormatter f = new NumberingFormatter();
        Assert.Equal("MCMXCIV", f.FormatNumber(NumberFormat.UpperRoman, 1994));
        Assert.Equal("iv", f.FormatNumber(NumberFormat.LowerRoman, 4));
        Assert.Equal("112th", f.FormatNumber(NumberFormat.Ordinal, 112));
        Assert.Equal("22nd", f.FormatNumber(NumberFormat.Ordinal, 22));
        Assert.Equal("twenty-first", f.FormatNumber(NumberFormat.OrdinalText, 21));
        Assert.Equal("07", f.FormatNumber(NumberFormat.DecimalZero, 7));
        Assert.Equal("12", f.FormatNumber(NumberFormat.DecimalZero, 12));
    }
}
