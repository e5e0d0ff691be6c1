using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece of equipment (or a costume): its compose level and experience, its enchant (reinforce)
/// level, its option codes and whether it is worn. Its attack and defense come from the table row
/// of its code with the compose and enchant levels applied.
/// </summary>
public class EquipmentItem : ItemBase, IEquipment
{
	public const int MaxOptionCount = 5;

	public int _Exp;
	public int _Level;
	public int _EnchantLevel;
	public int[] _options = new int[MaxOptionCount];
	public int _optionChangeCount;
	/// <summary>1 while the item is worn.</summary>
	public int _ofWearing;
	/// <summary>For costumes: shown over the worn gear.</summary>
	public bool _visible = true;

	public EquipmentItem() { }

	/// <summary>A client-only item of a code (no serial), level 1.</summary>
	public EquipmentItem(int code, int amount = 1)
		: this(0, 0, string.Empty, code, amount, 0, 1, 0)
	{ }

	public EquipmentItem(EquipmentItem rhs)
		: this(rhs._ItemIdx, rhs._ItemSequence, rhs._ItemSerialCode, rhs._ItemCode, rhs._Amount, rhs._Exp, rhs._Level, rhs._EnchantCode,
			rhs._options, rhs._optionChangeCount, rhs._ofWearing)
	{
		_visible = rhs._visible;
	}

	/// <summary>enchantCode: the item's row of the enchant table (table 81), or 0 for +0.</summary>
	public EquipmentItem(int idx, int seq, string serial, int code, int amount, int exp, int level, int enchantCode,
		int[] options = null, int optionChangeCount = 0, int ofWearing = 0)
		: base(idx, seq, serial, code, amount)
	{
		_Exp = exp;
		_Level = Mathf.Max(level, 1);
		SetEnchantCode(enchantCode);
		_options = new int[MaxOptionCount];
		if (options != null)
			System.Array.Copy(options, _options, Mathf.Min(options.Length, MaxOptionCount));
		_optionChangeCount = optionChangeCount;
		_ofWearing = ofWearing;
	}

	public bool IsEquiped
	{
		get { return _ofWearing != 0; }
	}

	/// <summary>
	/// The row of the enchant table for the current enchant level (810110001 at +0).
	/// </summary>
	public int _EnchantCode
	{
		get { return _ItemTableInfo.EnchantCode(_EnchantLevel); }
	}

	public void SetEnchantCode(int enchantCode)
	{
		_EnchantLevel = _ItemTableInfo.EnchantLevel(enchantCode);
	}

	public void SetReinforceLv(int enchantLevel)
	{
		_EnchantLevel = enchantLevel;
	}

	public void SetLevel(int level)
	{
		_Level = Mathf.Max(level, 1);
	}

	public void SetComposeInfo(int level, int exp)
	{
		_Level = Mathf.Max(level, 1);
		_Exp = exp;
	}

	public void Equip()
	{
		SingletonBase<ItemManager>.Instance.Equip(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _ItemSerialCode);
	}

	#region options and stats

	public override int GetOptionCode(int idx)
	{
		if (_options == null || idx < 0 || idx >= _options.Length)
			return 0;
		return _options[idx];
	}

	public override int GetOptionCount()
	{
		int count = 0;
		for (int i = 0; i < _options.Length; ++i) {
			if (_options[i] > 0)
				++count;
		}
		return count;
	}

	float Revision
	{
		get {
			float revision = _ItemTableInfo.GradeOptionCorrection;
			return revision > 0f ? revision : 1f;
		}
	}

	/// <summary>
	/// The value of one of the item's options: the base stats (attack min/max, defense) grow with
	/// the compose and enchant levels; any other option gives its table value.
	/// </summary>
	public float GetOptionValue(int optionCode)
	{
		if (optionCode <= 0)
			return 0f;

		ItemTableInfo info = _ItemTableInfo;
		switch ((ObjectStatusType)optionCode) {
		case ObjectStatusType.Weapon_AtkMin:
		case ObjectStatusType.Armor_Def:
			return info.GetBasicOptionValue(_Level, _EnchantLevel, Revision);
		case ObjectStatusType.Weapon_AtkMax:
			return info.ForgeValueByForgeLevel((int)(info.StatusValue2 * Revision + info.ComposeValueByComposeLevel(_Level, Revision)), _EnchantLevel);
		case ObjectStatusType.Weapon_AtkBasic:
			return info.ForgeValueByForgeLevel((int)(info.StatusValue3 * Revision + info.ComposeValueByComposeLevel(_Level, Revision)), _EnchantLevel);
		}

		return EquipItemOption.GetOptionData(optionCode).Value;
	}

