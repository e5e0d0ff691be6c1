/// <summary>
/// Actions of a monster magic circle that have a particle (the index into its particle keys); the
/// same order as eMagicCircleEffectType, which its states use.
/// </summary>
public enum MagicCircle
{
	Start = (int)eMagicCircleEffectType.START,
	Idle = (int)eMagicCircleEffectType.IDLE,
	Spawn = (int)eMagicCircleEffectType.SPWAN,
	Destroy = (int)eMagicCircleEffectType.DESTROY,
	Length = (int)eMagicCircleEffectType.MAX,
}
