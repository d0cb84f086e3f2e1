using System.Diagnostics;

public static class TimeUtils
{
	static Stopwatch clock = Stopwatch.StartNew();

	/// <summary>
	/// Logs the message with the seconds since the clock started; isStart restarts it first.
	/// </summary>
	public static void LogTime(bool isStart, string message)
	{
		if (isStart)
			clock.Restart();
		UnityEngine.Debug.Log(message + " " + clock.Elapsed.TotalSeconds.ToString("0.000") + "s");
	}
}
