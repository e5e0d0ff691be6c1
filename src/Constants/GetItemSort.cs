/*
 * Orders items for sorting by inventory type ascending, taken from each item's code, then by grade
 * descending within the same type.
 */
using System.Collections.Generic;

namespace Constants
{
	public class GetItemSort : IComparer<ItemBase>
	{
		public int Compare(ItemBase x, ItemBase y)
		{
			int xType = (int)InventoryInfo.GetTypeByIndex(x._ItemTableInfo._ItemCode);
			int yType = (int)InventoryInfo.GetTypeByIndex(y._ItemTableInfo._ItemCode);
			if (xType < yType)
			{
				return -1;
			}
			if (xType == yType)
			{
				int xGrade = x._ItemTableInfo.GradeInt;
				int yGrade = y._ItemTableInfo.GradeInt;
				// Higher grade sorts first: grades 5 and 3 give -1, so x precedes y.
				if (yGrade < xGrade)
				{
					return -1;
				}
				if (xGrade == yGrade)
				{
					return 0;
				}
				return 1;
			}
			else
			{
				return 1;
			}
		}
	}
}
