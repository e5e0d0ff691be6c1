/// <summary>
/// Three camera modes; None is 0 and so is the default value.
/// </summary>
public enum CameraModeType
{
	None,
	FollowObject,
	Controll
}
