/// <summary>
/// Starts at 21, so members run 21 to 24, and zero names no member.
/// </summary>
public enum EverntFormType
{
	AttendanceEvent = 21,
	GrowthEvent,
	LoginEvent,
	TreasureChestEvent
}
