using System;

/// <summary>
/// The item table's sort_type values as the int that ItemTableInfo.SortType gives
/// (the same codes as Constants.ItemSortType).
/// </summary>
public static class SortType
{
	public const int Equipment = (int)Constants.ItemSortType.Equip;
	public const int Piece = (int)Constants.ItemSortType.ItemPiece;
}
