using System.Diagnostics;

/// <summary>
/// Measures how long a flow takes: StartWatch names it and starts the clock, StopWatch logs the
/// time passed since then.
/// </summary>
public static class FlowSSTimer
{
	private static readonly Stopwatch _stopwatch = new Stopwatch();
	private static string _name = string.Empty;

	public static void StartWatch(string name)
	{
		_name = name;
		_stopwatch.Reset();
		_stopwatch.Start();
	}

	public static void StopWatch()
	{
		if (_stopwatch.IsRunning == false)
			return;

		_stopwatch.Stop();
		UnityEngine.Debug.Log(_name + " : " + _stopwatch.ElapsedMilliseconds + " ms");
	}
}
