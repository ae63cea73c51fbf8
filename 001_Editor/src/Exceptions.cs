/*
 * Joins a message with an exception's message and all its inner exception messages.
 */
using System;

namespace Editor
{
	static class Exceptions
	{
		public static string GetMessage(string msg, Exception ex)
		{
            return GetMessage(msg, "\r\n", ex);
		}

        public static string GetMessage(string msg, string delimiter, Exception ex)
        {
            // A null exception yields just the message plus one delimiter.
            msg += delimiter;
            for (; ex != null; ex = ex.InnerException)
                msg += ex.Message + delimiter;
            return msg;
        }
    }
}
