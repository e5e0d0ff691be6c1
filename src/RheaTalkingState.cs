/// <summary>
/// Rhea in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class RheaTalkingState : HeavyHammerTalkingState
{
	public RheaTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
