/// <summary>
/// None is 0, and each other member is a distinct stop reason, ending with
/// NotEnoughConsumeInvenSlot at 9.
/// </summary>
public enum eContinuallyPlayStopType
{
	None,
	StageLeave,
	UserStop,
	AutoPlayComplete,
	Levelup,
	NotEnoughStamina,
	NotEnoughGem,
	NotEnoughEquipInvenSlot,
	NotEnoughMaterialInvenSlot,
	NotEnoughConsumeInvenSlot
}
