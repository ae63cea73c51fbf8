/*
 * Reserves a temporary file name on construction and deletes that file on Dispose, rethrowing a
 * failed delete only when constructed with allowThrowExceptions true.
 */
using System;
using System.IO;

namespace Inspector
{
    class TempFile : IDisposable
    {
        private String _path;
        private bool _throw;

        public TempFile()
        {
            _path = Path.GetTempFileName();
        }

        public TempFile(bool allowThrowExceptions)
        {
            _path = Path.GetTempFileName();
            _throw = allowThrowExceptions;
        }

        public void Dispose()
        {
            if (_path != null)
            {
                var exc = FileUtilities.TryDelete(_path);
                // _path is cleared only after a successful delete, so a later Dispose call tries
                // the delete again.
                if (exc == null)
                    _path = null;
                if (_throw && exc != null)
                    throw exc;
            }
        }

        public string FileName
        {
            get => _path;
        }
    }
}
