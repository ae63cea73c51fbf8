/*
 * Converts between unsigned integers or UTF-16 text and byte arrays in a byte order fixed at
 * construction. Bytes are reversed only when that order differs from the host order reported by
 * BitConverter.
 */
using System;
using System.Collections.Generic;

internal sealed class EndianConverter
{
    private bool _littleEndian = true;
    internal EndianConverter(bool littleEndian)
    {
        _littleEndian = littleEndian;
    }


    /// <summary>
    /// Convert from Bytes to ULong..
    /// </summary>
    /// <param name="value">Bytes to convert</param>
    /// <returns>Converted value</returns>
    internal ulong ToUInt64(byte[] value)
    {
            // The XOR is true only when host and target orders differ; for example, a
            // little-endian host with littleEndian false reverses. The caller's array is reversed
            // in place before reading from index 0, so it should hold exactly eight bytes.
            if (BitConverter.IsLittleEndian ^ _littleEndian)
                Array.Reverse(value);
            return BitConverter.ToUInt64(value, 0);
    }

    /// <summary>
    /// Convert from Bytes to UInt..
    /// </summary>
    /// <param name="value">Bytes to convert</param>
    /// <returns>Converted value</returns>
    internal UInt32 ToUInt32(byte[] value)
    {
            // Same in-place reversal as ToUInt64, so the array should hold exactly four bytes.
            if (BitConverter.IsLittleEndian ^ _littleEndian)
                Array.Reverse(value);
            return BitConverter.ToUInt32(value, 0);
        
    }

    internal UInt16 ToUInt16(byte[] value)
    {
            if (BitConverter.IsLittleEndian ^ _littleEndian)
                Array.Reverse(value);
            return BitConverter.ToUInt16(value, 0);
        
    }

    internal string ToUnicodeString(byte[] value)
    {
            // Only the two bytes within each character are swapped, so the character order is kept.
            if (BitConverter.IsLittleEndian ^ _littleEndian)
                for (int i = 0; i + 1 < value.Length; i += 2)
                    Array.Reverse(value, i, 2);
            // The bytes are decoded as little-endian UTF-16 and the text is cut at the first NUL
            // character, which drops trailing zero padding. With no NUL the whole string is
            // returned.
            string pResult = new System.Text.UnicodeEncoding().GetString(value);
            for (int i = 0; i < pResult.Length; i++)
            {
                if (pResult[i] == (char)0)
                {
                    pResult = pResult.Substring(0, i);
                    break;
                }
            }
            return pResult;
        
        
    }
    internal byte[] GetBytes(UInt16 value)
    {
            // BitConverter yields host order, so this new array is reversed only when the target
            // order differs.
            byte[] pResult = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian ^ _littleEndian)
                Array.Reverse(pResult);
            return pResult;
        
    }

    internal byte[] GetBytes(UInt32 value)
    {
            byte[] pResult = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian ^ _littleEndian)
                Array.Reverse(pResult);
            return pResult;
        
    }

    internal byte[] GetBytes(UInt64 value)
    {
            byte[] pResult = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian ^ _littleEndian)
                Array.Reverse(pResult);
            return pResult;
        
    }
    internal List<byte> GetBytes(List<UInt32> value)
    {
        // Each value adds four bytes in list order, so two values give eight bytes and an empty
        // list gives an empty result.
        List<byte> Result = new List<byte>();
        foreach (UInt32 item in value)
        {
            Result.AddRange(GetBytes(item));
        }
        return Result;
    }

}
