/// <summary>
/// Resource path keys and item codes of the potion slot and the post box. The potion codes are
/// consecutive: Use_HpPotion, then the MP potion.
/// </summary>
public enum DefaultResourceSeq
{
	UIPotionSlot_Path = 351900,
	UIPotionSlotEffectHp = 351901,
	UIPotionSlotEffectMp = 351902,
	UIPostBox_Path = 351156,

	Use_HpPotion = Constants.ConsumableItemCode.Hp,
	Use_MpPotion = Constants.ConsumableItemCode.Mp,
}
