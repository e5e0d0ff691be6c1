/// <summary>
/// Neris in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class NerisTalkingState : HeavyHammerTalkingState
{
	public NerisTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
