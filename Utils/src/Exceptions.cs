using System;
using System.Diagnostics;
using System.Text;

namespace Raltanex.Utils.Exceptions
{
    /// <summary>
    /// A refusal or failure whose message is meant for the user; the server sends it back to the
    /// client as ServerPublicError.
    /// </summary>
    public class NoticeException : Exception
    {
        public NoticeException(string message) : base(message) { }
        public NoticeException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class NetClientException : Exception
    {
        public NetClientException(string message) : base(message) { }
        public NetClientException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class AuthenticationException : Exception
    {
        public AuthenticationException(string message) : base(message) { }
    }

    public class WarningException : Exception
    {
        public WarningException(string message) : base(message) { }
    }

    public static class ExceptionUtils
    {
        public static void WriteEntryToLog(EventLog log, string message, EventLogEntryType entryType)
        {
            log.WriteEntry(message, entryType);
        }

        /// <summary>
        /// The message on its own first line, then the exception's messages and stack trace; an
        /// empty message leaves out its line, so the entry begins with the exception's message.
        /// </summary>
        public static void WriteErrorToLog(EventLog log, string message, Exception ex, EventLogEntryType entryType)
        {
            WriteEntryToLog(log, (string.IsNullOrEmpty(message) ? "" : message + Environment.NewLine) + AddInnerMessages(ex) + Environment.NewLine + ex.StackTrace, entryType);
        }

        /// <summary>
        /// The message of the exception followed by the messages of all its inner exceptions.
        /// </summary>
        public static string AddInnerMessages(Exception ex)
        {
            StringBuilder messages = new StringBuilder(ex.Message);
            for (Exception inner = ex.InnerException; inner != null; inner = inner.InnerException)
                messages.Append(" ").Append(inner.Message);
            return messages.ToString();
        }
    }
}
