/// <summary>
/// Actions of a monster magic circle that have a particle (the index into its particle keys); the
/// same order as eMagicCircleEffectType, which its states use.
/// </summary>
public enum MagicCircle
{
	Start = eMagicCircleEffectType.START,
	Idle = eMagicCircleEffectType.IDLE,
	Spawn = eMagicCircleEffectType.SPWAN,
	Destroy = eMagicCircleEffectType.DESTROY,
	Length = eMagicCircleEffectType.MAX,
}
