// Stand-in for b2xtranslator's Tools (outside code): the byte helpers the library's .doc readers call, and the per-thread warning log of a translation, which the stand-in translator never fills.
using System.IO;
using System.Text;
using System.Threading;

namespace BelnoNo.b2xtranslator.Tools
{
	public static class Utils
	{
		public static bool ByteToBool(byte value)
		{
			return value != 0;
		}

		/// <summary>
		/// Reads an Xst: a 2-byte character count, then that many UTF-16 characters.
		/// </summary>
		public static string ReadXst(Stream stream)
		{
			byte[] count = new byte[2];
			stream.Read(count, 0, 2);
			byte[] chars = new byte[(count[0] | (count[1] << 8)) * 2];
			stream.Read(chars, 0, chars.Length);
			return Encoding.Unicode.GetString(chars);
		}
	}

	public static class DebugX
	{
		/// <summary>
		/// The warnings logged on thread; null when none were.
		/// </summary>
		public static string GetWarnings(Thread thread)
		{
			return null;
		}

		public static void ClearWarnings(Thread thread)
		{
		}
	}
}
