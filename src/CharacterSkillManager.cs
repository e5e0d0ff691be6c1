/*
 * Holds one CharacterSkillController per character sequence and forwards skill queries, equipment
 * changes, and learn, level-up and evolve requests to the controller for the given sequence.
 * GetSkillController creates an empty controller on first use, so any call routed through it
 * registers a controller for a sequence it has not seen before, even a read-only call. Server
 * skill data arrives as an ArrayList of key-value dictionaries, and SetSkillList turns it into
 * CharacterSkill objects before replacing the controller's list. RemoveNonHeroSkillAll keeps only
 * the logged-in hero's controller, whose sequence it reads from CharacterManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterSkillManager : SingletonBase<CharacterSkillManager>
{
    /* 캐릭터 스킬의 컨트롤이 복잡해짐에 따라 캐릭터 별로 조종하게.*/
    private Dictionary<int, CharacterSkillController> _heroSkillList = new Dictionary<int, CharacterSkillController>();

    #region Get
    /// <summary>
    /// Only looks up the sequence; unlike the other accessors it never creates a controller.
    /// </summary>
    public bool IsExistSkillController(int heroSeq)
    {
        return _heroSkillList.ContainsKey(heroSeq);
    }
    /// <summary>
    /// Works as get-or-create: an unknown sequence gets a fresh empty controller, and that
    /// controller stays registered afterwards.
    /// </summary>
    public CharacterSkillController GetSkillController(int heroSeq)
    {
        if (IsExistSkillController(heroSeq) == false)
            _heroSkillList.Add(heroSeq, new CharacterSkillController());
        return _heroSkillList[heroSeq];
    }
    public bool IsExistSkill(int heroSeq, int skill)
    {
        return GetSkillController(heroSeq).IsExsitSkill(skill);
    }
    public void AddSkill(int heroSeq, CharacterSkill skill)
    {
        GetSkillController(heroSeq).AddSkill(skill);
    }
    public CharacterSkill GetSkill(int heroSeq, int skillSeq)
    {
        return GetSkillController(heroSeq).GetSkill(skillSeq);
    }
    /// <summary>
    /// Returns the matched skill's sequence, or 0 when the controller finds none, so callers must
    /// treat 0 as not found.
    /// </summary>
    public int GetOrizinSkill(int heroSeq, int skillCode)
    {
        CharacterSkill result = GetSkillController(heroSeq).FindOrizinSkill(skillCode);
        return result != null ? result._Sequence : 0;
    }
    /// <summary>
    /// Returns the sequence number of the skill that FindSkill matches for skillCode, or 0 when
    /// there is no match.
    /// </summary>
    public int GetSkillCode(int heroSeq, int skillCode)
    {
        CharacterSkill result = GetSkillController(heroSeq).FindSkill(skillCode);
        return result != null ? result._Sequence : 0;
    }
    public CharacterSkill FindSkill(int heroSeq, int skillCode)
    {
        CharacterSkill result = GetSkillController(heroSeq).FindSkill(skillCode);
        return result != null ? result : null;
    }
    public List<CharacterSkill> GetSkillList(int heroSeq)
    {    
        return GetSkillController(heroSeq).GetSkillList();
    }
    public List<CharacterSkill> GetEquipSkillList(int heroSeq)
    {
        return GetSkillController(heroSeq).GetEquipedActiveSkillList();
    }
    /// <summary>
    /// Maps the equipped active skills to their codes while keeping the controller's list order.
    /// </summary>
    public List<int> GetEquipSkillCodeList(int heroSeq)
    {
        List<int> equipSkillCodeList = new List<int>();
        List<CharacterSkill> equipedSkillList = GetEquipSkillList(heroSeq);
        for (int i = 0; i < equipedSkillList.Count; ++i)
        {
            equipSkillCodeList.Add(equipedSkillList[i]._Code);
        }
        return equipSkillCodeList;
    }
    public void SetSkillList(int heroSeq, Dictionary<int, CharacterSkill> skillList)
    {
        GetSkillController(heroSeq).SetSkillList(skillList);
    }
    /// <summary>
    /// Each element must be a Dictionary&lt;string, object&gt; with skill_idx, skill_code,
    /// skill_level, equip and equip_slot. Non-dictionary elements are skipped silently, and
    /// dictionaries missing any key are logged and skipped. After the loop, the controller's list
    /// is replaced, even if nothing was parsed.
    /// </summary>
    public void SetSkillList(int heroSeq, ArrayList skillsArray)
    {
        Dictionary<int, CharacterSkill> skillList = new Dictionary<int, CharacterSkill>();
        for (int i = 0; i < skillsArray.Count; ++i)
        {
            Dictionary<string, object> idata = skillsArray[i] as Dictionary<string, object>;
            if (idata == null) continue;
            if (idata.ContainsKey("skill_idx") == false ||
                idata.ContainsKey("skill_code") == false ||
                idata.ContainsKey("skill_level") == false ||
                idata.ContainsKey("equip") == false ||
                idata.ContainsKey("equip_slot") == false)
            {
                Debug.LogError(GetType().Name + " ReceiveInformLoginCharacter() : unexceptable skill containsKey " + CharacterManager.Instance._HeroSeq);
                continue;
            }
            // CharacterSkill is built from a positional ArrayList, so the values are added in a
            // fixed order: sequence, code, level, equipped flag, slot.
            ArrayList skillInfo = new ArrayList();
            // If a value cannot be converted, System.Convert throws, and that aborts the whole
            // list before the controller is updated.
            int skillSeq = System.Convert.ToInt32(idata["skill_idx"]);
            int skillCode = System.Convert.ToInt32(idata["skill_code"]);
            int skillLevel = System.Convert.ToInt32(idata["skill_level"]);
            bool equiped = System.Convert.ToBoolean(idata["equip"]);
            int equipedIndex = System.Convert.ToInt32(idata["equip_slot"]);
            skillInfo.Add(skillSeq);
            skillInfo.Add(skillCode);
            skillInfo.Add(skillLevel);
            skillInfo.Add(equiped);
            skillInfo.Add(equipedIndex);
            CharacterSkill newSkill = new CharacterSkill(skillInfo);
            // When two entries share a sequence, the first one is kept and later ones are dropped.
            if (skillList.ContainsKey(newSkill._Sequence) == false)            
                skillList.Add(newSkill._Sequence, newSkill);        
        }
        GetSkillController(heroSeq).SetSkillList(skillList);
    }
    public void SetEquipSkill(int heroSeq, int skillSeq, bool equiped, int equipIndex)
    {
        GetSkillController(heroSeq).SetEquipSkill(skillSeq, equiped, equipIndex);
    }
    public int GetEquipSkillSeq(int heroSeq, int equipIndex)
    {
        return GetSkillController(heroSeq).GetEquipSkillSeq(equipIndex);
    }
    public void ConfirmChoiseSkill(int heroSeq, int skillSeq, int equipIndex)
    {
        GetSkillController(heroSeq).ConfirmChioseSkill(skillSeq, equipIndex);
    }
    public void EquipSkill(int heroSeq, int skillSeq, bool equiped, int equipIndex)
    {
        GetSkillController(heroSeq).EquipSkill(skillSeq, equiped, equipIndex);
    }
    public void UnequipSkill(int heroSeq, int equipedIndex)
    {
        GetSkillController(heroSeq).UnequipSkill(equipedIndex);
    }
    /// <summary>
    /// Always sends through the logged-in hero's controller, creating it if it is missing.
    /// </summary>
    public void SendEquipChangedSkillProtocol()
    {
        GetSkillController(CharacterManager.Instance._HeroSeq).SendEquipChangedSkillProtocol();
    }

    // 스킬 학습, 레벨업, 진화
    public bool LearnSkill(int heroSeq, int skillSeq, int skillCode, int gold, int gem, System.Action<bool> afterAction = null)
    {
        return GetSkillController(heroSeq).LearnSkill(skillSeq, skillCode, gold, gem, afterAction);
    }
    public bool LevelUpSkill(int heroSeq, int skillCode, SkillPractice type, int gold, int gem, System.Action<bool> afterAction = null)
    {
        return GetSkillController(heroSeq).LevelUpSkill(skillCode, type, gold, gem, afterAction);
    }
    public bool EvolveSkill(int heroSeq, int skillCode, int gold, int gem, System.Action<bool> afterAction = null)
    {
        return GetSkillController(heroSeq).EvolveSkill(skillCode, gold, gem, afterAction);
    }

    /// <summary>
    /// Keys are collected first, because removing from the dictionary while enumerating it would
    /// make MoveNext throw. Each controller is cleared before its entry is removed.
    /// </summary>
    public void RemoveNonHeroSkillAll()
    {
        List<int> removes = new List<int>();
        Dictionary<int, CharacterSkillController>.Enumerator enumerator = _heroSkillList.GetEnumerator();
        while(enumerator.MoveNext())
        {
            if (enumerator.Current.Key != CharacterManager.Instance._HeroSeq)
            {
                removes.Add(enumerator.Current.Key);
            }
        }
        for(int i = 0; i < removes.Count; ++i)
        {
            GetSkillController(removes[i]).ClearSkill();
            _heroSkillList.Remove(removes[i]);
        }
    }

    public void RemoveSkill(int heroSeq, int skillSeq)
    {
        // Unlike the other mutators, an unknown sequence is ignored here instead of creating a
        // controller.
        if (IsExistSkillController(heroSeq) == false) return;

        GetSkillController(heroSeq).RemoveSkill(skillSeq);
    }

    /// <summary>
    /// Because this is static, the countdown is shared by every caller for the life of the process:
    /// successive calls return -1, then -2, then -3, and it is never reset here.
    /// </summary>
    private static int _tempSkillSeqCount = 0;
    public int GetTempSkillSeq()
    {
        --_tempSkillSeqCount;
        return _tempSkillSeqCount;
    }
    #endregion
}
