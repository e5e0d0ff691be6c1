/*
 * Reads area (chapter) rows one column at a time. Each getter passes the area code and a column
 * name to GameUtil.GetTableDataToInt and returns the int. Numbered columns get their names from
 * string.Format, so box and item numbers go straight into the column name. The readers never check
 * that a number is in range; a column that does not exist simply reads as missing.
 */
namespace Constants
{
	/// <summary>
	/// Columns of the area (chapter) table (category 60) and readers for them. A value that is not
	/// in the table reads as NotFoundData.
	/// </summary>
	public static class AreaTable
	{
		/// <summary>
		/// None of the readers here use this constant. Because it is 0, a column that really holds
		/// 0 looks the same to callers as a missing one.
		/// </summary>
		public const int NotFoundData = 0;

		private const string StageCount = "stage_count";
		/// <summary>
		/// Box 2 gives the column name "reward2_need_count".
		/// </summary>
		private const string MissionRewardBoxCountFormat = "reward{0}_need_count";
		/// <summary>
		/// The first placeholder is the box and the second is the item, so box 1, item 3 reads
		/// "reward1_item3_code".
		/// </summary>
		private const string RewardItemCodeFormat = "reward{0}_item{1}_code";
		private const string RewardItemCountFormat = "reward{0}_item{1}_count";
		private const string ChapterIntroText = "chapter_intro_text_code";
		private const string ChapterRewardGold = "chapter_reward_gold";
		private const string ChapterRewardGem = "chapter_reward_gem";
		private const string ChapterRewardHeroCoin = "chapter_reward_herocoin";
		/// <summary>
		/// Chapter rewards have no box number. Item 2 reads "chapter_reward_item2_code".
		/// </summary>
		private const string ChapterRewardItemCodeFormat = "chapter_reward_item{0}_code";
		private const string ChapterRewardItemCountFormat = "chapter_reward_item{0}_count";
		private const string IconPathKey = "icon_img_key";
		private const string IconLockPathKey = "icon_lock_img_key";
		private const string CharacterLevelMin = "min_need_level";
		private const string CharacterLevelMax = "max_need_level";

		public static int GetStageCount(int areaCode)
		{
			return GameUtil.GetTableDataToInt(areaCode, StageCount);
		}

		/// <summary>
		/// Missions to complete in the area to open reward box number boxNumber (from 1).
		/// </summary>
		public static int GetMissionRewardBoxCount(int areaCode, int boxNumber)
		{
			// boxNumber goes into the name unchanged, so box 0 asks for "reward0_need_count" and
			// is not treated as box 1.
			return GameUtil.GetTableDataToInt(areaCode, string.Format(MissionRewardBoxCountFormat, boxNumber));
		}

		public static int GetRewardItemCode(int areaCode, int boxNumber, int itemNumber)
		{
			return GameUtil.GetTableDataToInt(areaCode, string.Format(RewardItemCodeFormat, boxNumber, itemNumber));
		}

		public static int GetRewardItemCount(int areaCode, int boxNumber, int itemNumber)
		{
			// Use the same box and item numbers as GetRewardItemCode to read the count that
			// belongs to that code.
			return GameUtil.GetTableDataToInt(areaCode, string.Format(RewardItemCountFormat, boxNumber, itemNumber));
		}

		public static int GetChapterIntroText(int areaCode)
		{
			return GameUtil.GetTableDataToInt(areaCode, ChapterIntroText);
		}

		public static int GetChapterReward_Gold(int areaCode)
		{
			return GameUtil.GetTableDataToInt(areaCode, ChapterRewardGold);
		}

		public static int GetChapterReward_Gem(int areaCode)
		{
			return GameUtil.GetTableDataToInt(areaCode, ChapterRewardGem);
		}

		public static int GetChapterReward_HeroCoin(int areaCode)
		{
			return GameUtil.GetTableDataToInt(areaCode, ChapterRewardHeroCoin);
		}

		public static int GetChapterReward_ItemCode(int areaCode, int itemNumber)
		{
			return GameUtil.GetTableDataToInt(areaCode, string.Format(ChapterRewardItemCodeFormat, itemNumber));
		}

		public static int GetChapterReward_ItemCount(int areaCode, int itemNumber)
		{
			return GameUtil.GetTableDataToInt(areaCode, string.Format(ChapterRewardItemCountFormat, itemNumber));
		}

		public static int GetIconPathKey(int areaCode)
		{
			return GameUtil.GetTableDataToInt(areaCode, IconPathKey);
		}

		/// <summary>
		/// Reads the locked-state icon key from its own column, apart from GetIconPathKey.
		/// </summary>
		public static int GetItconLockPathKey(int areaCode)
		{
			return GameUtil.GetTableDataToInt(areaCode, IconLockPathKey);
		}

		public static int GetCharacterLevelMin(int areaCode)
		{
			// The lowest and highest needed levels are separate columns, read one by one. Nothing
			// here checks that the minimum is not above the maximum.
			return GameUtil.GetTableDataToInt(areaCode, CharacterLevelMin);
		}

		public static int GetCharacterLevelMax(int areaCode)
		{
			return GameUtil.GetTableDataToInt(areaCode, CharacterLevelMax);
		}
	}
}
