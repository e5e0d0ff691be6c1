/// <summary>
/// Table codes of the common piece boxes that event boxes open with (an event box names one of
/// these as its first material; EventManager.IsExistAvailableBox): codes of the item range that no
/// served table holds, so no served box opens with one.
/// </summary>
public enum ItemCode_Boxes
{
	world_piece_common_box_1_itemCode = 100260001,
	helpful_piece_common_box_1_itemCode = 100260002,
	cooperative_piece_common_box_1_itemCode = 100260003,
}
