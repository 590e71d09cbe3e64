/*
 * Builds a LogEntry with a numeric code and hands it to every handler subscribed to OnLog. When
 * nobody is subscribed, no entry is built and the message is dropped.
 */
using System;

static class Logger
{
    public delegate void LogHandler(LogEntry e);

    public static event LogHandler OnLog;

    internal static void Log(String message)
    {
        // Plain messages always carry code 65536. Callers that need a different code use Emit
        // directly.
        Emit(65536, message);
    }

    internal static void Emit(int code, String message)
    {
        LogEntry e;

        // Raising an event with no subscribers would throw a NullReferenceException, so the entry
        // is built only when a handler exists.
        if (OnLog != null)
        {
            e = new LogEntry();

            e.Code = code;

            e.Message = message;

            OnLog(e);
        }
    }

    public class LogEntry
    {
        private int code;
        private string message;

        public int Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }
}
