/// <summary>
/// Eleven mode states numbered 0 to 10, from None through GameOver.
/// </summary>
public enum ModeInfinityStateType
{
	None,
	Init,
	Ready,
	Start,
	Play,
	NextStageThink,
	NextStageSetup,
	Result,
	TimeOver,
	Death,
	GameOver
}
