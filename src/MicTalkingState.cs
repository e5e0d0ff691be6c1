/// <summary>
/// Mic in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class MicTalkingState : HeavyHammerTalkingState
{
	public MicTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
