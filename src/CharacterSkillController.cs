using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The skills of one hero, keyed by skill sequence. Temporary skills (negative sequences, given by
/// quests) are kept locally and never sent to the server. Slot changes are collected and sent
/// together by SendEquipChangedSkillProtocol.
/// </summary>
public class CharacterSkillController
{
	private Dictionary<int, CharacterSkill> _skills = new Dictionary<int, CharacterSkill>();

	//! 장착 정보가 바뀐, 서버에 보낼 스킬 시퀀스들.
	private List<int> _equipChangedSeqs = new List<int>();

	#region Get
	public bool IsExsitSkill(int skillSeq)
	{
		return _skills.ContainsKey(skillSeq);
	}

	public CharacterSkill GetSkill(int skillSeq)
	{
		CharacterSkill skill = null;
		_skills.TryGetValue(skillSeq, out skill);
		return skill;
	}

	public CharacterSkill FindSkill(int skillCode)
	{
		foreach (CharacterSkill skill in _skills.Values)
		{
			if (skill._Code == skillCode)
				return skill;
		}
		return null;
	}

	/// <summary>
	/// Finds the learned skill that skillCode evolved into or from: same class skill number.
	/// </summary>
	public CharacterSkill FindOrizinSkill(int skillCode)
	{
		CharacterSkill find = new CharacterSkill(0, skillCode, 0, 0);
		int number = find.GetSkillNumber();
		foreach (CharacterSkill skill in _skills.Values)
		{
			if (skill._Sequence > 0 && (skill._Code == skillCode || (number != 0 && skill.GetSkillNumber() == number)))
				return skill;
		}
		return null;
	}

	public List<CharacterSkill> GetSkillList()
	{
		return new List<CharacterSkill>(_skills.Values);
	}

	/// <summary>
	/// The learned skills, without the temporary ones.
	/// </summary>
	public List<CharacterSkill> GetActiveSkillList()
	{
		List<CharacterSkill> list = new List<CharacterSkill>();
		foreach (CharacterSkill skill in _skills.Values)
		{
			if (skill._Sequence > 0)
				list.Add(skill);
		}
		return list;
	}

	/// <summary>
	/// The equipped skills in slot order.
	/// </summary>
	public List<CharacterSkill> GetEquipedActiveSkillList()
	{
		List<CharacterSkill> list = new List<CharacterSkill>();
		foreach (CharacterSkill skill in _skills.Values)
		{
			if (skill._IsEquip)
				list.Add(skill);
		}
		list.Sort(new SortEquipIndexCharacterSkill());
		return list;
	}

	/// <summary>
	/// The skills the actor uses: the equipped ones, temporary ones included.
	/// </summary>
	public List<CharacterSkill> GetApplySkillList()
	{
		return GetEquipedActiveSkillList();
	}

	public int GetEquipSkillSeq(int equipIndex)
	{
		CharacterSkill skill = GetEquipedSkill(equipIndex);
		return skill != null ? skill._Sequence : 0;
	}

	private CharacterSkill GetEquipedSkill(int equipIndex)
	{
		foreach (CharacterSkill skill in _skills.Values)
		{
			if (skill._IsEquip && skill._EquipIndex == equipIndex)
				return skill;
		}
		return null;
	}
	#endregion

	#region Set
	/// <summary>
	/// A skill with a known sequence replaces the old one (level up, evolution).
	/// </summary>
	public void AddSkill(CharacterSkill skill)
	{
		if (skill == null)
			return;

		_skills[skill._Sequence] = skill;
	}

	public void SetSkillList(Dictionary<int, CharacterSkill> skillList)
	{
		ClearSkill();
		foreach (KeyValuePair<int, CharacterSkill> pair in skillList)
		{
			_skills[pair.Key] = pair.Value;
		}
	}

	public void RemoveSkill(int skillSeq)
	{
		_skills.Remove(skillSeq);
		_equipChangedSeqs.Remove(skillSeq);
	}

	public void ClearSkill()
	{
		_skills.Clear();
		_equipChangedSeqs.Clear();
	}

	/// <summary>
	/// Sets the slot of a skill as the server knows it; nothing is sent.
	/// </summary>
	public void SetEquipSkill(int skillSeq, bool equiped, int equipIndex)
	{
		CharacterSkill skill = GetSkill(skillSeq);
		if (skill == null)
			return;

		skill.SetEquip(equiped);
		skill.SetEquipSlot(equipIndex);
	}

	/// <summary>
	/// Puts a skill in a slot; the skill that held the slot is taken out.
	/// </summary>
	public void EquipSkill(int skillSeq, bool equiped, int equipIndex)
	{
		CharacterSkill skill = GetSkill(skillSeq);
		if (skill == null)
			return;

		if (equiped)
		{
			CharacterSkill old = GetEquipedSkill(equipIndex);
			if (old != null && old != skill)
			{
				UnequipSkill(equipIndex);
			}
		}

		skill.SetEquip(equiped);
		skill.SetEquipSlot(equipIndex);
		MarkEquipChanged(skill);
	}

	public void ConfirmChioseSkill(int skillSeq, int equipIndex)
	{
		EquipSkill(skillSeq, true, equipIndex);
	}

	/// <summary>
	/// Empties a slot; a temporary skill taken out is dropped.
	/// </summary>
	public void UnequipSkill(int equipIndex)
	{
		CharacterSkill skill = GetEquipedSkill(equipIndex);
		if (skill == null)
			return;

		skill.SetEquip(false);
		if (skill._Sequence < 0)
		{
			RemoveSkill(skill._Sequence);
			return;
		}
		MarkEquipChanged(skill);
	}

	private void MarkEquipChanged(CharacterSkill skill)
	{
		if (skill._Sequence > 0 && !_equipChangedSeqs.Contains(skill._Sequence))
		{
			_equipChangedSeqs.Add(skill._Sequence);
		}
	}

	/// <summary>
	/// Sends the slots changed since the last call.
	/// </summary>
	public void SendEquipChangedSkillProtocol()
	{
		if (_equipChangedSeqs.Count == 0)
			return;

		ArrayList changeSkills = new ArrayList();
		for (int i = 0; i < _equipChangedSeqs.Count; ++i)
		{
			CharacterSkill skill = GetSkill(_equipChangedSeqs[i]);
			if (skill == null)
				continue;

			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("skill_idx", skill._Sequence);
			data.Add("equip", skill._IsEquip);
			data.Add("equip_slot", skill._EquipIndex);
			changeSkills.Add(data);
		}
		_equipChangedSeqs.Clear();

		ProtocolManager.Instance.skillProtocol.RequestEquipSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, changeSkills);
	}
	#endregion

	#region Learn, level up, evolve
	// 스킬 학습, 레벨업, 진화: 비용이 부족하면 보내지 않고 false.
	public bool LearnSkill(int skillSeq, int skillCode, int gold, int gem, System.Action<bool> afterAction = null)
	{
		if (!IsEnoughPrice(gold, gem))
			return false;

		ProtocolManager.Instance.skillProtocol.RequestLearnSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode, afterAction);
		return true;
	}

	public bool LevelUpSkill(int skillCode, SkillPractice type, int gold, int gem, System.Action<bool> afterAction = null)
	{
		if (FindSkill(skillCode) == null || !IsEnoughPrice(gold, gem))
			return false;

		ProtocolManager.Instance.skillProtocol.RequestLevelUpSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode, type, afterAction);
		return true;
	}

	public bool EvolveSkill(int skillCode, int gold, int gem, System.Action<bool> afterAction = null)
	{
		if (FindSkill(skillCode) == null || !IsEnoughPrice(gold, gem))
			return false;

		ProtocolManager.Instance.skillProtocol.RquestEvolveSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode, afterAction);
		return true;
	}

	private bool IsEnoughPrice(int gold, int gem)
	{
		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero != null && hero._Info._Gold._Value < gold)
		{
			UISystemPopUp.ShowNotEnoughGold(null);
			return false;
		}

		if (gem > 0 && GameInfo.Instance._userInfo._Gem._Value < gem)
		{
			UISystemPopUp.ShowNotEnoughGem(null);
			return false;
		}
		return true;
	}
	#endregion
}
