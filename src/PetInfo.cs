/*
 * Holds one owned pet's data and derives its stats, skill codes and upgrade checks from the pet's
 * row in the DataTable singleton. Instances come from server dictionaries through CreatePetInfo or
 * CreatePetInfoList, or from the constructors directly. The parameterized constructors first fill
 * code, rank, grade and level, then read skill codes, option values and cooldown, and last assign
 * the level to Health, Mana, Attack and Defense, whose private setters turn it into a stored stat.
 * Setting PetExp recomputes the level through PetManager, and PetEquipSlot keeps _bEquip in step
 * with the slot. The check methods compare the hero's gold, hero coin and items against table
 * costs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using OBTARIX;
using ExtensionMethod;

public class PetInfo
{
    public int	_petSeq = 0;
    public int	_petCode = 0;
    public int	_petLevel = 0;
    /// <summary>
    /// Change this through PetExp so that _petLevel follows it.
    /// </summary>
    private int	_petExp = 0;
    public int  _petRank = 0;
	public int  _petGrade = 0;
    public int	_petPieceCount = 0;
	public bool _bEquip = false;
    /// <summary>
    /// A zero-based slot, where -1 means unequipped; write it through PetEquipSlot so that _bEquip
    /// follows.
    /// </summary>
    private int	_equipSlot = -1;
    /// <summary>
    /// These cached stats are written only through the private setters of Health, Mana, Attack and
    /// Defense.
    /// </summary>
    private int _health;
    private int _mana;
    private int _attack;
    private int _defense;
	
	public int	_activeSkillCode = 0;
    public int _activeSkillCoolTime = 0;
	public int	_buffSkillCode = 0;
	public int	_buffSkillValue = 0;
  	/// <summary>
  	/// Sized by PetManager's counts; SetSkillCode and SetOptionSkillValue fill them from one-based
  	/// table keys.
  	/// </summary>
  	public int[]	_passiveSkillCode = new int[PetManager.MaxPassiveCount];
  	public int[]	_passiveSkillValue = new int[PetManager.MaxPassiveCount];
  	public float[]	_optionSkillValue = new float[PetManager.MaxOptionCount];

    /// <summary>
    /// Read from the pet_type column in the parameterized constructors, and UnDefined for the test
    /// pet.
    /// </summary>
    public enumPetType _petType { get; private set; }

    public int Health
    {
        get { return _health; }
        // The value assigned is a level, not a stat: the stored health is min + add * (level -
        // 1)^pow, rounded. For example, min 100, add 20, pow 1 and level 3 give 100 + 20 * 2 =
        // 140.
        private set 
        {
            int level = value;
            float min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_hp_value");
            float add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_hp_value2");
            float pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_hp_value3");

            int health = Mathf.RoundToInt(min + add * Mathf.Pow(level-1, pow));

            _health = health;
        }
    }

    public int Mana
    {
        get { return _mana; }
        // Same level-based formula as Health, using the mp columns.
        private set
        {
            int level = value;

            float min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_mp_value");
            float add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_mp_value2");
            float pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_mp_value3");

            int mana = Mathf.RoundToInt(min + add * Mathf.Pow(level-1, pow));

            _mana = mana;
        }
    }

    public int Attack
    {
        get { return _attack; }
        // Same level-based formula as Health, using the atk columns, with no grade bonus, unlike
        // GetPetAtk.
        private set 
        {
            int level = value;

            float min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_atk_value");
            float add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_atk_value2");
            float pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_atk_value3");

            int attack = Mathf.RoundToInt(min + add * Mathf.Pow(level-1, pow));

            _attack = attack;
        }
    }

    public int Defense
    {
        get { return _defense; }
        // Same level-based formula as Health, using the def columns.
        private set 
        {
            int level = value;

            float min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_def_value");
            float add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_def_value2");
            float pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_def_value3");

            int defense = Mathf.RoundToInt(min + add * Mathf.Pow(level-1, pow));

            _defense = defense;
        }
    }
	
	public static PetInfo CreatePetInfo(Dictionary<string, object> dic)
    {
		// Dictionaries with pet_seq take seq, code and pet_equip as the slot unchanged, and leave
		// exp, grade and pieces at zero. Otherwise the idx, code, exp, enchant, piece and slot
		// keys are used, and the slot shifts from one-based to zero-based, so slot 1 becomes 0 and
		// a missing slot becomes -1. Any other missing key gives 0.
		if (dic.ContainsKey("pet_seq"))
			return new PetInfo(
					(dic.ContainsKey("pet_seq"))?Convert.ToInt32(dic["pet_seq"]):0, 
					(dic.ContainsKey("pet_code"))?Convert.ToInt32(dic["pet_code"]):0, 
					0, 0, 0, 
					(dic.ContainsKey("pet_equip")) ?Convert.ToInt32(dic["pet_equip"]):-1
				);
        else
			return new PetInfo(
		            (dic.ContainsKey("idx")) ? Convert.ToInt32(dic["idx"]) : 0, 
					(dic.ContainsKey("code")) ? Convert.ToInt32(dic["code"]) : 0, 
					(dic.ContainsKey("exp")) ? Convert.ToInt32(dic["exp"]) : 0, 
					(dic.ContainsKey("enchant")) ? Convert.ToInt32(dic["enchant"]) : 0, 
					(dic.ContainsKey("piece")) ? Convert.ToInt32(dic["piece"]) : 0, 
					(dic.ContainsKey("slot")) ? (Convert.ToInt32(dic["slot"]) - 1) : -1
				);
	}

    /// <summary>
    /// Unlike CreatePetInfo, every key must be present or the dictionary indexer throws; entries
    /// that are not string-to-object dictionaries are skipped.
    /// </summary>
    public static List<PetInfo> CreatePetInfoList(ArrayList petInfoList, ref List<int> equipedSeqs)
    {
        List<PetInfo> list = new List<PetInfo>();
        for (int i = 0; i < petInfoList.Count; ++i)
        {
            Dictionary<string, object> dic = petInfoList[i] as Dictionary<string,object>;
            if (dic == null)
                continue;

            int petSeq = Convert.ToInt32(dic["idx"]);
            int petCode = Convert.ToInt32(dic["code"]);
            int petExp = Convert.ToInt32(dic["exp"]);
            int petGrade = Convert.ToInt32(dic["enchant"]);
            int equipSlot = Convert.ToInt32(dic["slot"]) - 1;
            int pieceCount = Convert.ToInt32(dic["piece"]);
            PetInfo petInfo = new PetInfo(petSeq, petCode, petExp, petGrade, pieceCount, equipSlot);
            if (petInfo == null)
                continue;

            list.Add(petInfo);
            // When equipedSeqs is given, each equipped pet's slot is rewritten to its position in
            // that list. For example, pets with server slots 3 and 1 become slots 0 and 1 in list
            // order. The list is appended to, never cleared.
            if (equipedSeqs != null && petInfo._bEquip == true)
            {
                petInfo._equipSlot = equipedSeqs.Count;
                equipedSeqs.Add(petInfo._petSeq);
            }
        }
        return list;
    }
	
	public PetInfo()
	{
		//저장 안되는 테스트용 펫을 생성하기 위한 기본 함수
        _petSeq = 0;
		_petCode = 0;
		_activeSkillCode = 0;
		_petLevel = 0;
		_petRank = 0;
		_petGrade = 0;
		_petPieceCount = 0;
		// Setting the slot through PetEquipSlot also sets _bEquip to false.
		PetEquipSlot = -1;
        _petType = enumPetType.UnDefined;
        // These setters still query the table, with _petCode 0 and level 0.
        Health = 0;
        Mana = 0;
        Attack = 0;
        Defense = 0;
	}
	
	/// <summary>
	/// Builds a level-1, unequipped pet with rank and grade both zero.
	/// </summary>
	public PetInfo(int petSeq, int petCode, bool bEquip = false, int pieceCount = 0)
	{
		_petSeq = petSeq;
		_petCode = petCode;
		_petLevel = 1;
		_petRank = 0;
		_petGrade = 0;
		_petPieceCount = pieceCount;
		PetEquipSlot = -1;
		SetSkillCode();
		SetOptionSkillValue();
        ReSetActiveSkillCoolTime();
        // _petCode and _petLevel must already be set here, because the stat setters below read
        // them.
        _petType = (enumPetType)(System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_type");

        Health = _petLevel;
        Mana = _petLevel;
        Attack = _petLevel;
        Defense = _petLevel;
    }

    public PetInfo(int petSeq, int petCode, int petExp, int petGrade = 0, int petPieceCount = 0, int equipSlot = -1)
    {
        _petSeq = petSeq;
        _petCode = petCode;
        // Rank is this code minus the table's original_pet_code; for example, 5003 - 5000 gives
        // rank 3.
        _petRank = petCode - (int)SingletonGameObjectBase<DataTable>.Instance.GetData(petCode, "original_pet_code");
        _petGrade = petGrade;
        _petPieceCount = petPieceCount;
        // PetExp also fills _petLevel, which the stat setters below depend on, so this line must
        // come before them.
        PetExp = petExp;
        PetEquipSlot = equipSlot;
        SetSkillCode();
        SetOptionSkillValue();
        ReSetActiveSkillCoolTime();
        _petType = (enumPetType)(System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_type");

        Health = _petLevel;
        Mana = _petLevel;
        Attack = _petLevel;
        Defense = _petLevel;
    }

    public int PetExp
    {
        get { return _petExp; }
        set
        {
            _petExp = value;
            // The level is derived from total exp through PetManager.
            _petLevel = SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(value);
        }
    }

    public int PetEquipSlot
	{
		get{return _equipSlot;}
		set{
			_equipSlot = value;
			// Any value above -1 marks the pet as equipped.
			_bEquip = (value > -1)? true: false;
		}
	}
	
	public Color GradeColor()
	{
		// The colour depends on rank, not on grade.
		return UIConstants.UIConst.GetPetGradeColor(_petRank,true);
	}

	public bool IsPetSummon
	{
		// Any grade above zero counts as summoned, which IsLevelUpAble requires.
		get { return (_petGrade > 0);}
	}
	
    private void SetSkillCode() {
		// Passive keys are one-based, so index 0 reads passive1_code.
		_activeSkillCode = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "active_skill_code");
		_buffSkillCode = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "buff_skill_code");

		StringBuilder sb = new StringBuilder();

		for(int i = 0; i < PetManager.MaxPassiveCount; ++i)
		{
			// Concat empties sb after building each key, so the same builder serves every pass.
			_passiveSkillCode[i] = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, sb.Concat("passive", i + 1, "_code"));
		}
		sb.Length = 0;
	}
	
	private void SetOptionSkillValue()
	{
		StringBuilder sb = new StringBuilder();
				
		for(int i = 0; i < PetManager.MaxOptionCount; ++i)
		{
			// These keys start at option1_value, separate from the option0_value that
			// GetPetConversion reads.
			_optionSkillValue[i] = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, sb.Concat("option", i + 1, "_value"));
		}
		sb.Length = 0;		
	}

    public void ReSetActiveSkillCoolTime()
	{
		// The cooldown changes only for a positive code the table has; otherwise the earlier value
		// stays, which is 0 on a new instance.
		if(_activeSkillCode > 0 && SingletonGameObjectBase<DataTable>.Instance.HasCode(_activeSkillCode) == true)
		{
			_activeSkillCoolTime = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_activeSkillCode, "cooltime_value");			
		}
	}
	
	public bool IsLevelUpAble()
	{
		// Returns true when the whole stack of one exp item type would exceed the exp still needed
		// for the next level.
		if(!IsPetSummon)
			return false;
		
		// A pet cannot pass the hero's level, and equal levels already return false.
		int playerLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
		
		if(playerLevel <= _petLevel)
			return false;
		
		for(int i = 0; i < PetManager.MaxExpItemSlotCount; ++i)
		{
			// Exp items use consecutive codes starting at 100250001, one per slot index.
			int code = 100250001 + i;
			ItemBase itembase = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, code);
			
			if(itembase == null)
				continue;
			
			int		count = itembase._Amount;
			float	exp =  (float)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "use_value");
				
			int curExp  = SingletonGameObjectBase<PetManager>.Instance.GetPetCurExpFromTotalExp(PetExp);
            int nextExp = SingletonGameObjectBase<PetManager>.Instance.GetPetExpForNextLevelFromExp(PetExp);
			int remainExp = nextExp-curExp;
			// For example, with current 40 and next 100, remainExp is 60, and 5 items of 20 exp
			// give 100, which exceeds it, so the method returns true.
			int itemExp = (int)(count*exp);
			// When remainExp exactly equals itemExp, the check fails and the next item is tried.
			if(remainExp > 0 && remainExp < itemExp)
				return true;
		}
		
		return false;
	}

    public bool IsEvolveEnable(bool isCheckMtrl = false)
    {
        // Rank 10 or above can never evolve.
        if (_petRank >= 10) return false;

        // Gold and hero coin are checked only when isCheckMtrl is set; the materials below are
        // checked in every case.
        if (isCheckMtrl)
        {
            int curValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;
            int nextValue = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "evolve_price_gold");
            if (curValue < nextValue)
                return false;

            curValue = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value;
            nextValue = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "evolve_price_herocoin");
            if (curValue < nextValue)
                return false;
        }

        // Each material slot must hold a positive amount of at least the required count. A missing
        // item or a zero amount fails even if the required count is zero.
        for (int i = 0; i < PetManager.MaxEvolveMaterialCount; ++i)
        {
            StringBuilder sb = new StringBuilder();
            // Concat empties sb, so it can build the matching count key below.
            string key = sb.Concat("evolve_material_item", i + 1, "_code");
            int itemCode = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, key);
            ItemBase itemBase = SingletonBase<ItemManager>.Instance.FindItem(
                                SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
            if (itemBase == null)
                return false;

            int curValue = itemBase._Amount;
            if (curValue <= 0) return false;

            int nextValue = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, sb.Concat("evolve_material_item", i + 1, "_count"));
            if (curValue < nextValue)
                return false;
        }
        return true;
    }

    public bool IsReinforceEnable()
    {
        // Grade 5 is the highest grade.
        if (_petGrade >= 5) return false;

        // The target grade is one above the current grade, or start_grade for an ungraded pet. For
        // example, grade 2 checks need_piece3_count.
        int startGrade = (_petGrade > 0)? _petGrade+1: Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "start_grade"));

        string strKey = "need_piece" + startGrade + "_count";
        int nextValue = (System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, strKey);
        if (_petPieceCount >= nextValue)
            return true;

        return false;
    }
	
	public int GetPetAtk(bool isNextLevel = false)
	{
		// Negative levels clamp to 0, and isNextLevel previews the stat one level up.
		int petLevel = (_petLevel < 0)? 0: (isNextLevel)? _petLevel + 1: _petLevel;
		float	min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_atk_value");
		float	per = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "star_value");
		float	add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_atk_value2");
		float	pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_atk_value3");
        int     grade = _petGrade <=0? (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "start_grade"): _petGrade;
        
        // Each grade above 1 adds min * (star_value - 1). For example, min 100, star 1.1, grade 3,
        // add 10, pow 1 and level 5 give 100 + 20 + 40 = 160.
        float   atk = min + (min * (per - 1.0f)) * (grade - 1) + add * Mathf.Pow(petLevel - 1, pow);

        return Mathf.RoundToInt(atk);
	}
	
	public int GetPetDef(bool isNextLevel = false)
	{
		// Same grade and level formula as GetPetAtk, using the def columns.
		int petLevel = (_petLevel < 0)? 0: (isNextLevel)? _petLevel + 1: _petLevel;
		float	min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_def_value");
		float	per = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "star_value");
		float	add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_def_value2");
		float	pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_def_value3");
        int     grade = _petGrade <= 0 ? (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "start_grade") : _petGrade;
        
        float   def = min + (min * (per - 1.0f)) * (grade - 1) + add * Mathf.Pow(petLevel - 1, pow);

        return Mathf.RoundToInt(def);
	}
	
	public int GetPetHealth(bool isNextLevel = false)
	{
		// Same grade and level formula as GetPetAtk, using the hp columns.
		int		petLevel = (_petLevel < 0)? 0: (isNextLevel)? _petLevel + 1: _petLevel;
		float	min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_hp_value");
        float per = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "star_value");
		float	add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_hp_value2");
		float	pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_hp_value3");
        int     grade = _petGrade <= 0 ? (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "start_grade") : _petGrade;

        float hp = min + (min * (per - 1.0f)) * (grade - 1) + add * Mathf.Pow(petLevel - 1, pow);

        return Mathf.RoundToInt(hp);
	}
	public int GetPetMana(bool isNextLevel = false)
	{
		// Same grade and level formula as GetPetAtk, using the mp columns.
		int		petLevel = (_petLevel < 0)? 0: (isNextLevel)? _petLevel + 1: _petLevel;
		float	min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_mp_value");
        float per = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "star_value");
		float	add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_mp_value2");
		float	pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "pet_mp_value3");
        int     grade = _petGrade <= 0 ? (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "start_grade") : _petGrade;

        float mp = min + (min * (per - 1.0f)) * (grade - 1) + add * Mathf.Pow(petLevel - 1, pow);

        return Mathf.RoundToInt(mp);
		
	}
		
	public int GetPetConversion(bool isNextLevel = false)
	{
		float option0 = 0;
		float option1 = 0;
		float option2 = 0;
		
		int	pCode = _petCode;
		
		// Ungraded pets use start_grade.
		int _grade = (_petGrade <= 0)? (int)SingletonGameObjectBase<DataTable>.Instance.GetData(pCode, "start_grade") : _petGrade;

		// With isNextLevel, any grade below 4 becomes 4, so the else branch only raises grade 4 to
		// 5.
		if(_grade < 4 && isNextLevel)
		{
		    _grade = 4;
		}
		else if(_grade < 5 && isNextLevel)
		{
		    _grade = 5;		    
		}		
		
		option0	= (float)SingletonGameObjectBase<DataTable>.Instance.GetData(pCode, "option0_value");
		// option1 counts from grade 4 and option2 from grade 5, and the sum is truncated. For
		// example, grade 4 with values 10, 5 and 3 gives 15.
		option1	= (_grade >= 4)? (float)SingletonGameObjectBase<DataTable>.Instance.GetData(pCode, "option1_value"): 0;
		option2	= (_grade >= 5)? (float)SingletonGameObjectBase<DataTable>.Instance.GetData(pCode, "option2_value"): 0;
		return (int)(option0 + option1 + option2);
	}
		
    /// <summary>
    /// Reads the codes from the table in slot order instead of using _passiveSkillCode.
    /// </summary>
    public List<int> GetPassiveCodes()
    {
        List<int> passiveCodes = new List<int>();

        for (int i = 0; i < PetManager.MaxPassiveCount; ++i)
        {
            passiveCodes.Add((System.Int32)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "passive" + (i + 1) + "_code"));
        }
        
        return passiveCodes;
    }

	public float GetPassiveValueWithIndex(int index)
	{
		double value = 0;
		int passiveCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_petCode, "passive" + (index + 1) + "_code");			
		int calcType = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value_type");
		float	min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value");
		float	add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value2");
		float	pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value3");
			
		// Strength grows with rank as min + add * rank^pow, rounded to whole numbers for type 1
		// and to four decimals otherwise.
		value = min + add * Mathf.Pow(_petRank, pow);
		value = System.Math.Round(value, (calcType == 1) ? 0 : 4);			
        
        // Values that are not type 1 are scaled by 100; for example, 0.12345 rounds to 0.1235 and
        // returns 12.35.
        return (calcType == 1) ? (float)value : (float)value * 100;
	}
	/// <summary>
	/// Same computation as GetPassiveValueWithIndex, starting from a passive code, but with no
	/// scaling by 100.
	/// </summary>
	public float GetPassiveValueWithPassiveCode(int passiveCode)
	{
		double value = 0;
		int calcType = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value_type");
		float min = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value");
		float add = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value2");
		float pow = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(passiveCode, "buff_value3");
			
		value = min + add * Mathf.Pow(_petRank, pow);
        value = System.Math.Round(value, (calcType == 1) ? 0 : 4);
        return (float)value;
	}
}
