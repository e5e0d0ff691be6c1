/// <summary>
/// MAX is 3, the number of action types declared before it.
/// </summary>
public enum eDefenseActionType
{
	IDLE,
	COMPLETE,
	DESTROY,
	MAX
}
