/*
 * Returns program strings by integer id, decoding them on demand from an embedded resource and
 * caching the results. On first use Decrypt opens the resource, reads key material and derives a
 * stream key; after that each id maps to an entry position in the stream. An entry either
 * redirects to another id or holds a payload that goes through a keystream XOR, an optional second
 * XOR layer from the assembly's public key token, optional decompression, and conversion to chars.
 * Stream access runs under a lock on the cache, and the reader and keys are dropped once the cache
 * reaches a set size.
 */
#pragma warning disable
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
internal static class ResourceStrings
{
	/// <summary>
	/// Reads through TryGetValue happen without a lock; locking on this same object serializes all
	/// use of the shared reader.
	/// </summary>
	private static readonly ConcurrentDictionary<int, string> cache;
	private static byte[] sharedKey;
	private static ResourceReader reader;
	private static short keyLength;
	private static byte[] publicKeyToken;
	private static int pendingSeed;
	private static int streamKey;
	private static int state;
	[MethodImpl(MethodImplOptions.NoInlining)]
	static ResourceStrings()
	{
		int first = 1745128928;
		int second = -2042183222 - first;
		cache = new ConcurrentDictionary<int, string>();
		pendingSeed += ~-(-~~-(-~-~~(563816887 + first + second)));
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string GetString(int id)
	{
		string result;
		if (cache.TryGetValue(id, out result))
		{
			return result;
		}
		// store is true here, so non-transient results are added to the cache.
		return Decrypt(id, store: true);
	}
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static string Decrypt(int id, bool store)
	{
		int seed = -1796573817;
		int salt = seed ^ -908491682;
		string text = null;
		bool lookUp = false;
		while (true)
		{
			// lookUp is set only after a redirect entry, so the second pass checks the cache for
			// the redirected id before reading the stream again.
			if (lookUp && cache.TryGetValue(id, out text))
			{
				return text;
			}
			int key;
			byte[] entryKey;
			byte[] data;
			byte[] token;
			int header;
			int length;
			int marker;
			int current;
			int check;
			lock (cache)
			{
				// A nonzero key header is the length of one key shared by every entry; zero means
				// per-entry keys, with keyLength holding a fixed size or -1 for a size stored in
				// each entry.
				if (reader == null)
				{
					Assembly assembly = Assembly.GetExecutingAssembly();
					state |= -935268908 + seed ^ salt;
					StringBuilder resourceName = new StringBuilder();
					int part = 1763173671 - seed + salt;
					resourceName.Append((char)(byte)(part >> 16)).Append((char)(byte)part).Append((char)(byte)(part >> 24))
						.Append((char)(byte)(part >> 8));
					part = -1933581034 ^ seed ^ salt;
					resourceName.Append((char)(byte)(part >> 8)).Append((char)(byte)(part >> 24)).Append((char)(byte)part)
						.Append((char)(byte)(part >> 16));
					part = 232888559 + seed + salt;
					resourceName.Append((char)(byte)part);
					Stream stream = assembly.GetManifestResourceStream(resourceName.ToString());
					reader = new ResourceReader(stream);
					short keyHeader = (short)(reader.ReadInt16() ^ (short)~-(-~-~~-(-~~(-232876644 - seed - salt))));
					if (keyHeader == 0)
					{
						keyLength = (short)(reader.ReadInt16() ^ (short)~-(-~~-~-~-~(seed ^ -908466544 ^ salt)));
					}
					else
					{
						sharedKey = reader.ReadBytes(keyHeader);
					}
					AssemblyName assemblyName = GetAssemblyName(assembly);
					publicKeyToken = GetPublicKeyToken(assemblyName);
					// pendingSeed is consumed once and cleared; the derived key is kept in
					// streamKey so later calls skip this derivation.
					key = pendingSeed;
					pendingSeed = 0;
					key ^= 1798739965 + seed + salt;
					key ^= 1090054155 - seed - salt;
					key ^= (720128985 ^ seed) + salt;
					int mix = seed + -1537534117 - salt ^ key;
					int shift = -232888525 - seed ^ salt;
					Sequences.MixingSequence sequence = new Sequences.MixingSequence(seed + -934708144 - salt);
					sequence.Seed = mix;
					IIterator<int> values = ((ISequence<int>)sequence).GetEnumerator();
					try
					{
						while (values.HasValue())
						{
							int value = values.GetCurrent();
							mix ^= value - shift;
							shift -= 3 + mix >> 8;
						}
					}
					finally
					{
						// The iterator is reset even when folding the sequence throws.
						if (values != null)
						{
							values.Reset();
						}
					}
					int adjustment = mix * (934713435 - seed + salt) % (seed + -906966465 - salt);
					key ^= ~-(-~-~~-~-~(-1281868140 - seed ^ salt));
					key += adjustment;
					state = state & (seed ^ 640055326) + salt ^ -934701354 + seed - salt;
					streamKey = key;
				}
				else
				{
					key = streamKey;
				}
				// In this state every id returns a fixed three-character string without reading
				// the stream.
				if (state == (908512358 ^ seed) + salt)
				{
					return new string(new char[3]
					{
						(char)(-232888568 - seed ^ salt),
						'0',
						(char)(seed + 232888568 + salt)
					});
				}
				// The id combined with constants and the stream key is the absolute stream
				// position of the entry.
				int position = id ^ (seed ^ -706706842 ^ salt) ^ key;
				position ^= 1930692419 + seed + salt;
				reader.GetStream().Position = position;
				if (sharedKey != null)
				{
					entryKey = sharedKey;
				}
				else
				{
					short keySize = ((keyLength == -1) ? ((short)(reader.ReadInt16() ^ (-232890731 - seed ^ salt) ^ position)) : keyLength);
					if (keySize == 0)
					{
						entryKey = null;
					}
					else
					{
						entryKey = reader.ReadBytes(keySize);
						for (int i = 0; i != entryKey.Length; i++)
						{
							// Each per-entry key byte is XORed with one byte of streamKey, cycling
							// through shifts 0, 8, 16 and 24 for i mod 4.
							entryKey[i] ^= (byte)(streamKey >> ((3 & i) << 3));
						}
					}
				}
				header = reader.ReadInt32() ^ position ^ -~~-(-~-~~(seed + -991050210 - salt)) ^ key;
				// A redirect entry stores four bytes that form the target id, with byte 2 lowest,
				// then 0, 3 and 1 highest, before mixing with the key; the loop then resolves that
				// id.
				if (header == (934708142 - seed ^ salt))
				{
					byte[] target = reader.ReadBytes(4);
					id = (seed ^ 852341211) + salt ^ key;
					id = (target[2] | (target[3] << 16) | (target[0] << 8) | (target[1] << 24)) ^ -id;
					lookUp = true;
					continue;
				}
				marker = seed + -933100328 - salt;
				current = state;
				check = current - 12;
				// The masked header gives the payload length, and the other masks below give the
				// single-byte, compressed and transient flags.
				length = header & (1203143597 - seed + salt);
				data = reader.ReadBytes(length);
				token = publicKeyToken;
			}
			bool singleByte = (header & -397837230 + seed - salt) != 0;
			bool compressed = (header & (-1306630304 - seed ^ salt)) != 0;
			bool transient = (header & (-1238991968 ^ seed) + salt) != 0;
			byte first = entryKey[1];
			int count = data.Length;
			byte previous = (byte)(11 + count ^ (7 + first));
			uint generator = (entryKey[0] | ((uint)entryKey[2] << 8)) + ((uint)previous << 3);
			ushort bits = 0;
			// A linear congruential generator advances every second byte and its upper 16 bits
			// supply masks, low byte first then high byte. Each output also depends on the
			// previous encrypted byte, so decoding must run front to back.
			for (int i = 0; i < count; i++)
			{
				if ((i & 1) == 0)
				{
					generator = generator * (uint)(-934921059 + seed ^ salt) + (uint)(937239153 - seed + salt);
					bits = (ushort)(generator >> 16);
				}
				byte mask = (byte)bits;
				bits >>= 8;
				byte encrypted = data[i];
				data[i] = (byte)(encrypted ^ first ^ (3 + previous) ^ mask);
				previous = encrypted;
			}
			if ((token != null) != (current != marker))
			{
				// This layer XORs byte i with token byte i mod 8 rotated left by 3 bits.
				for (int i = 0; i < length; i++)
				{
					byte tokenByte = token[7 & i];
					tokenByte = (byte)((tokenByte << 3) | (tokenByte >> 5));
					data[i] = (byte)(data[i] ^ tokenByte);
				}
			}
			int textLength;
			byte[] plain;
			if (!compressed)
			{
				textLength = length;
				plain = data;
			}
			else
			{
				// A compressed payload starts with its decoded length, byte 1 highest, then 0, 3
				// and 2 lowest; packed data begins at offset 4.
				textLength = data[2] | (data[0] << 16) | (data[3] << 8) | (data[1] << 24);
				plain = new byte[textLength];
				Decompress(data, 4, plain);
			}
			// Single-byte text maps each byte to a char from 0 to 255; otherwise each pair of
			// bytes forms one little-endian UTF-16 unit.
			if (singleByte && check == marker - 12)
			{
				char[] chars = new char[textLength];
				for (int i = 0; i < textLength; i++)
				{
					chars[i] = (char)plain[i];
				}
				text = new string(chars);
			}
			else
			{
				char[] chars = new char[textLength / 2];
				int index = 0;
				for (int i = 0; i < textLength; i += 2)
				{
					chars[index++] = (char)(plain[i] | (plain[i + 1] << 8));
				}
				text = new string(chars);
			}
			check += seed + -934708015 - salt + (check & 3) << 5;
			// If check no longer matches the value derived from marker, the text is replaced by a
			// number formatted with a one-character format string.
			if (check != marker - 12 + ((-232888531 - seed ^ salt) + (marker - 12 & 3) << 5))
			{
				int fallback = id + length ^ (seed ^ 909126936) + salt ^ check & (-232887717 - seed ^ salt);
				StringBuilder format = new StringBuilder();
				int formatChar = -934708054 + seed - salt;
				format.Append((char)(byte)formatChar);
				text = fallback.ToString(format.ToString());
			}
			// Transient strings are returned without interning or caching, so they are decoded
			// again on each request.
			if (!transient & store)
			{
				text = string.Intern(text);
				cache[id] = text;
				// At this cache size the stream is closed and the key material released; a later
				// uncached id makes the reader null again and reruns initialization.
				if (cache.Count == (seed ^ -908486908 ^ salt))
				{
					lock (cache)
					{
						if (reader != null)
						{
							reader.Close();
							reader = null;
							sharedKey = null;
							publicKeyToken = null;
						}
					}
				}
			}
			return text;
		}
	}
	/// <summary>
	/// If GetName throws, the name is rebuilt from FullName.
	/// </summary>
	private static AssemblyName GetAssemblyName(Assembly assembly)
	{
		try
		{
			return assembly.GetName();
		}
		catch
		{
			return new AssemblyName(assembly.FullName);
		}
	}
	private static byte[] GetPublicKeyToken(AssemblyName assemblyName)
	{
		// An empty token becomes null, so an assembly without a token takes the same path as one
		// returning null.
		byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
		if (publicKeyToken != null && publicKeyToken.Length == 0)
		{
			publicKeyToken = null;
		}
		return publicKeyToken;
	}
	/// <summary>
	/// A flag byte governs the next eight items, lowest bit first. A set bit means a two-byte
	/// back-reference: count is the first byte's top six bits plus 3 (3 to 66), and distance is the
	/// last ten bits. For example, first byte 0x08 gives count 5, and with written 10 and distance
	/// 4 it copies output 6 onward into 10 to 14. Copying is byte by byte, so overlapping runs
	/// repeat. A distance past the start stops decoding.
	/// </summary>
	private static void Decompress(byte[] source, int offset, byte[] output)
	{
		int written = 0;
		int flags = 0;
		int bit = 128;
		int total = output.Length;
		while (written < total)
		{
			if ((bit <<= 1) == 256)
			{
				bit = 1;
				flags = source[offset++];
			}
			if ((flags & bit) != 0)
			{
				int count = (source[offset] >> 2) + 3;
				int distance = ((source[offset] << 8) | source[offset + 1]) & 0x3FF;
				offset += 2;
				int start = written - distance;
				if (start < 0)
				{
					return;
				}
				while (--count >= 0 && written < total)
				{
					output[written++] = output[start++];
				}
			}
			else
			{
				output[written++] = source[offset++];
			}
		}
	}
	private sealed class ResourceReader
	{
		private Stream stream;

		private byte[] buffer;

		public ResourceReader(Stream stream)
		{
			this.stream = stream;
			buffer = new byte[4];
		}

		public Stream GetStream()
		{
			return stream;
		}

		public short ReadInt16()
		{
			Fill(2);
			return (short)(buffer[0] | (buffer[1] << 8));
		}

		public int ReadInt32()
		{
			Fill(4);
			return buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
		}

		private static void ThrowEndOfStream()
		{
			throw new EndOfStreamException();
		}

		/// <summary>
		/// Reads exactly count bytes into the four-byte buffer, throwing EndOfStreamException on a
		/// short stream; ReadInt16 and ReadInt32 then assemble them little-endian.
		/// </summary>
		private void Fill(int count)
		{
			int offset = 0;
			int read = 0;
			if (count == 1)
			{
				read = stream.ReadByte();
				if (read == -1)
				{
					ThrowEndOfStream();
				}
				buffer[0] = (byte)read;
				return;
			}
			do
			{
				read = stream.Read(buffer, offset, count - offset);
				if (read == 0)
				{
					ThrowEndOfStream();
				}
				offset += read;
			}
			while (offset < count);
		}

		public void Close()
		{
			Stream current = stream;
			stream = null;
			if (current != null)
			{
				current.Close();
			}
			buffer = null;
		}

		/// <summary>
		/// Unlike Fill, a stream that ends early yields a shorter array instead of an exception.
		/// </summary>
		public byte[] ReadBytes(int count)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			byte[] result = new byte[count];
			int total = 0;
			do
			{
				int read = stream.Read(result, total, count);
				if (read == 0)
				{
					break;
				}
				total += read;
				count -= read;
			}
			while (count > 0);
			if (total != result.Length)
			{
				byte[] shortened = new byte[total];
				Buffer.BlockCopy(result, 0, shortened, 0, total);
				result = shortened;
			}
			return result;
		}
	}
}
