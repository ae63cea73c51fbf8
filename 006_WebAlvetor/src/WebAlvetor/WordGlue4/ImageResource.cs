/*
 * Holds an encoded image in memory and gives it a URI derived from its content. A bitmap is first
 * saved into a temporary memory stream in the requested format, and both loading paths then meet
 * in LoadStream. LoadStream rewinds the stream, copies its bytes and builds the URI from a
 * resource prefix, the MD5 hex of those bytes and a suffix ending in the lowercased format name.
 * Identical bytes in the same format therefore get the same URI.
 */
namespace WebAlvetor.WordGlue4
{
    using System;
    using System.Drawing.Imaging;
    using System.Runtime.CompilerServices;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    internal sealed class ImageResource : ImageSource
    {
        private Uri uri;
        private byte[] data;

        public ImageResource()
        {
        }

        public ImageResource(System.Drawing.Bitmap bitmap, ImageFormat format)
        {
            LoadBitmap(bitmap, format);
        }

        public ImageResource(System.IO.Stream stream, ImageFormat format)
        {
            LoadStream(stream, format);
        }

        public void LoadBitmap(System.Drawing.Bitmap bitmap, ImageFormat format)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                bitmap.Save(memoryStream, format);
                LoadStream(memoryStream, format);
            }
        }

        public void LoadStream(System.IO.Stream stream, ImageFormat format)
        {
            string str = ResourceStrings.GetString(-1833330575) + format.ToString().ToLower();
            // The stream must be seekable, because it is rewound and its Length is read; streams
            // longer than int.MaxValue bytes are rejected.
            stream.Position = 0L;
            if (stream.Length > int.MaxValue)
            {
                throw new ArgumentOutOfRangeException();
            }
            int count = (int)stream.Length;
            this.data = new byte[count];
            stream.Read(this.data, 0, count);
            this.uri = new Uri(ResourceStrings.GetString(-1833372639) + ComputeHashHex(this.data) + str);
        }

        public override System.IO.Stream OpenStream(Document source, Options options)
        {
            // Each call returns a new stream positioned at the start, so readers do not share a
            // position.
            return new MemoryStream(this.data);
        }

        public override Uri Location()
        {
            return this.uri;
        }

        public static string ComputeHashHex(byte[] bytes)
        {
            if (bytes == null)
            {
                // A null input returns a fixed resource string instead of a hash.
                return ResourceStrings.GetString(-1833384925);
            }
            StringBuilder stringBuilder = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(bytes);
                for (int index = 0; index < hash.Length; ++index)
                {
                    stringBuilder.Append(hash[index].ToString(ResourceStrings.GetString(-1833372452)));
                }
            }
            return stringBuilder.ToString();
        }
    }
}
