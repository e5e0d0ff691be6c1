/// <summary>
/// Move outcomes: Cancel is 0 and the default, and Complete is 1.
/// </summary>
public enum MoveEventType
{
	Cancel,
	Complete
}
