/// <summary>
/// Actions of a defense object; its effect and animation arrays are indexed by these and sized
/// to MAX.
/// </summary>
public enum DefenseObjectActionType
{
	IDLE,
	SPECIAL_ACTION,
	DESTROY,
	MAX,
}
