/// <summary>
/// The font slot a character is drawn with (CharacterClasses.GetCharClass sorts characters by
/// Unicode range into these).
/// </summary>
internal enum CharacterClass
{
    Ascii,
    HighAnsi,
    ComplexScript,
    EastAsia
}
