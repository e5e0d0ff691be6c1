namespace Constants
{
	/// <summary>
	/// One item a stage may drop, as the world map lists it.
	/// </summary>
	public class StageDropItemData
	{
		public int _itemCode;

		public StageDropItemData(int itemCode)
		{
			_itemCode = itemCode;
		}
	}
}
