/// <summary>
/// Pay in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class PayTalkingState : HeavyHammerTalkingState
{
	public PayTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
