using System.Collections.Generic;

namespace Constants
{
	/// <summary>
	/// The items a stage may drop, from the stage row's drop_item{n}_code columns, keeping those a
	/// character class may use (item need_cha_class_code 0 or the class).
	/// </summary>
	public static class StageDropInfo
	{
		private const string DropItemCodeFormat = "drop_item{0}_code";
		private const string NeedClassCode = "need_cha_class_code";
		private const int AnyClass = 0;

		public static List<StageDropItemData> GetDropListAll(int classCode, int stageCode)
		{
			List<StageDropItemData> result = new List<StageDropItemData>();
			for (int number = 1; ; number++)
			{
				string column = string.Format(DropItemCodeFormat, number);
				if (!OBTARIX.DataTable.Instance.HasData(stageCode, column))
					break;

				int itemCode = GameUtil.GetTableDataToInt(stageCode, column);
				if (itemCode <= 0)
					continue;

				int needClass = GameUtil.GetTableDataToInt(itemCode, NeedClassCode);
				if (needClass == AnyClass || needClass == classCode)
					result.Add(new StageDropItemData(itemCode));
			}
			return result;
		}
	}
}
