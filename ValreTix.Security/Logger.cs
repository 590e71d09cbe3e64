internal static class Logger
{
	public class LogEventArgs
	{
		public int Level { get; set; }

		public string Message { get; set; }
	}

	public delegate void LogHandler(LogEventArgs A_0);

	public static event LogHandler Logged;

	internal static void Log(string A_0)
	{
		RaiseLogged(65536, A_0);
	}

	internal static void RaiseLogged(int A_0, string A_1)
	{
		if (Logged == null)
		{
			return;
		}
		LogEventArgs args = new LogEventArgs();
		args.Level = A_0;
		args.Message = A_1;
		Logged(args);
	}
}
