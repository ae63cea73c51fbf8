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
        Xunit.Assert.Equal(CharacterClass.Ascii, CharacterClasses.GetCharClass('A'));
        Xunit.Assert.Equal(CharacterClass.HighAnsi, CharacterClasses.GetCharClass(0xE9));
        Xunit.Assert.Equal(CharacterClass.ComplexScript, CharacterClasses.GetCharClass(0x05D0));
        Xunit.Assert.Equal(CharacterClass.EastAsia, CharacterClasses.GetCharClass(0x4E2D));
        // A range that is not listed (Cyrillic) is drawn with the Ascii font.
        Xunit.Assert.Equal(CharacterClass.Ascii, CharacterClasses.GetCharClass(0x0416));
    }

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
}
