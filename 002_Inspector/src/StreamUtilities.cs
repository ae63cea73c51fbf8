/*
 * Small file and stream helpers. TryDelete removes a file only if it exists and returns any
 * exception instead of throwing it. CopyStream copies in 8 KB chunks until Read returns 0, and
 * CopyStreamToFile does the same into a newly created file.
 */
using System;
using System.IO;

namespace Inspector
{
    static class FileUtilities
    {
        public static Exception TryDelete(string path)
        {
            Exception exc = null;
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
            }
            catch (Exception ex)
            {
                exc = ex;
            }
            // Null means the file was deleted or did not exist.
            return exc;
        }
    }

    static class StreamUtilities
    {
        public static void CopyStream(Stream input, Stream output)
        {
            byte[] buffer = new byte[8 * 1024];
            int len;
            while ((len = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, len);
            }
        }

        public static void CopyStreamToFile(Stream input, String path)
        {
            using (Stream output = File.Create(path))
                CopyStream(input, output);
        }
    }
}
