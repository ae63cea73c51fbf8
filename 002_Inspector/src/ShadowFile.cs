/*
 * Lets a document be read from a temporary copy instead of its source. ShadowFile copies a file to
 * a random temp name with the same extension, keeps its timestamps and deletes the copy on
 * disposal. ShadowWordDocument opens such a copy read-only with the Open XML SDK and disposes
 * both.
 */
using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;

namespace Inspector
{
    public class ShadowFile : IDisposable
    {
        private string _shadow;
        public ShadowFile(string fn)
        {
            _shadow = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + Path.GetExtension(fn));
            File.Copy(fn, _shadow);
            // Read-only is cleared so Dispose can delete the copy.
            File.SetAttributes(_shadow, File.GetAttributes(_shadow) & ~FileAttributes.ReadOnly);
            var ofi = new FileInfo(fn);
            File.SetCreationTime(_shadow, ofi.CreationTime);
            File.SetLastWriteTime(_shadow, ofi.LastWriteTime);
        }
        public void Dispose()
        {
            try
            {
                // Deletion errors are swallowed, so disposal does not throw.
                File.Delete(_shadow);
            }
            catch
            {
            }
        }

        public string FileName { get { return _shadow; } }
    }



    public class ShadowWordDocument : IDisposable
    {
        private ShadowFile _sf;
        private WordprocessingDocument _wpdoc;
        public ShadowWordDocument(string fileName)
        {
            _sf = new ShadowFile(fileName);
            _wpdoc = WordprocessingDocument.Open(_sf.FileName, false);
        }
        public WordprocessingDocument WordprocessingDocument { get { return _wpdoc; } }
        public void Dispose()
        {
            // The package is closed before its file is deleted.
            _wpdoc.Dispose();
            _sf.Dispose();
        }
    }
}
