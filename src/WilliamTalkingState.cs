/// <summary>
/// William in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class WilliamTalkingState : HeavyHammerTalkingState
{
	public WilliamTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
