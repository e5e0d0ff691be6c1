namespace Constants
{
	/// <summary>
	/// Modes of the village scene; VillageManager runs one state per mode.
	/// </summary>
	public enum VillageModeState
	{
		None,
		Active,
		QuickMove,
		BuildingEntrance,
		FullScreenUI,
		StatueInterection,
	}
}
