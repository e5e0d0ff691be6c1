/// <summary>
/// Table codes of the common piece boxes that event boxes open with (an event box names one of
/// these as its first material). The first commit holds no value for them: they are chosen here,
/// in the item code range, and the served data tables use the same codes.
/// </summary>
public enum ItemCode_Boxes
{
	world_piece_common_box_1_itemCode = 100260001,
	helpful_piece_common_box_1_itemCode = 100260002,
	cooperative_piece_common_box_1_itemCode = 100260003,
}
