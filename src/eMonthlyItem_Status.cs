/// <summary>
/// Status of a monthly or level-up package item as the server sends it: bought and waiting, then
/// ready to collect (the growth event lists collected items as 2).
/// </summary>
public enum eMonthlyItem_Status
{
	WAITING = 0,
	READY_REWARD = 1,
}
