using System.Diagnostics;
using System.IO;
using System.Text;

using rp = StringTable;

namespace WebAlvetor.WordGlue4.Utilities
{
    /// <summary>
    ///     Represents a log file which is used for diagnostic purposes.
    /// </summary>
    public class Log
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StringBuilder _sb;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _last;

        /// <summary>
        /// Initializes a new instance of the <see cref="Log"/> class.
        /// </summary>
        public Log()
        {
            _sb = new StringBuilder();
            _last = null;
        }

        /// <summary>
        /// Gets the <see cref="StringBuilder"/> used to store the log entries.
        /// </summary>
        public StringBuilder StringBuilder
        {
            get { return _sb; }
        }

        internal void AppendText(string s)
        {
            lock (this)
            {
                _sb.Append(s);
            }
        }

        internal void AppendLine(string s)
        {
            lock (this)
            {
                _sb.AppendLine(s);
            }
        }

        /// <summary>
        /// Skips a line equal to the one before it, so repeated identical messages appear once; the
        /// collapsible flag is not used here.
        /// </summary>
        internal void AppendDistinct(bool collapsible, string s)
        {
            lock (this)
            {
                if (s != _last)
                {
                    _sb.AppendLine(s);
                }

                // The last string is updated even when skipped, so a run of duplicates stays
                // collapsed.
                _last = s;
            }
        }

        internal void AppendIfChanged(string s)
        {
            AppendDistinct(false, s);
        }

        /// <summary>
        /// Collapsible failures are not logged at all; others go through the duplicate filter.
        /// </summary>
        internal void ReportFailure(bool collapsible, int line, string path)
        {
            if (!collapsible)
            {
                AppendDistinct(collapsible, $"{rp.dtg(-1932960088)}{line}{rp.dtg(-1932961471)}{Path.GetFileName(path)}{rp.dtg(-1932982559)}");
            }
        }

        /// <summary>
        /// Clearing the last string too lets the first entry after a reset be written even if it
        /// matches the one before.
        /// </summary>
        internal void Reset()
        {
            lock (this)
            {
                _sb.Clear();
                _last = null;
            }
        }

        /// <summary>
        /// Returns the log in the form of a string.
        /// </summary>
        /// <returns>The log in the form of a string.</returns>
        public override string ToString()
        {
            lock (this)
            {
                return _sb.ToString();
            }
        }
    }
}
