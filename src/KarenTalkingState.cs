/// <summary>
/// Karen in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class KarenTalkingState : HeavyHammerTalkingState
{
	public KarenTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
