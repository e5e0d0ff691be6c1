/// <summary>
/// Two event kinds, with None at 0 and Result at 1.
/// </summary>
public enum ModeInfinityEventType
{
	None,
	Result
}
