/// <summary>
/// Luna in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class LunaTalkingState : HeavyHammerTalkingState
{
	public LunaTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
