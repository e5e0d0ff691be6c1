/// <summary>
/// Auto-play hooks: a wait time, a user-play check, and auto and next actions.
/// </summary>
public interface IAutoPlayListener
{
	float IWaitTime
	{
		get;
	}

	bool IUserPlayCheck();

	void IAutoAction();

	void INextAction();
}
