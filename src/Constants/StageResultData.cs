using System.Collections.Generic;

namespace Constants
{
	/// <summary>
	/// Items shown on a stage result, in two lists indexed by RESULTITEM_TYPE (equipment, the
	/// rest) or, for a party stage, by eAuthorityItemType.
	/// </summary>
	public class StageResultData
	{
		private const int ListCount = 2;

		public List<ItemBase>[] _ItemList = new List<ItemBase>[ListCount];

		public StageResultData()
		{
			Reset();
		}

		public void Reset()
		{
			for (int i = 0; i < _ItemList.Length; i++)
			{
				_ItemList[i] = new List<ItemBase>();
			}
		}
	}
}
