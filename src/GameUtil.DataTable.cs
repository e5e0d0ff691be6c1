using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Constants;

/// <summary>
/// GameUtil: values read from the data table (levels, codes, categories, grades, skills).
/// </summary>
public static partial class GameUtil
{
	/// <summary>
	/// Character level codes (rows with a "cha_level" column) turned into levels.
	/// </summary>
	public static class Level
	{
		public static int GetLevel(int levelCode)
		{
			return GetTableDataToInt(levelCode, "cha_level");
		}

		/// <summary>
		/// Index 0 is the normal level and index 1 the paragon level.
		/// </summary>
		public static int[] GetLevels(int levelCode, int paragonLevelCode)
		{
			return new int[] { GetLevel(levelCode), GetLevel(paragonLevelCode) };
		}

		public static int[] GetLevels(Dictionary<string, object> characterData)
		{
			int levelCode = 0;
			int paragonCode = 0;

			if (characterData != null)
			{
				if (characterData.ContainsKey("character_level_code"))
					levelCode = Convert.ToInt32(characterData["character_level_code"]);
				if (characterData.ContainsKey("character_paragon_code"))
					paragonCode = Convert.ToInt32(characterData["character_paragon_code"]);
			}

			return GetLevels(levelCode, paragonCode);
		}
	}

	public static int GetTableDataToInt(int code, string columnName)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, columnName) == false)
			return 0;

		object value = OBTARIX.DataTable.Instance.GetData(code, columnName);
		if (value == null || value is DBNull)
			return 0;

		return Convert.ToInt32(value);
	}

	private static float GetTableDataToFloat(int code, string columnName)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, columnName) == false)
			return 0f;

		object value = OBTARIX.DataTable.Instance.GetData(code, columnName);
		if (value == null || value is DBNull)
			return 0f;

		return Convert.ToSingle(value);
	}

	/// <summary>
	/// Codes held in the numbered columns [colName][n][postFix] of a row, from n = skipNum upwards
	/// until a column is missing; zero codes are left out.
	/// </summary>
	public static List<int> GetColumnCodeListToInt(int code, string colName, int skipNum, string postFix)
	{
		List<int> result = new List<int>();
		StringBuilder sb = new StringBuilder();

		for (int i = skipNum; ; ++i)
		{
			sb.Length = 0;
			sb.Append(colName).Append(i).Append(postFix);
			string column = sb.ToString();

			if (OBTARIX.DataTable.Instance.HasData(code, column) == false)
				break;

			int value = GetTableDataToInt(code, column);
			if (value != 0)
				result.Add(value);
		}

		return result;
	}

	public static int GetItemPartsCode(int itemCode)
	{
		return GetTableDataToInt(itemCode, "item_parts_code");
	}

	/// <summary>
	/// The sort_type of a row, or -1 when it has none.
	/// </summary>
	public static int GetSortType(int code)
	{
		if (OBTARIX.DataTable.Instance.HasData(code, "sort_type") == false)
			return -1;

		return GetTableDataToInt(code, "sort_type");
	}

	public static int VipCode2Level(int vipCode)
	{
		if (vipCode <= 0)
			return 0;

		if (OBTARIX.DataTable.Instance.HasData(vipCode, "vip_level"))
			return GetTableDataToInt(vipCode, "vip_level");

		// A vip code is the table base plus the level.
		return vipCode % 1000;
	}

	/// <summary>
	/// The code of the skill in list that stands in the evolution line starting at skillCode
	/// (skillCode itself or one reached through next_skill_code); 0 when none is learned.
	/// </summary>
	public static int GetPlayerAlreadyLearnedSkillCode(List<CharacterSkill> skills, int skillCode)
	{
		if (skills == null)
			return 0;

		HashSet<int> visited = new HashSet<int>();
		int code = skillCode;

		while (code > 0 && visited.Add(code))
		{
			for (int i = 0; i < skills.Count; ++i)
			{
				if (skills[i] != null && skills[i]._Code == code)
					return code;
			}

			code = GetTableDataToInt(code, "next_skill_code");
		}

		return 0;
	}

	/// <summary>
	/// The first skill of every evolution line the skill screen offers a class: skill rows (table 32)
	/// whose class digit matches the class code, that carry a skill number (the line a learned skill
	/// belongs to, CharacterSkillController.FindOrizinSkill; the slot icon UISkillInfo draws) and that
	/// no other skill evolves into. The class's attack steps and passives have no number.
	/// </summary>
	public static List<int> GetClassBasicSkills(int classCode)
	{
		List<int> result = new List<int>();
		int classDigit = classCode % 10;

		List<int> codes = OBTARIX.DataTable.Instance.GetCodes((int)CodeTableCategory.CharacterSkill);
		HashSet<int> evolved = new HashSet<int>();

		for (int i = 0; i < codes.Count; ++i)
		{
			int next = GetTableDataToInt(codes[i], "next_skill_code");
			if (next > 0)
				evolved.Add(next);
		}

		for (int i = 0; i < codes.Count; ++i)
		{
			if ((codes[i] / 1000000) % 10 != classDigit)
				continue;

			if (evolved.Contains(codes[i]) || GetTableDataToInt(codes[i], "skill_number") <= 0)
				continue;

			result.Add(codes[i]);
		}

		return result;
	}

	/// <summary>
	/// 1-based index of the highest PvP grade (ModePVPGrade rows of that sort_type, in code order)
	/// whose need_score the score passes; 1 when none is passed.
	/// </summary>
	public static int ELOIndex(int score, int sortType = 1)
	{
		List<int> codes = OBTARIX.DataTable.Instance.GetCodes(GetCategoryCode(CodeTableCategory.ModePVPGrade));

		int index = 0;
		int grade = 0;
		for (int i = 0; i < codes.Count; ++i)
		{
			if (GetTableDataToInt(codes[i], "sort_type") != sortType)
				continue;

			++index;
			if (score > GetTableDataToInt(codes[i], "need_score"))
				grade = index;
			else
				break;
		}

		return Mathf.Max(grade, 1);
	}
}
