using UnityEngine;

/// <summary>
/// The run: the clock counts down; at zero the dungeon is over by time. A hero death or a
/// destroyed defense object is reported by their own states.
/// </summary>
public class ModeDailyDungeonPlay : ModeDailyDungeonStateBase
{
	protected static float _remainTime;

	public static float _RemainTime { get { return _remainTime; } }

	/// <summary>
	/// A limit of 0 or less means the run has no clock.
	/// </summary>
	public static void SetRemainTime(float seconds)
	{
		_remainTime = seconds;
	}

	public override void Update()
	{
		if (_remainTime <= 0f || Time.timeScale <= 0f) return;

		_remainTime -= Time.deltaTime;
		if (_remainTime <= 0f)
		{
			ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType.TimeOver);
		}
	}
}
