/// <summary>
/// The answer to taking an activity reward or exchange: whether the reward went to the mailbox
/// (the bags were full) instead of being shown at once.
/// </summary>
public class TryGetRewardInfo
{
	public bool newMail;

	public TryGetRewardInfo(bool newMail)
	{
		this.newMail = newMail;
	}
}
