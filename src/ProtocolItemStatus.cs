/// <summary>
/// Count is 18, one past Option_7; keep it after the members so it stays their total (the names
/// after it only repeat values).
/// </summary>
public enum ProtocolItemStatus
{
	ItemSequence,
	ItemCode,
	SerialCode,
	ComposeGrade,
	PartsNum,
	Level,
	Forge,
	EnchantCode,
	Amount,
	ChangeCount,
	OptionCount,
	Option_1,
	Option_2,
	Option_3,
	Option_4,
	Option_5,
	Option_6,
	Option_7,
	Count,

	// The names ProtocolItemInfo reads.
	EquipmentItemSequence = ItemSequence,
	EquipmentItemCode = ItemCode,
	EqipmentItemSerialCode = SerialCode,
	EquipmentItemExp = ComposeGrade,
	EquipmentItemEquipedParts = PartsNum,
	EquipmentItemLevel = Level,
	EquipmentItemEnchantLevel = Forge,
	EquipmentItemEnchantCode = EnchantCode,
	ItemAmount = Amount,
	EquipmentItemOptionCount = OptionCount,
	EquipmentItemOptionstart = Option_1,
	MAX = Count
}
