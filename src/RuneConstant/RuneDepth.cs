namespace RuneConstant
{
	/// <summary>
	/// Depths (z) of runes drawn on the equip info screen; nearer the camera is more negative.
	/// </summary>
	public enum RuneDepth
	{
		AnchorDepth=-2,
		EquipInfoSlotDepth=-1,
	}
}
