/// <summary>
/// Dialogue kinds: Normal is 0 and the default, Give 1, Reward 2.
/// </summary>
public enum QuestDialogueType
{
	Normal,
	Give,
	Reward
}
