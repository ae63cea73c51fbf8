/*
 * Drives a visible Word instance through COM interop. The constructor starts Word and holds its
 * wrapper with a GCHandle. Open replaces any open document and shows the new one at 100% in print
 * layout. GoToPage scrolls by the difference from the last page it recorded. Dispose closes the
 * document, quits Word without saving and frees the handle, and the finalizer calls Dispose.
 */
using System;
using Word = Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Inspector
{
    class WordController : IDisposable
    {
        /// <summary>
        /// Boxed values passed by ref to COM methods; Missing leaves optional arguments at Word's
        /// defaults.
        /// </summary>
        static object Missing = System.Type.Missing;
        static object True = true;
        static object False = false;
        static object Zero = (int)0;

        Word._Application _word;
        Word._Document _doc;

        GCHandle _rcwHandle;
        /// <summary>
        /// The page is tracked here rather than read back from Word, so scrolling by other means
        /// leaves it stale.
        /// </summary>
        int _currentPage = 1;

        public WordController()
        {
            _word = new Word.Application();
            _word.Visible = true;
            _rcwHandle = GCHandle.Alloc(_word);
        }

        public void Open(string fileName)
        {
            CloseDocument();
            object file = fileName;
            _doc = _word.Documents.Open(ref file, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing, ref Missing);
            _doc.ActiveWindow.View.Zoom.Percentage = 100;
            _doc.ActiveWindow.View.Type = Word.WdViewType.wdPrintView;
            _currentPage = 1;
        }

        public void GoToPage(int i)
        {
            // Scrolls by a relative count. For example, from page 2, GoToPage(5) passes 3 to
            // PageScroll.
            var delta = i - _currentPage;
            object unit = delta;
            if (delta == 0)
                return;
            // The page is recorded before the scroll, so a COMException swallowed below still
            // leaves _currentPage at i.
            _currentPage = i;
            try
            {
                _doc.ActiveWindow.PageScroll(ref unit, ref Missing);
            }
            catch (COMException)
            {
            }
        }

        void CloseDocument()
        {
            if (_doc != null)
            {
                _doc.Close(ref Missing, ref Missing, ref Missing);
                _doc = null;
            }
        }

        ~WordController()
        {
            Dispose();
        }

        public void Dispose()
        {
            try
            {
                CloseDocument();
                _word.Quit(ref False, ref Missing, ref Missing);
            }
            catch (Exception)
            {
            }

            _rcwHandle.Free();
            GC.SuppressFinalize(this);
        }
    }
}
