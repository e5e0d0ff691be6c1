/// <summary>
/// None is 0, and each other member is a distinct stop reason, ending with
/// NotEnoughConsumeInvenSlot at 11. Pause and DateEnd sit between the plain stops (StageLeave,
/// UserStop) and the reasons that end auto play with a result popup.
/// </summary>
public enum eContinuallyPlayStopType
{
	None,
	StageLeave,
	UserStop,
	Pause,
	DateEnd,
	AutoPlayComplete,
	Levelup,
	NotEnoughStamina,
	NotEnoughGem,
	NotEnoughEquipInvenSlot,
	NotEnoughMaterialInvenSlot,
	NotEnoughConsumeInvenSlot
}
