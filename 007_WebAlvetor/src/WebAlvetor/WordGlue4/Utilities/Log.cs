/*
 * Accumulates text in a StringBuilder, with every write, reset and read done under a lock on the
 * instance. AppendIfChanged drops a line equal to the one it saw just before, which it remembers
 * in last, and Reset clears both the text and that memory. AppendWithLocation writes its note only
 * when all is false.
 */
using System.Diagnostics;
using System.Text;

namespace WebAlvetor.WordGlue4.Utilities
{
    public class Log
    {
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly StringBuilder sb;
        [field: DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string last;

        public Log()
        {
            sb = new StringBuilder();
            last = null;
        }

        /// <summary>
        /// The builder is handed out directly, so writes made through it skip the lock.
        /// </summary>
        public StringBuilder StringBuilder => sb;

        internal void AppendText(string what)
        {
            lock (this)
            {
                sb.Append(what);
            }
        }
        internal void AppendLine(string what)
        {
            lock (this)
            {
                sb.AppendLine(what);
            }
        }
        internal void AppendIfChanged(bool all, string what)
        {
            lock (this)
            {
                if (what != last)
                {
                    sb.AppendLine(what);
                }
                // Set even when nothing was written, so only back-to-back repeats are dropped: A,
                // A, B, A writes A, B, A. AppendText and AppendLine never change last.
                last = what;
            }
        }
        internal void AppendIfDifferent(string what)
            => AppendIfChanged(false, what);
        internal void AppendWithLocation(bool all, int num, string file)
        {
            if (!all)
            {
                AppendIfChanged(all, $"Constructed {num}, too many, see {System.IO.Path.GetFileName(file)}.");
            }
        }
        internal void Reset()
        {
            lock (this)
            {
                sb.Clear();
                last = null;
            }
        }

        public override string ToString()
        {
            lock (this)
            {
                return sb.ToString();
            }
        }
    }
}
