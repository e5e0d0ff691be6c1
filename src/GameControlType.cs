/// <summary>
/// Two control schemes: MoveController is 0 and the default, ScreenTouch is 1.
/// </summary>
public enum GameControlType
{
	MoveController,
	ScreenTouch
}
