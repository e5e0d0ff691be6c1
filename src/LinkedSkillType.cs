/// <summary>
/// Three linked skills numbered 0 to 2; ArcherExplosion is the default.
/// </summary>
public enum LinkedSkillType
{
	ArcherExplosion,
	ArcherArrowRush,
	HammerlinNemesisExecution
}
