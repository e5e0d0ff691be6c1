/// <summary>
/// Count is 7, the number of columns declared before it.
/// </summary>
public enum SkillInfoColum
{
	Level,
	Evolve,
	Damage,
	Mana,
	Cooltime,
	SpeicalEffect,
	PassiveEffect,
	Count
}
