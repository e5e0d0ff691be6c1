/*
 * Represents one owned skill: its sequence, table code, level and equip slot, built from explicit
 * values or from a positional server array. Category, type, number, required level and evolve
 * grade are looked up by _Code on each call, so Upgrade, which only swaps the code, changes all of
 * them. SortEquipIndexCharacterSkill orders skills by slot.
 */
using Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 캐릭터 스킬정보
/// </summary>
public class CharacterSkill
{
	public CharacterSkill(int skillSeq, int code, int level, int equipIndex)
	{
		_Sequence = skillSeq;
		_Code = code;
		_Level = level;
		_EquipIndex = equipIndex;
	}

	public CharacterSkill(int skillSeq, int code, int level, int equipIndex, bool isEquip)
	{
		_Sequence = skillSeq;
		_Code = code;
		_Level = level;
		_EquipIndex = equipIndex;
		_IsEquip = isEquip;
	}

    public CharacterSkill( ArrayList skillArray )
    {
        // A null or empty array leaves every field at its default (0 and false), not -1. Missing
        // trailing items fall back per field: [5, 100, 3] gives sequence 5, code 100, level 3, not
        // equipped and slot -1.
        if( skillArray != null && skillArray.Count > 0 )
        {
        	_Sequence		= skillArray.Count > 0 ? System.Convert.ToInt32(skillArray[0]) : -1;
	        _Code			= skillArray.Count > 1 ? System.Convert.ToInt32(skillArray[1]) : -1;
	        _Level			= skillArray.Count > 2 ? System.Convert.ToInt32(skillArray[2]) : -1;
			_IsEquip		= skillArray.Count > 3 ? System.Convert.ToBoolean(skillArray[3]) : false;
			_EquipIndex		= skillArray.Count > 4 ? System.Convert.ToInt32(skillArray[4]) : -1;
        }
    }

    #region Plain Data
    public int _Sequence { get; protected set; }
	public int _Code { get; protected set; }
	public int _EquipIndex { get; protected set; }
	public int _Level { get; protected set; }
	public bool _IsEquip { get; protected set; }
    public int _EvolveGrade
    {
        get
        {
            int newLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_Code, Constants.SkillColum.effect_level);
            // One is subtracted only when that leaves a positive result: a table value of 3 gives
            // 2, while 1, 0 or a negative value comes back unchanged.
            if (newLevel-1 > 0)
                return newLevel - 1;

            return newLevel;
        }
    }
    #endregion

    public void Upgrade(int code)
    {
        _Code = code;
    }

    public void SetEquip(bool equiped)
    {
        _IsEquip = equiped;
    }

    public void SetEquipSlot(int equipIndex)
    {
        _EquipIndex = equipIndex;
    }

	public Constants.CodeTableCategory GetCategory()
	{
		return Constants.Constans.GetCategory(_Code);
	}

	public int GetCategory2()
	{
		return Constants.Constans.GetCategory2(_Code);
	}

	public int GetSkillType()
	{
		int skillType = 0;///default
		// The code is checked first so a missing entry logs an error and yields 0 instead of
		// reaching the table lookup; the two methods below follow the same pattern.
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_Code))
		{
			Debug.LogError("ERROR: Not Found Skill \"" + _Code + "\" not found!");
			return skillType;
		}

		skillType = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_Code, Constants.SkillColum.skill_type);
		return skillType;
	}

	public int GetSkillNumber()
	{
		int skillNumber = 0;///default
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_Code))
		{
			Debug.LogError("ERROR: Not Found Skill \"" + _Code + "\" not found!");
			return skillNumber;
		}

		skillNumber = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_Code, Constants.SkillColum.skill_number);
		return skillNumber;
	}

	public int GetNeedSkillLevel()//Skill Level
	{
		int needSkillLevel = 0;///default
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_Code))
		{
			Debug.LogError("ERROR: Not Found Skill \"" + _Code + "\" not found!");
			return needSkillLevel;
		}

		needSkillLevel = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(_Code, Constants.SkillColum.need_skill_level);
		return needSkillLevel;
	}
}

public class SortEquipIndexCharacterSkill : IComparer<CharacterSkill>
{
	/// <summary>
	/// Sorts ascending by equip slot. Equal slots return 0, so a sort treats those skills as equal
	/// and may leave them in any order.
	/// </summary>
	public int Compare(CharacterSkill x, CharacterSkill y)
	{
		if (x._EquipIndex > y._EquipIndex)
		{
			return 1;
		}
		else if (x._EquipIndex < y._EquipIndex)
		{
			return -1;
		}

		return 0;
	}
}
