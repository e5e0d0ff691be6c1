using System.Collections.Generic;

namespace Constants
{
	public class GetItemSort : IComparer<ItemBase>
	{
		public int Compare(ItemBase x, ItemBase y)
		{
			// Orders by inventory type from GetTypeByIndex first; grade only breaks ties within
			// one type.
			int num = (int)InventoryInfo.GetTypeByIndex(x._ItemTableInfo._ItemCode);
			int num2 = (int)InventoryInfo.GetTypeByIndex(y._ItemTableInfo._ItemCode);
			if (num < num2)
			{
				return -1;
			}
			if (num == num2)
			{
				int gradeInt = x._ItemTableInfo.GradeInt;
				int gradeInt2 = y._ItemTableInfo.GradeInt;
				// Higher GradeInt sorts earlier, so grades 5 and 3 give -1.
				if (gradeInt2 < gradeInt)
				{
					return -1;
				}
				if (gradeInt == gradeInt2)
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
