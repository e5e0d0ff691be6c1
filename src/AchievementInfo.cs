/// <summary>
/// The player's standing on one achievement or daily mission: the value reached so far and its
/// state (in progress, reward ready, rewarded).
/// </summary>
public class AchievementInfo
{
	public int						_tableCode				{ get; private set; }
	public AchievementTableInfo		_AchievementTableInfo	{ get; private set; }
	public AchieveState				_State;
	public int						_RequireValue;

	public AchievementInfo(int tableCode)
	{
		_tableCode				= tableCode;
		_AchievementTableInfo	= new AchievementTableInfo(tableCode);
		_State					= AchieveState.Progress;
	}

	/// <summary>
	/// Takes the counted value; reaching the goal makes the reward ready. True when it just did.
	/// </summary>
	public bool SetValue(int value)
	{
		_RequireValue = value;
		if (_State != AchieveState.Progress && _State != AchieveState.Ready)
			return false;

		int completeValue = _AchievementTableInfo._CompleteValue;
		if (completeValue <= 0 || value < completeValue)
			return false;

		_State = AchieveState.GetReady;
		return true;
	}
}
