/// <summary>
/// Values 1, 2, 4 and 8 are separate bits, so they combine bitwise; None is 0.
/// </summary>
public enum BuffSourceType
{
	None,
	NormalAttack = 1,
	PowerAttack = 2,
	Skill = 4,
	Invoke = 8
}
