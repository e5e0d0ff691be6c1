/// <summary>
/// Named text codes (LocalizationUtil.GetMent) of the NPC event screens, numbered in the unused
/// block 920994nnn of the system text table (category 92), next to StringMent's 920993nnn.
/// </summary>
public enum LocalizationCodeType
{
	NPC_EVENT_TRAINING_ASSIGNMENT = 920994001,
}
