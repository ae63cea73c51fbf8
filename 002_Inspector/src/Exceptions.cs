/*
 * Builds one string from msg and each exception message down the InnerException chain, each
 * followed by the delimiter.
 */
using System;

namespace Inspector
{
	static class Exceptions
	{
		public static string GetMessage(string msg, Exception ex)
		{
			return GetMessage(msg, "\r\n", ex);
		}

		public static string GetMessage(string msg, string delimiter, Exception ex)
		{
			msg += delimiter;
			while (ex != null)
			{
				msg += ex.Message + delimiter;
				ex = ex.InnerException;
			}
			return msg;
		}
	}
}
