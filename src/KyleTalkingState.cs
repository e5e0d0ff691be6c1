/// <summary>
/// Kyle in conversation: like the blacksmith, building entry gives way to quest talk until the
/// talk ends.
/// </summary>
public class KyleTalkingState : HeavyHammerTalkingState
{
	public KyleTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
}
