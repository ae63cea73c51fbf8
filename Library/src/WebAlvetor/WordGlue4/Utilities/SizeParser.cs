namespace WebAlvetor.WordGlue4.Utilities
{
	internal static class SizeParser
	{
		/// <summary>
		/// Moves past the text only when it stands at the position; otherwise the position is left
		/// unchanged.
		/// </summary>
		public static bool MatchString(string source, string text, ref int position)
		{
			if (source.Length - position < text.Length || string.CompareOrdinal(source, position, text, 0, text.Length) != 0)
			{
				return false;
			}
			position += text.Length;
			return true;
		}
	}
}
