/// <summary>
/// Ringring in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class RingringTalkingState : HeavyHammerTalkingState
{
	public RingringTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
