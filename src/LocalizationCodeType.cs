/// <summary>
/// Named text codes (LocalizationUtil.GetMent) of the NPC event screens, numbered in the unused
/// block 920998nnn of the system text table (category 92).
/// </summary>
public enum LocalizationCodeType
{
	NPC_EVENT_TRAINING_ASSIGNMENT = 920998001,
}
