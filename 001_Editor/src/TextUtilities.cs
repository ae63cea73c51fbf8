using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Editor
{
	static class TextUtilities
	{
		/// <summary>
		/// Line and character are 1-based; a column past the line end clamps to the line break's
		/// offset.
		/// </summary>
		public static int GetLineOffset(string txt, int line, int character)
		{
			return LineInfo(txt, ref line, ref character);
		}

		public static Point GetCurrentLineAndChar(string txt, int offset)
		{
			// Only text before the offset is scanned, so the result is where the caret sits.
			txt = txt.Substring(0, offset);
			// Unreachable targets make LineInfo scan to the end and report its final line and
			// column.
			int line = int.MaxValue;
			int character = int.MaxValue;

			_ = LineInfo(txt, ref line, ref character);
			return new Point(character, line);
		}

		public static int CountLines(string txt)
		{
			int line = int.MaxValue;
			int character = int.MaxValue;

			_ = LineInfo(txt, ref line, ref character);
			return line;
		}

		/// <summary>
		/// Returns the offset of the target, or Length - 1 if not reached; then line and character
		/// hold the last position.
		/// </summary>
		private static int LineInfo(string txt, ref int line, ref int character)
		{
			int l = 1; // this is the current line
			int c = 1; // this is the current character

			for (int p = 0; p < txt.Length; p++)
			{
				// check to see if we've landed on the target
				if (l == line)
				{
					// we've found the right line
					// if the character matches, or if we've run out of space - this will happen if the line is too short
					// (i.e. the line ends in fewer characters than the character count)
					if (c == character || txt[p] == '\r' || txt[p] == '\n')
					{
						// get the final offset and return
						character = c;
						return p;
					}
				}
				// A CRLF pair counts as one line break, so "a\r\nb" has two lines, not three.
				if (txt[p] == '\r' && p < txt.Length - 1 && txt[p + 1] == '\n')
					p++;
				if (txt[p] == '\r' || txt[p] == '\n')
				{
					l++;
					c = 1;
				}
				else c++;
			}

			line = l;
			character = c;
			return txt.Length - 1;
		}

		public static int LineLength(string txt, int pos)
		{
			for (int p = pos; p < txt.Length; p++)
			{
				if (txt[p] == '\r' || txt[p] == '\n')
					return p - pos;
			}
			// Without a line break the line runs to the end of the text.
			return txt.Length - pos;
		}

		public static string FormatXml(string xml)
		{
			// some implementations insert a byte order mark in the xml, which makes the parser explode
			// so here we explicitly check for those BOMs and remove them prior to parsing

			if (xml.Length > 0)
			{
				// U+FFFE is also removed, covering a mark decoded with the wrong byte order.
				if (xml[0] == 0xFEFF || xml[0] == 0xFFFE)
					xml = xml.Substring(1);
			}

			// Initial xml declaration
			// This must appear first and not exist in any form if omitted
			// <?xml version="1.0" encoding="UTF-8" standalone="yes"?>

			if (xml.StartsWith("<?xml", StringComparison.InvariantCultureIgnoreCase))
			{
				int end = xml.IndexOf("?>");
				if (end > 0)
				{
					// The declaration is dropped because XElement.Parse does not accept it; the
					// writer emits its own.
					xml = xml.Substring(end + 2);
				}
			}

			XElement root = XElement.Parse(xml);

			XmlWriterSettings xws = new XmlWriterSettings();
			xws.OmitXmlDeclaration = false;
			xws.Indent = true;
			xws.IndentChars = "\t";
			xws.NewLineOnAttributes = false;
			// No byte order mark, which would be decoded into the string as U+FEFF.
			xws.Encoding = new UTF8Encoding(false);
			MemoryStream val = new MemoryStream();
			using (XmlWriter xw = XmlWriter.Create(val, xws))
			{
				root.Save(xw);
			}

			val.Seek(0, SeekOrigin.Begin);
			// GetBuffer may be larger than the data, so only Length bytes are decoded.
			return Encoding.UTF8.GetString(val.GetBuffer(), 0, (int)val.Length);
		}

		public static int SkipWhitespace(string txt, int p)
		{
			for (int j = p; j < txt.Length; j++)
			{
				if (!char.IsWhiteSpace(txt[j]))
					return j;
			}
			// -1 means only whitespace remains from p.
			return -1;

		}
	}
}
