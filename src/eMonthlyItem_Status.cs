/// <summary>
/// Status of a day's reward of a monthly or level-up package (EventItemInfo._status): waiting for
/// its day or condition, or ready to be received. A received reward has status 2, as in the other
/// event screens.
/// </summary>
public enum eMonthlyItem_Status
{
	WAITING = 0,
	READY_REWARD = 1,
}
