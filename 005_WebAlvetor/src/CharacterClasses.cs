using System.Text;

/// <summary>
/// A utility class for testing character types
/// </summary>
internal static class CharacterClasses {
	/// <summary>
	/// Returns the class of a character by its Unicode range. Characters in no known range
	/// are treated as Ascii.
	/// </summary>
	public static CharacterClass GetCharClass (int character) {
		// Ranges are tested in order; anything unlisted, including negatives and surrogates, falls
		// back to Ascii.
		if (character >= 0 && character <= 0x007F) {
			return CharacterClass.Ascii;
		}
		if (character >= 0x0080 && character <= 0x00FF) {
			return CharacterClass.HighAnsi;
		}
		// Hebrew
		if (character >= 0x0590 && character <= 0x05FF) {
			return CharacterClass.ComplexScript;
		}
		// Thai
		if (character >= 0x0E00 && character <= 0x0E7F) {
			return CharacterClass.ComplexScript;
		}
		// Devanagari
		if (character >= 0x0900 && character <= 0x097F) {
			return CharacterClass.ComplexScript;
		}
		if (character >= 0x3000 && character <= 0x303F) {
			return CharacterClass.EastAsia;
		}
		if (character >= 0x3400 && character <= 0x4DBF) {
			return CharacterClass.EastAsia;
		}
		if (character >= 0x4E00 && character <= 0x9FFF) {
			return CharacterClass.EastAsia;
		}
		if (character >= 0xF900 && character <= 0xFAFF) {
			return CharacterClass.EastAsia;
		}
		return CharacterClass.Ascii;
	}

	/// <summary>
	/// A test for fullwidth latin characters and wide symbols
	/// </summary>
	public static bool IsWideSymbol (int character) {
		// The fullwidth forms block plus a few Latin-1 signs count as wide.
		return character >= 0xFF01 && character <= 0xFF60 || character >= 0xFFE0 && character <= 0xFFE6 || character == 0xAF || character == 0xA6;
	}
}
