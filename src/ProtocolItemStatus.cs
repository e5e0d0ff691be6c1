/// <summary>
/// Count is 18, one past Option_7; keep it last so it stays the member total.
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
	Count
}
