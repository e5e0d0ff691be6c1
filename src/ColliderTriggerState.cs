/// <summary>
/// Trigger states None, Enter, Exit and Stay, numbered 0 to 3; None is the default.
/// </summary>
public enum ColliderTriggerState
{
	None,
	Enter,
	Exit,
	Stay
}
