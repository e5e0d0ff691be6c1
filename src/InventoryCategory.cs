/// <summary>
/// Max and MAX_COUNT both equal Consumable, which is 4; CharacterEquip follows at 5.
/// </summary>
public enum InventoryCategory
{
	None,
	Equip,
	Piece,
	Normal,
	Consumable,
	Max = 4,
	MAX_COUNT = 4,
	CharacterEquip
}
