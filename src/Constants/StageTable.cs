/*
 * Reads stage rows column by column through GameUtil.GetTableDataToInt. The one exception is
 * IsHardModeCode, which works from the stage code's digits without touching the table. Numbered
 * mission columns get their names from string.Format.
 */
namespace Constants
{
	/// <summary>
	/// Columns of the stage table (category 61) and readers for them. Hard-mode stage codes are the
	/// normal code plus WorldMap.Util.StageCodeGap, so their third digit is 2 where a normal one's is 1
	/// (611010001, hard 612010001; UIArea, UIBtnStage).
	/// </summary>
	public static class StageTable
	{
		private const string AreaCode = "area_code";
		private const string NextStageCode1 = "next_stage1_code";
		private const string NextStageCode2 = "next_stage2_code";
		private const string NeedCharacterLevel = "need_cha_level";
		private const string DescriptionCode = "description_code";
		private const string SkipAble = "skip_able";
		private const string PartyAble = "party_able";
		private const string RecommendHs = "recommend_hs";
		private const string RecommendCharacterLevel = "recommend_cha_level";
		private const string StageReplayRewardCode = "stage_replay_reward_code";
		private const string StageMissionCodeFormat = "stage_mission{0}_code";
		private const string StageMissionValueFormat = "stage_mission{0}_value";
		/// <summary>
		/// These column names are public so callers can read the stamina and stage-buff columns
		/// themselves; no reader here uses them.
		/// </summary>
		public const string NeedStamina = "need_stamina";
		public const string NeedEnterStamina = "need_enter_stamina";
		public const string StageBuff1Code = "stage_buff1_code";
		public const string StageBuff1PriceGem = "stage_buff1_price_gem";
		public const string StageBuff2Code = "stage_buff2_code";
		public const string StageBuff2PriceGem = "stage_buff2_price_gem";

		/// <summary>
		/// HardModeDigit and ModeDigitCount are used only by IsHardModeCode.
		/// </summary>
		private const int HardModeDigit = 2;
		private const int ModeDigitCount = 10;

		public static int GetAreaCode(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, AreaCode);
		}

		/// <summary>
		/// The area (chapter) the stage belongs to; the same as GetAreaCode.
		/// </summary>
		public static int GetArea(int stageCode)
		{
			// This only forwards to GetAreaCode, so both read the same area_code column.
			return GetAreaCode(stageCode);
		}

		public static bool IsHardModeCode(int stageCode)
		{
			// Dividing by StageCodeGap and taking the remainder by 10 isolates the mode digit.
			// Taking the gap as 612010001 − 611010001 = 1000000 from the summary's example:
			// 612010001 / 1000000 = 612, and 612 % 10 = 2, so the stage is hard. 611 % 10 = 1, so
			// the other is not. The check is pure arithmetic, so a code that is not in the table
			// can still report true.
			return (stageCode / WorldMap.Util.StageCodeGap) % ModeDigitCount == HardModeDigit;
		}

		public static int GetNextStageCode1(int stageCode)
		{
			// A stage has two next-stage columns, read one by one.
			return GameUtil.GetTableDataToInt(stageCode, NextStageCode1);
		}

		public static int GetNextStageCode2(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, NextStageCode2);
		}

		public static int GetNeedCharacterLevel(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, NeedCharacterLevel);
		}

		public static int GetDiscriptionCode(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, DescriptionCode);
		}

		public static int GetSkipAble(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, SkipAble);
		}

		public static int GetPartyAble(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, PartyAble);
		}

		public static int GetStageRecommandHs(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, RecommendHs);
		}

		public static int GetStageRecommandCharacterLevel(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, RecommendCharacterLevel);
		}

		public static int GetStageReplayRewardCode(int stageCode)
		{
			return GameUtil.GetTableDataToInt(stageCode, StageReplayRewardCode);
		}

		/// <summary>
		/// Mission code of the stage's mission number (from 1).
		/// </summary>
		public static int GetStageMissionCode(int stageCode, int number)
		{
			// number goes into the name unchanged, so mission 2 reads "stage_mission2_code" and
			// its value reads "stage_mission2_value".
			return GameUtil.GetTableDataToInt(stageCode, string.Format(StageMissionCodeFormat, number));
		}

		public static int GetStageMissionValue(int stageCode, int number)
		{
			return GameUtil.GetTableDataToInt(stageCode, string.Format(StageMissionValueFormat, number));
		}
	}
}
