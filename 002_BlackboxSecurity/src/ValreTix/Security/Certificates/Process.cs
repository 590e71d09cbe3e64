/*
 * Fans text messages out to whatever handlers have subscribed. Subscriptions are kept in one
 * combined delegate that is updated without locks by compare-and-swap loops. Write wraps the text
 * in a LogMessage with a fixed level and invokes every handler. When nobody is subscribed,
 * messages are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading;

#region Log

internal static class Log
{
    #region Variables

    public class LogMessage
    {
        private int level;
        public int Level
        {
            get { return level; }
            set { this.level = value;
            }
        }

        private string text;
        public string Text
        {
            get { return text; }
            set { this.text = value;
            }
        }
    }

    public delegate void LogHandler(LogMessage aMsg);

    private static LogHandler HandlerAction;

    #endregion
    #region Methods
    /// <summary>
    /// Builds the combined delegate from the last value seen and retries if another thread replaced
    /// HandlerAction in the meantime, so concurrent additions are not lost.
    /// </summary>
    public static void AddHandler(LogHandler handler)
    {
        LogHandler current = HandlerAction;
        LogHandler previous;
        do
        {
            previous = current;
            LogHandler combined = (LogHandler)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref HandlerAction, combined, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Uses the same retry loop as AddHandler. Removing a handler that is not subscribed leaves the
    /// list unchanged.
    /// </summary>
    public static void RemoveHandler(LogHandler handler)
    {
        LogHandler current = HandlerAction;
        LogHandler previous;
        do
        {
            previous = current;
            LogHandler remaining = (LogHandler)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref HandlerAction, remaining, previous);
        }
        while (current != previous);
    }

    internal static void Write(string value)
    {
        // Every message sent through Write carries this same level.
        int settings = 0x10000;
        Dispatch(settings, value);
    }

    internal static void Dispatch(int settings, string value)
    {
        LogMessage msg;
        // No LogMessage is allocated unless at least one handler is subscribed.
        if (HandlerAction != null)
        {
            msg = new LogMessage();
            msg.Level = settings;
            msg.Text = value;
            HandlerAction(msg);
        }
    }
    #endregion
}
#endregion
