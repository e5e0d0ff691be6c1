/// <summary>
/// TempRooting is int.MinValue; VillageStorage is 0 and so is the default.
/// </summary>
public enum InventoryType
{
	TempRooting = -2147483648,
	VillageStorage = 0
}
