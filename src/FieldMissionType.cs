/// <summary>
/// Starts at 550101001 and counts up by one, so Trap is 550101007.
/// </summary>
public enum FieldMissionType
{
	TimeAttack = 550101001,
	Skill,
	Potion,
	Die,
	Combo,
	ObjectDestroy,
	Trap
}
