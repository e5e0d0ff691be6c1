/// <summary>
/// Veronica in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class VeronicaTalkingState : HeavyHammerTalkingState
{
	public VeronicaTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