	static bool IsBaseStat(int optionCode)
	{
		switch ((ObjectStatusType)optionCode) {
		case ObjectStatusType.Weapon_AtkBasic:
		case ObjectStatusType.Weapon_AtkMin:
		case ObjectStatusType.Weapon_AtkMax:
		case ObjectStatusType.Armor_Def:
			return true;
		}
		return false;
	}

	/// <summary>
	/// The stats the item's options give, by status type (the base stats are _Offense.., _Defense).
	/// </summary>
	public Dictionary<ObjectStatusType, float> GetOptionList()
	{
		Dictionary<ObjectStatusType, float> list = new Dictionary<ObjectStatusType, float>();
		for (int i = 0; i < _options.Length; ++i) {
			if (_options[i] <= 0 || IsBaseStat(_options[i]))
				continue;

			ObjectStatusType type = EquipItemOption.GetOptionData(_options[i]).StatusType;
			float value = GetOptionValue(_options[i]);
			float held;
			list[type] = list.TryGetValue(type, out held) ? held + value : value;
		}
		return list;
	}

	public int _Offense
	{
		get { return _ItemTableInfo.IsWeapon() ? (int)GetOptionValue((int)ObjectStatusType.Weapon_AtkBasic) : 0; }
	}

	public int _OffenseMin
	{
		get { return _ItemTableInfo.IsWeapon() ? (int)GetOptionValue((int)ObjectStatusType.Weapon_AtkMin) : 0; }
	}

	public int _OffenseMax
	{
		get { return _ItemTableInfo.IsWeapon() ? (int)GetOptionValue((int)ObjectStatusType.Weapon_AtkMax) : 0; }
	}

	public int _Defense
	{
		get { return _ItemTableInfo.IsWeapon() ? 0 : (int)GetOptionValue((int)ObjectStatusType.Armor_Def); }
	}

	/// <summary>
	/// The item's strength for comparing two of a kind: its top attack, or its defense.
	/// </summary>
	public int GetMaxGearValue()
	{
		return _ItemTableInfo.IsWeapon() ? _OffenseMax : _Defense;
	}

	public bool IsEvolutionAbleItem()
	{
		ItemTableInfo info = _ItemTableInfo;
		return info.IsEvolve && info.CurrentEvolutionGrade < info.MaxEvolutionGrade && _Level >= info.MaxLevel;
	}

	#endregion

	#region compose experience

	/// <summary>
	/// Experience to go from level to level + 1: the grade's level-up value times the level.
	/// </summary>
	int LevelNeedExp(int level)
	{
		int perLevel = _ItemTableInfo.LevelupExpValue;
		return Mathf.Max(perLevel, 1) * Mathf.Max(level, 1);
	}

	/// <summary>
	/// Total experience (as _Exp counts it) at which a level starts.
	/// </summary>
	int AccumulateExp(int level)
	{
		int sum = 0;
		for (int k = 1; k < level; ++k)
			sum += LevelNeedExp(k);
		return sum;
	}

	public int CurrentNeedExp
	{
		get { return Mathf.Max(_Exp - AccumulateExp(_Level), 0); }
	}

	public int NextNeedExp
	{
		get { return LevelNeedExp(_Level); }
	}

	public float _CurrentLevelNeedExpRatio
	{
		get { return Mathf.Clamp01((float)CurrentNeedExp / NextNeedExp); }
	}

	/// <summary>
	/// Experience still needed to rise levels levels (no further than the level cap).
	/// </summary>
	public int GetNeedExp(int levels)
	{
		int target = Mathf.Min(_Level + levels, _ItemTableInfo.MaxLevel);
		return Mathf.Max(AccumulateExp(target) - _Exp, 0);
	}

	public int _MaxExp
	{
		get { return Mathf.Max(AccumulateExp(_ItemTableInfo.MaxLevel) - _Exp, 0); }
	}

	public void AddExp(int exp)
	{
		_Exp += exp;
		int maxLevel = _ItemTableInfo.MaxLevel;
		while (_Level < maxLevel && _Exp >= AccumulateExp(_Level + 1))
			++_Level;
	}

	#endregion

	public override ItemBase Clone()
	{
		EquipmentItem clone = new EquipmentItem(_ItemIdx, _ItemSequence, _ItemSerialCode, _ItemCode, _Amount, _Exp, _Level, _EnchantCode,
			_options, _optionChangeCount, _ofWearing);
		clone._visible = _visible;
		return clone;
	}

	public override string ToString()
	{
		return "EquipmentItem(" + _ItemSerialCode + ", " + _ItemCode + ", lv " + _Level + ", +" + _EnchantLevel + ", options {" + string.Join(", ", _options) + "})";
	}
}
