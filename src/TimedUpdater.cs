using UnityEngine;

/// <summary>
/// Runs an action every interval seconds of game time while Update is called each frame. Clear
/// starts the interval again, so the next run is a full interval away.
/// </summary>
public class TimedUpdater
{
	private float _interval;
	private float _elapsedTime;
	private System.Action _action;

	public TimedUpdater(float interval, System.Action action)
	{
		_interval = interval;
		_action = action;
		_elapsedTime = 0f;
	}

	public void Update()
	{
		_elapsedTime += Time.deltaTime;

		if (_elapsedTime < _interval)
			return;

		_elapsedTime = 0f;

		if (_action != null)
			_action();
	}

	public void Clear()
	{
		_elapsedTime = 0f;
	}
}
