/// <summary>
/// NONE is -1, so parts run 0 to 3 and MAX, at 4, is their count.
/// </summary>
public enum eCOSTUME_PARTS
{
	NONE = -1,
	WEAPON,
	HELMET,
	ARMOR,
	WING,
	MAX
}
