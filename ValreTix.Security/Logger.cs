/// <summary>
/// Passes log messages to event subscribers. Log tags each message with level 65536, and when no
/// subscriber is attached the message is dropped before any event arguments are built.
/// </summary>
internal static class Logger
{
	public class LogEventArgs
	{
		public int Level { get; set; }

		public string Message { get; set; }
	}

	public delegate void LogHandler(LogEventArgs e);

	public static event LogHandler Logged;

	internal static void Log(string message)
	{
		RaiseLogged(65536, message);
	}

	internal static void RaiseLogged(int level, string message)
	{
		if (Logged == null)
		{
			return;
		}
		LogEventArgs args = new LogEventArgs();
		args.Level = level;
		args.Message = message;
		Logged(args);
	}
}
