/// <summary>
/// UI camera modes: None is 0 and the default, and FollowObject is 1.
/// </summary>
public enum UICameraModeType
{
	None,
	FollowObject
}
