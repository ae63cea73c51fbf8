using System;
using System.IO;

namespace WebAlvetor.WordGlue4.Rendering
{
    /// <summary>
    /// The bucket of a stream in a BucketIndex: its length and its first bytes (at most the bucket
    /// size), so that only streams that agree on both are compared in full.
    /// </summary>
    internal sealed class BucketKey
    {
        private readonly long length;
        private readonly byte[] head;

        private BucketKey(long length, byte[] head)
        {
            this.length = length;
            this.head = head;
        }

        /// <summary>
        /// Null for a missing or unseekable stream. The head is read from the start of the stream,
        /// and the stream's position is restored.
        /// </summary>
        public static BucketKey Create(Stream data, int size)
        {
            if (data == null || !data.CanSeek)
            {
                return null;
            }
            long position = data.Position;
            try
            {
                data.Position = 0;
                byte[] head = new byte[(int)Math.Min(size, data.Length)];
                int read = 0;
                int count;
                while (read < head.Length && (count = data.Read(head, read, head.Length - read)) > 0)
                {
                    read += count;
                }
                return new BucketKey(data.Length, head);
            }
            finally
            {
                data.Position = position;
            }
        }

        public override bool Equals(object obj)
        {
            BucketKey other = obj as BucketKey;
            if (other == null || other.length != length || other.head.Length != head.Length)
            {
                return false;
            }
            for (int i = 0; i < head.Length; i++)
            {
                if (other.head[i] != head[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = length.GetHashCode();
            foreach (byte b in head)
            {
                hash = hash * 31 + b;
            }
            return hash;
        }
    }
}
