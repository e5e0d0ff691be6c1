/// <summary>
/// Troy in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class TroyTalkingState : HeavyHammerTalkingState
{
	public TroyTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
