/// <summary>
/// Touch move kinds: Position is 0 and the default, and Target is 1.
/// </summary>
public enum TouchMoveType
{
	Position,
	Target
}
