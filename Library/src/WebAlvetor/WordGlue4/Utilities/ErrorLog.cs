namespace WebAlvetor.WordGlue4.Utilities
{
	internal static class ErrorLog
	{
		/// <summary>
		/// Writes the message to Logs.Warning; without a warning log it is dropped.
		/// </summary>
		internal static void Warning(string message)
		{
			if (Logs.Warning != null)
				Logs.Warning.AppendLine(message);
		}
	}
}
