/*
 * Converts between byte arrays and unsigned integers or UTF-16 text in a byte order fixed at
 * construction, and swaps bytes only when that order differs from the host's. Reads reorder the
 * caller's array in place before decoding, while writes build new arrays; GetBytesFromList chains
 * the 32-bit writer over a list.
 */
namespace WebAlvetor.WordGlue4
{
    using System;
    using System.Text;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal sealed class EndianConverter
    {
        /// <summary>
        /// Byte order of the external data; the constructor always overwrites this default.
        /// </summary>
        private bool littleEndian = true;

        internal EndianConverter(bool littleEndian) {
            this.littleEndian = littleEndian;
        }

        internal ulong ReadUInt64(byte[] bytes) {
            // The caller's array itself is reversed, so reading the same array twice in swapping
            // mode sees the original order the second time.
            if (BitConverter.IsLittleEndian ^ this.littleEndian)
            {
                Array.Reverse<byte>(bytes);
            }
            return BitConverter.ToUInt64(bytes, 0);
        }

        internal uint ReadUInt32(byte[] bytes) {
            // XOR is true only when host and data orders differ. For example, with big-endian data
            // on a little-endian host, {00 00 00 01} is reversed to {01 00 00 00} and ToUInt32
            // gives 1. The whole array is reversed before reading from index 0, so it should hold
            // exactly the value's size.
            if (BitConverter.IsLittleEndian ^ this.littleEndian)
            {
                Array.Reverse<byte>(bytes);
            }
            return BitConverter.ToUInt32(bytes, 0);
        }

        internal ushort ReadUInt16(byte[] bytes) {
            if (BitConverter.IsLittleEndian ^ this.littleEndian)
            {
                Array.Reverse<byte>(bytes);
            }
            return BitConverter.ToUInt16(bytes, 0);
        }

        /// <summary>
        /// Decodes UTF-16 after any swap of the two bytes within each character (the character
        /// order is kept) and cuts the text at the first NUL, so padded fixed-size fields come
        /// back without their padding.
        /// </summary>
        internal string ReadUnicodeString(byte[] bytes) {
            if (BitConverter.IsLittleEndian ^ this.littleEndian)
            {
                // A trailing odd byte is left in place.
                for (int i = 0; i + 1 < bytes.Length; i += 2)
                {
                    Array.Reverse(bytes, i, 2);
                }
            }
            string str = new UnicodeEncoding().GetString(bytes);
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '\0')
                {
                    return str.Substring(0, i);
                }
            }
            return str;
        }

        internal byte[] GetBytes(ushort value) {
            byte[] buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian ^ this.littleEndian)
            {
                Array.Reverse<byte>(buffer);
            }
            return buffer;
        }

        internal byte[] GetBytes(uint value) {
            byte[] buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian ^ this.littleEndian)
            {
                Array.Reverse<byte>(buffer);
            }
            return buffer;
        }

        internal byte[] GetBytes(ulong value) {
            byte[] buffer = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian ^ this.littleEndian)
            {
                Array.Reverse<byte>(buffer);
            }
            return buffer;
        }

        /// <summary>
        /// Appends each value's four bytes in list order, so [1, 2] in big-endian order gives 00 00
        /// 00 01 00 00 00 02; an empty list yields an empty list.
        /// </summary>
        internal List<byte> GetBytesFromList(List<uint> values) {
            List<byte> bytes = new List<byte>();
            foreach (uint num in values)
            {
                bytes.AddRange(this.GetBytes(num));
            }
            return bytes;
        }
    }
}
