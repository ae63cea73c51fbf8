/*
 * Implements a single-byte Encoding from one table of 256 chars indexed by byte value. Decoding
 * looks each byte up in the table. Encoding writes a char unchanged when it falls in the table's
 * leading run of identity entries, and otherwise looks it up in a reverse dictionary built from
 * the rest of the table. Every char becomes exactly one byte and every byte one char, so each
 * count method returns its input count.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.WordGlue4;
using WebAlvetor.WordGlue4.Layout;

sealed class Windows1252Encoding : Encoding
{
	static Windows1252Encoding()
	{
		Windows1252Encoding.CodePageChars = new char[]
		{
			'\0',
			'\u0001',
			'\u0002',
			'\u0003',
			'\u0004',
			'\u0005',
			'\u0006',
			'\a',
			'\b',
			'\t',
			'\n',
			'\v',
			'\f',
			'\r',
			'\u000E',
			'\u000F',
			'\u0010',
			'\u0011',
			'\u0012',
			'\u0013',
			'\u0014',
			'\u0015',
			'\u0016',
			'\u0017',
			'\u0018',
			'\u0019',
			'\u001A',
			'\u001B',
			'\u001C',
			'\u001D',
			'\u001E',
			'\u001F',
			' ',
			'!',
			'"',
			'#',
			'$',
			'%',
			'&',
			'\'',
			'(',
			')',
			'*',
			'+',
			',',
			'-',
			'.',
			'/',
			'0',
			'1',
			'2',
			'3',
			'4',
			'5',
			'6',
			'7',
			'8',
			'9',
			':',
			';',
			'<',
			'=',
			'>',
			'?',
			'@',
			'A',
			'B',
			'C',
			'D',
			'E',
			'F',
			'G',
			'H',
			'I',
			'J',
			'K',
			'L',
			'M',
			'N',
			'O',
			'P',
			'Q',
			'R',
			'S',
			'T',
			'U',
			'V',
			'W',
			'X',
			'Y',
			'Z',
			'[',
			'\\',
			']',
			'^',
			'_',
			'`',
			'a',
			'b',
			'c',
			'd',
			'e',
			'f',
			'g',
			'h',
			'i',
			'j',
			'k',
			'l',
			'm',
			'n',
			'o',
			'p',
			'q',
			'r',
			's',
			't',
			'u',
			'v',
			'w',
			'x',
			'y',
			'z',
			'{',
			'|',
			'}',
			'~',
			'\u007F',
			'€',
			'\u0081',
			'‚',
			'ƒ',
			'„',
			'…',
			'†',
			'‡',
			'ˆ',
			'‰',
			'Š',
			'‹',
			'Œ',
			'\u008D',
			'Ž',
			'\u008F',
			'\u0090',
			'‘',
			'’',
			'“',
			'”',
			'•',
			'–',
			'—',
			'˜',
			'™',
			'š',
			'›',
			'œ',
			'\u009D',
			'ž',
			'Ÿ',
			'\u00A0',
			'¡',
			'¢',
			'£',
			'¤',
			'¥',
			'¦',
			'§',
			'¨',
			'©',
			'ª',
			'«',
			'¬',
			'\u00AD',
			'®',
			'¯',
			'°',
			'±',
			'²',
			'³',
			'´',
			'µ',
			'¶',
			'·',
			'¸',
			'¹',
			'º',
			'»',
			'¼',
			'½',
			'¾',
			'¿',
			'À',
			'Á',
			'Â',
			'Ã',
			'Ä',
			'Å',
			'Æ',
			'Ç',
			'È',
			'É',
			'Ê',
			'Ë',
			'Ì',
			'Í',
			'Î',
			'Ï',
			'Ð',
			'Ñ',
			'Ò',
			'Ó',
			'Ô',
			'Õ',
			'Ö',
			'×',
			'Ø',
			'Ù',
			'Ú',
			'Û',
			'Ü',
			'Ý',
			'Þ',
			'ß',
			'à',
			'á',
			'â',
			'ã',
			'ä',
			'å',
			'æ',
			'ç',
			'è',
			'é',
			'ê',
			'ë',
			'ì',
			'í',
			'î',
			'ï',
			'ð',
			'ñ',
			'ò',
			'ó',
			'ô',
			'õ',
			'ö',
			'÷',
			'ø',
			'ù',
			'ú',
			'û',
			'ü',
			'ý',
			'þ',
			'ÿ'
		};
		Windows1252Encoding.CharToByte = new Dictionary<char, byte>();
		bool flag = true;
		// The leading run where entry i equals i sets LastIdentityChar. From the first mismatch
		// on, every later entry goes into CharToByte, even entries that equal their index.
		for (int i = 0; i < 256; i++)
		{
			if (flag && (int)Windows1252Encoding.CodePageChars[i] != i)
			{
				flag = false;
			}
			if (flag)
			{
				Windows1252Encoding.LastIdentityChar = (char)i;
			}
			else
			{
				// A char that appears at several later indexes keeps the highest one, because the
				// indexer overwrites.
				Windows1252Encoding.CharToByte[Windows1252Encoding.CodePageChars[i]] = (byte)i;
			}
		}
	}

	public override int GetByteCount(char[] chars, int index, int count)
	{
		return count;
	}

	public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
	{
		EncoderFallbackBuffer encoderFallbackBuffer = null;
		for (int i = 0; i < charCount; i++)
		{
			char c = chars[charIndex + i];
			// Chars up to LastIdentityChar bypass the dictionary. If entries 0 to k equal their
			// index, a char with code k or less is written as its own byte.
			if (c <= Windows1252Encoding.LastIdentityChar)
			{
				bytes[byteIndex + i] = (byte)c;
			}
			else
			{
				byte b;
				if (Windows1252Encoding.CharToByte.TryGetValue(c, out b))
				{
					bytes[byteIndex + i] = b;
				}
				else
				{
					if (encoderFallbackBuffer == null)
					{
						// The fallback buffer is created lazily, at most once per call, and only
						// when an unmapped char appears.
						encoderFallbackBuffer = this.EncoderFallback.CreateFallbackBuffer();
					}
					// The index passed here is relative to charIndex. Only the first replacement
					// char is taken, so the output stays one byte per input char.
					if (encoderFallbackBuffer.Fallback(c, i))
					{
						c = encoderFallbackBuffer.GetNextChar();
						if (c <= Windows1252Encoding.LastIdentityChar)
						{
							bytes[byteIndex + i] = (byte)c;
						}
						else if (Windows1252Encoding.CharToByte.TryGetValue(c, out b))
						{
							bytes[byteIndex + i] = b;
						}
						else
						{
							// Byte 63 is written when the replacement char is itself unmapped, and
							// also below when the fallback declines.
							bytes[byteIndex + i] = 63;
						}
					}
					else
					{
						bytes[byteIndex + i] = 63;
					}
				}
			}
		}
		// The return value counts input chars, and bytes must have room for charCount entries from
		// byteIndex.
		return charCount;
	}

	public override int GetCharCount(byte[] bytes, int index, int count)
	{
		return count;
	}

	public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
	{
		for (int i = 0; i < byteCount; i++)
		{
			byte b = bytes[byteIndex + i];
			// Any byte value is a valid index into the 256-entry table, so decoding never fails or
			// falls back.
			chars[charIndex + i] = Windows1252Encoding.CodePageChars[(int)b];
		}
		return byteCount;
	}

	public override int GetMaxByteCount(int charCount)
	{
		return charCount;
	}

	public override int GetMaxCharCount(int byteCount)
	{
		return byteCount;
	}

	private static char[] CodePageChars;

	private static char LastIdentityChar;

	private static Dictionary<char, byte> CharToByte;
}
