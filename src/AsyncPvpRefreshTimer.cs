/// <summary>
/// The async PvP countdowns shown on the PvP screen; AsyncPvpManager reports each by its number:
/// 1 the ticket recharge, 2 the wait before the next challenge, 3 the list renewal recharge.
/// </summary>
public class AsyncPvpRefreshTimer
{
	public enum RefreshClockType
	{
		None,
		Ticket,
		Count,
		Renew,
	}
}
