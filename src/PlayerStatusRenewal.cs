/*
 * Keeps a hero's status values. The constructor registers formula objects for totals and fixed
 * base values, then fills current HP and MP from the maxima. Setup overwrites values with the
 * per-character list held by PlayerStatusManager and applies the item active skill. Update
 * periodically compares the local values with that list, restores any that differ and sends one
 * report. Private helpers add item, costume, pet, skill and rune values to status entries by type.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class PlayerStatusRenewal : ObjectStatusRenewal
{
	private const int CriAtkFormulaCode = 800100001;
	private const int SkillCriAtkFormulaCode = 800100002;

	/// <summary>
	/// The applied item active skill code. Its negation is used as the passive id so the passive
	/// can be found and removed when the code changes.
	/// </summary>
	private int _activeSkillCode = 0;

	protected int _characterSeq;
	protected Player _owner;

	
	/// <summary>
	/// Seconds until the next comparison with the manager's list, and the real-time moment it is
	/// due.
	/// </summary>
	private int _checkStatusCycle = 0;
	private float _checkStatusNextTime;
	
	/// <summary>
	/// Set after the first report, so each instance reports at most once.
	/// </summary>
	private bool _hackUser;
	private bool _isClient;
	
	/// <summary>
	/// The defaults are built during construction, so the Player's class values must already be
	/// available.
	/// </summary>
	public PlayerStatusRenewal(int characterSeq, Player owner) : base(owner)
	{
		_characterSeq = characterSeq;
		_owner = owner;
		InitDefualtStatus();
	}

	/// <summary>
	/// Total_ entries get HERO formula objects that compute from the owner. Level_, ParagonLevel_
	/// and Basic_ entries get fixed StatusBase values copied from the owner's class fields.
	/// </summary>
	private void InitDefualtStatus()
	{
		SetStatus(ObjectStatusType.Total_MaxHP,
				  new FORMULA.HERO.Total_MaxHP(_owner));
		SetStatus(ObjectStatusType.Level_MaxHP,
				  new FORMULA.StatusBase(_owner.ClassLevelHp));
		SetStatus(ObjectStatusType.ParagonLevel_MaxHP,
				  new FORMULA.StatusBase(_owner.ClassParagonLevelHp));

		SetStatus(ObjectStatusType.Total_MaxMP,
				  new FORMULA.HERO.Total_MaxMP(_owner));
		SetStatus(ObjectStatusType.Level_MaxMP,
				  new FORMULA.StatusBase(_owner.ClassLevelMp));
		SetStatus(ObjectStatusType.ParagonLevel_MaxMP,
				  new FORMULA.StatusBase(_owner.ClassParagonLevelMp));

		SetStatus(ObjectStatusType.Total_AtkMax,
				  new FORMULA.HERO.Total_AtkMax(_owner));
		SetStatus(ObjectStatusType.Total_AtkMin,
		          new FORMULA.HERO.Total_AtkMin(_owner));
		SetStatus(ObjectStatusType.ParagonLevel_Atk,
				  new FORMULA.StatusBase(_owner.ClassParagonAtk));
	
		SetStatus(ObjectStatusType.Total_Def,
		          new FORMULA.HERO.Total_Def(_owner));
		SetStatus(ObjectStatusType.Level_Def,
		          new FORMULA.StatusBase(_owner.ClassLevelDef));
		SetStatus(ObjectStatusType.ParagonLevel_Def,
		          new FORMULA.StatusBase(_owner.ClassParagonDef));

        
		SetStatus(ObjectStatusType.Total_CriticalProbability,
		          new FORMULA.HERO.Total_CriticalProbability(_owner));
		SetStatus(ObjectStatusType.Basic_CriticalProbability,
		          new FORMULA.StatusBase(_owner.ClassCritical));

		SetStatus(ObjectStatusType.Total_CriticalAtk,
		          new FORMULA.HERO.Total_CriticalAtk(_owner));
		SetStatus(ObjectStatusType.Basic_CriticalAtk,
		          new FORMULA.StatusBase(_owner.ClassCriticalAtk));

		SetStatus(ObjectStatusType.Total_SkillAtk,
		          new FORMULA.HERO.Total_SkillAtk(_owner));
		SetStatus(ObjectStatusType.Basic_SkillAtk,
		          new FORMULA.StatusBase(_owner.ClassSkillAtk));
		
		SetStatus(ObjectStatusType.Total_SkillCriticalProbability,
		          new FORMULA.HERO.Total_SkillCriticalProbability(_owner));
		SetStatus(ObjectStatusType.Total_SkillCriticalAtk,
		          new FORMULA.HERO.Total_SkillCriticalAtk(_owner));
		SetStatus(ObjectStatusType.Basic_SkillCriticalAtk,
		          new FORMULA.StatusBase(_owner.ClassSkillCriticalAtk));

		SetStatus(ObjectStatusType.Total_SkillCoolTime,
		          new FORMULA.HERO.Total_SkillCoolTime(_owner));

		SetStatus(ObjectStatusType.Total_SkillMPCost,
		          new FORMULA.HERO.Total_SkillMPCost(_owner));

		SetStatus(ObjectStatusType.Total_PetUseCoolTime,
		          new FORMULA.HERO.Total_PetUseCoolTime(_owner));

		SetStatus(ObjectStatusType.Total_DownValue,
		          new FORMULA.HERO.Total_DownValue(_owner));
		SetStatus(ObjectStatusType.Total_ObjBreakPower,
		          new FORMULA.HERO.Total_ObjBreakPower(_owner));

		SetStatus(ObjectStatusType.Total_ResAtk,
		          new FORMULA.HERO.Total_ResAtk(_owner));

		SetStatus(ObjectStatusType.Total_TrueDamage,
		          new FORMULA.HERO.Total_TrueDamage(_owner));
		SetStatus(ObjectStatusType.Total_DamageReduction,
		          new FORMULA.HERO.Total_DamageReduction(_owner));

		SetStatus(ObjectStatusType.Total_AttackSpeed,
		          new FORMULA.HERO.Total_AttackSpeed(_owner));
		SetStatus(ObjectStatusType.Basic_AttackSpeed,
		          new FORMULA.StatusBase(_owner.ClassAtkSpeed));

		SetStatus(ObjectStatusType.Total_MoveSpeed,
		          new FORMULA.HERO.Total_MoveSpeed(_owner));
		SetStatus(ObjectStatusType.Basic_MoveSpeed,
		          new FORMULA.StatusBase(_owner.ClassMoveSpeed));

		SetStatus(ObjectStatusType.Total_FeverTime,	
		          new FORMULA.HERO.Total_FeverTime(_owner));
		SetStatus(ObjectStatusType.Basic_FeverTime,
		          new FORMULA.StatusBase(_owner.ClassFeverTime));

		SetStatus(ObjectStatusType.Total_FeverCharge,
		          new FORMULA.HERO.Total_FeverCharge(_owner));
		SetStatus(ObjectStatusType.Basic_FeverCharge,
		          new FORMULA.StatusBase(_owner.ClassFeverCharge));

		SetStatus(ObjectStatusType.Total_MPRecovery,
		          new FORMULA.HERO.Total_MPRecovery(_owner));
		SetStatus(ObjectStatusType.Basic_MPRecovery,
		          new FORMULA.StatusBase(_owner.ClassMPRecovery));

		SetStatus(ObjectStatusType.Total_DownResistance,
		          new FORMULA.HERO.Total_DownResistance(_owner));
		// Down and stun resistance start from a fixed 1.0 instead of a class value.
		SetStatus(ObjectStatusType.Basic_DownResistance,
		          new FORMULA.StatusBase(1.0f));

		SetStatus(ObjectStatusType.Total_OustDistance,
		          new FORMULA.HERO.Total_OustDistance(_owner));
		SetStatus(ObjectStatusType.Basic_OustDistance,
		          new FORMULA.StatusBase(_owner.ClassOustDistance));
		
		SetStatus(ObjectStatusType.Total_OustTime,
		          new FORMULA.HERO.Total_OustTime(_owner));
		SetStatus(ObjectStatusType.Basic_OustTime,
		          new FORMULA.StatusBase(_owner.ClassOustTime));
		
		SetStatus(ObjectStatusType.Total_KnockBackResistance,
					new FORMULA.HERO.Total_KnockBackResistance(_owner));

		SetStatus(ObjectStatusType.Total_StunResistance,
		          new FORMULA.HERO.Total_StunResistance(_owner));
		SetStatus(ObjectStatusType.Basic_StunResistance,
		          new FORMULA.StatusBase(1.0f));

		SetStatus(ObjectStatusType.Total_Vision,
		          new FORMULA.HERO.Total_Vision(_owner));
		SetStatus(ObjectStatusType.Basic_Vision,
		          new FORMULA.StatusBase(_owner.ClassVision));

		SetStatus(ObjectStatusType.Total_ResCriticalProbability,
		          new FORMULA.HERO.Total_ResCriticalProbability(_owner));
		SetStatus(ObjectStatusType.Basic_ResCriticalProbability,
		          new FORMULA.StatusBase(_owner.ClassResCriProbability));

		SetStatus(ObjectStatusType.Total_ResCriticalAtk,
		          new FORMULA.HERO.Total_ResCriticalAtk(_owner));
		SetStatus(ObjectStatusType.Basic_ResCriticalAtk,
		          new FORMULA.StatusBase(_owner.ClassResCriAtk));
		
		SetStatus(ObjectStatusType.Total_ResSkillAtk,
		          new FORMULA.HERO.Total_ResSkillAtk(_owner));
		SetStatus(ObjectStatusType.Basic_ResSkillAtk,
		          new FORMULA.StatusBase(_owner.ClassResSkillAtk));

		SetStatus(ObjectStatusType.Total_ResSkillCriticalAtk,
		          new FORMULA.HERO.Total_ResSkillCriticalAtk(_owner));
		SetStatus(ObjectStatusType.Basic_ResSkillCriticalAtk,
		          new FORMULA.StatusBase(_owner.ClassResSKillCriAtk));
		
		SetStatus(ObjectStatusType.Total_SkillDamageReduction,
		          new FORMULA.HERO.Total_SkillDamageReduction(_owner));
		SetStatus(ObjectStatusType.Basic_SkillDamageReduction,
		          new FORMULA.StatusBase(_owner.ClassSkillDamageReduction));
		
		SetStatus(ObjectStatusType.Total_PetSkillDamageReduction,
		          new FORMULA.HERO.Total_PetSkillDamageReduction(_owner));
		SetStatus(ObjectStatusType.Basic_PetSkillDamageReduction,
		          new FORMULA.StatusBase(_owner.ClassPetSkillDamageReduction));
		
		SetStatus(ObjectStatusType.Total_TrapDamageReduction,
		          new FORMULA.HERO.Total_TrapDamageReduction(_owner));
		SetStatus(ObjectStatusType.Basic_TrapDamageReduction,
		          new FORMULA.StatusBase(_owner.ClassTrapDamageReduction));
		
		// Must run after Total_MaxHP and Total_MaxMP are registered, since current HP and MP start
		// at those maxima.
		SetStatus(ObjectStatusType.CurrentHP,
		          new FORMULA.StatusBase(GetStatus(ObjectStatusType.Total_MaxHP)));

		SetStatus(ObjectStatusType.CurrentMP,
		          new FORMULA.StatusBase(GetStatus(ObjectStatusType.Total_MaxMP)));

		// The integer overload excludes the upper bound, so the first check comes 5 to 14 seconds
		// after construction.
		_checkStatusCycle = Random.Range(5, 15);
		_checkStatusNextTime = Time.realtimeSinceStartup + _checkStatusCycle;
    }
	
	/// <summary>
	/// Refresh is a full Setup, so it also refills HP and MP.
	/// </summary>
	public override void Refresh()
	{
		Setup();
	}

	/// <summary>
	/// Order matters: values are overwritten from the manager's list first, then the active skill
	/// is applied, and HP and MP are refilled from the resulting maxima last.
	/// </summary>
	public override void Setup()
	{
		RefreshStatus();
		SetItemActiveOption();
		SetStatus(ObjectStatusType.CurrentHP, GetStatus(ObjectStatusType.Total_MaxHP));
		SetStatus(ObjectStatusType.CurrentMP, GetStatus(ObjectStatusType.Total_MaxMP));
	}

	public override void Update()
	{
    	base.Update();
		
		// A client instance runs only the base update and never compares values.
		if (_isClient) return;
		
		if (_checkStatusNextTime > Time.realtimeSinceStartup) return;
		
		// A new random 5 to 14 second interval is drawn before the comparison, so checks come at
		// irregular times.
		_checkStatusCycle = Random.Range(5, 15);
		_checkStatusNextTime = Time.realtimeSinceStartup + _checkStatusCycle;
		
		// CheckHack has already restored any differing values by the time it returns true; the
		// flag below only stops repeat reports.
		if (CheckHack() == false)
			return;

		if (_hackUser == true)
			return;
		
		SendLog();
		_hackUser = true;
	}
	
	
	/// <summary>
	/// Sends a crash-style report labelled "Memory Hack" / "Status Change" with the client version
	/// and the device model and OS.
	/// </summary>
	private void SendLog()
	{
		string osType = string.Empty;
		
		ProtocolData req = new ProtocolData(true);
		int characterSeq = 0;
		// The user sequence comes from the current hero in CharacterManager, not from
		// _characterSeq, and is 0 when no hero exists.
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
			characterSeq = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Sequence;

		req.AddData(Constants.Networks.ProtocolKey.UserSeq, characterSeq);
		req.AddData("platform_type", osType);
		req.AddData("cause", "Memory Hack");
		req.AddData("trace", "Status Change");
		req.AddData("version", SingletonGameObjectBase<ClientInfo>.Instance._Version);
		req.AddData("hardware", SystemInfo.deviceModel);
		req.AddData("software", SystemInfo.operatingSystem);
		req.AddData("req", string.Empty);
		req.AddData("res", string.Empty);

		NetworkManager.instance._web.SendCrash(req);
	}

	
	/// <summary>
	/// Returns true when any status in the manager's list differs from the local value. Each
	/// differing entry is removed locally and set again to the manager's value.
	/// </summary>
	private bool CheckHack()
	{
		if (_statusList == null) return false;
		
		Dictionary<ObjectStatusType, Constants.ProtectedfloatVal> statusList = SingletonBase<PlayerStatusManager>.Instance.GetStatusList(_characterSeq);
		if (statusList == null)
			return false;

		float statusValue = 0;
		float serverValue = 0;
		
		bool result = false;
		
		foreach (var status in statusList)
		{
			// Null entries and types this instance does not hold are ignored rather than treated
			// as differences.
			if (status.Value == null)
				continue;
			
			if (_statusList.ContainsKey(status.Key) == false)
				continue;
			
			statusValue = _statusList[status.Key].GetResultToFloat();
			serverValue = status.Value._Value;
			
			// Uses exact float equality, so any difference at all counts.
			if(statusValue == serverValue)
				continue;
			
			// The local entry is removed before being set again, so a formula entry is replaced by
			// the plain value from the list.
			_statusList.Remove(status.Key);
			SetStatus(status.Key, serverValue);
			result = true;
		}
        return result;
	}

	/// <summary>
	/// Writes every non-null value from the manager's list over the local one. Types missing from
	/// the list keep their current entry, and a null list changes nothing.
	/// </summary>
	private void RefreshStatus()
	{
		Dictionary<ObjectStatusType, Constants.ProtectedfloatVal> statusList = SingletonBase<PlayerStatusManager>.Instance.GetStatusList(_characterSeq);
		if (statusList == null)
			return;

		foreach (var status in statusList)
		{
			if (status.Value == null)
				continue;

			SetStatus(status.Key, status.Value._Value);
		}
	}

	public override void SetTestSceneStatus()
	{
    }

	private void SetItemActiveOption()
	{
		// A code of zero or less returns before any change, and an unchanged code is not applied
		// twice.
		int skillCode = SingletonBase<ItemManager>.Instance.GetActiveOptionCode(_characterSeq);
		if (skillCode <= 0)
			return;
		if (_activeSkillCode == skillCode)
			return;
		// Example: switching from code 1200 to 1300 removes passive -1200, then adds passive
		// -1300.
		if (_activeSkillCode > 0)
			_owner.RemovePassiveById(-_activeSkillCode);
		_activeSkillCode = skillCode;
		Passive passive = Passive.MakeInvokeItemActiveSkill(_owner, _activeSkillCode, -_activeSkillCode);
		// When no passive can be made, nothing is added, but the new code is already stored.
		if (passive == null)
			return;
		_owner._MyPassives.Add(passive);
	}

	//아이템
	private void SetItem()
	{
		// Weapon and armor base values are added only when positive. Every option value is added
		// as is, followed by the item manager's passive option totals.
		List<EquipmentItem> equipItemList = SingletonBase<ItemManager>.Instance.GetCharacterEquipItemList(_characterSeq);
		for (int i = 0; i < equipItemList.Count; i++)
		{
			if (equipItemList[i]._Offense > 0)
				AddStatus(ObjectStatusType.Weapon_AtkBasic, equipItemList[i]._Offense);
			if (equipItemList[i]._OffenseMin > 0)
				AddStatus(ObjectStatusType.Weapon_AtkMin, equipItemList[i]._OffenseMin);
			if (equipItemList[i]._OffenseMax > 0)
				AddStatus(ObjectStatusType.Weapon_AtkMax, equipItemList[i]._OffenseMax);
			if (equipItemList[i]._Defense > 0)
				AddStatus(ObjectStatusType.Armor_Def, equipItemList[i]._Defense);
			Dictionary<ObjectStatusType, float> optionlist = equipItemList[i].GetOptionList();
			foreach (var type in optionlist.Keys)
				AddStatus(type, optionlist[type]);
		}
		Dictionary<ObjectStatusType, ItemManager.OptionValue> passiveOptionList = SingletonBase<ItemManager>.Instance.GetPassiveOptionValues();
		if (passiveOptionList == null)
			return;
		foreach (var kvp in passiveOptionList)
			AddStatus(kvp.Key, kvp.Value._total_value);
	}

	//코스튬
	private void SetCostume()
	{
		// A null costume list adds nothing.
		List<EquipmentItem> equipCostumeList = SingletonBase<CostumeManager>.Instance.GetCharacterEquipCostumeList(_characterSeq);
		if (equipCostumeList == null)
			return;
		for (int i = 0; i < equipCostumeList.Count; i++)
		{
			Dictionary<ObjectStatusType, float> optionlist = equipCostumeList[i].GetOptionList();
			foreach (var type in optionlist.Keys)
				AddStatus(type, optionlist[type]);
		}
	}
	
	
	//펫
	private void SetPetPassive()
	{
		Dictionary<ObjectStatusType, float> passives = SingletonGameObjectBase<PetManager>.Instance.GetEquipPetPassiveValues(_characterSeq);
		foreach (var kvp in passives)
		{
			AddStatus(kvp.Key, kvp.Value);
		}
	}
	
	private void SetPetStatConversion()
	{
		Dictionary<ObjectStatusType, float> stats = SingletonGameObjectBase<PetManager>.Instance.GetPetStatConversionValues(_characterSeq);
		foreach (var kvp in stats)
		{
			AddStatus(kvp.Key, kvp.Value);
		}
	}

	private void SetSkillPassive()
	{
		// Skill passive values come as doubles and are narrowed to float before being added.
		Dictionary<ObjectStatusType, double> passives = GameUtil.GetSkillPassives(_characterSeq);
		foreach (var passive in passives)
		{
			AddStatus(passive.Key, System.Convert.ToSingle(passive.Value));
		}
	}
	
	private void SetRuneStat()
	{
		Dictionary<ObjectStatusType, float> stats = SingletonBase<RuneManager>.Instance.GetRuneStatConversionValues(_characterSeq);

		foreach (var kvp in stats)
		{
			AddStatus(kvp.Key, kvp.Value);
		}
	}

}
