/// <summary>
/// Pang in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class PangTalkingState : HeavyHammerTalkingState
{
	public PangTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
