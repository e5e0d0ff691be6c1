/*
 * Drives the skill evolution alert by collecting the skills the hero could evolve now. For each
 * basic skill of the hero's class, SetNewCondition finds the skill the hero learned in that line.
 * It adds that skill when the table gives it a next skill, its level meets need_skill_level and
 * GameUtil reports the evolve material. The skill's code must also exist in the data table, and
 * its need_cha_level must be at most the hero's normal level. The codes go into _skillList, and
 * the alert fires when the list is non-empty and _skillList reports a change. A click opens the
 * skill window on the Learn tab, selecting the first listed skill.
 */
using UnityEngine;
using System.Collections.Generic;



//--------------------------------------------------------------------
public class AlertSkillEvolution : AlertBase
{
    //----------------------------------------------------------------
    private ListCondition<int> _skillList = new ListCondition<int>();
    //----------------------------------------------------------------
    public AlertSkillEvolution() : base(Constants.AlertType.SkillEvolution)
    {
    }

    //----------------------------------------------------------------
    public override bool SetNewCondition()
    {
        // With no hero, the method returns before storing anything, so _skillList keeps its
        // previous new value.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
            return false;

        int iClassCode = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;

        List<int> lstClassBasicSkill = GameUtil.GetClassBasicSkills(iClassCode) ;
        List<CharacterSkill> lstHaveSkill = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetActiveSkillList() ;


        List<int> lstLearnableSkill = new List<int>() ;

        for (int iIndex0 = 0; iIndex0 < lstClassBasicSkill.Count; ++iIndex0)
        {
            int iBasicSkillCode = System.Convert.ToInt32(lstClassBasicSkill[iIndex0]);

            // A result of 0 or less means the hero has no skill in this basic skill's line, so
            // nothing is added for it.
            int iLearnedSkillCode = GameUtil.GetPlayerAlreadyLearnedSkillCode(lstHaveSkill, iBasicSkillCode) ;
            int iLearnableSkillCode = 0 ;

            if (iLearnedSkillCode > 0)
            {
                // The learned code is looked up among the active skills to read the skill's level.
                // The loop stops at the first matching entry that passes every check.
                for (int iIndex1 = 0; iIndex1 < lstHaveSkill.Count; ++iIndex1)
                {
                    if (lstHaveSkill[iIndex1]._Code == iLearnedSkillCode)
                    {
                        int iNextSkillCode = System.Convert.ToInt32 (Constants.GenericTable<Constants.SkillColum>.GetTable<int>(lstHaveSkill[iIndex1]._Code, Constants.SkillColum.next_skill_code)) ;
                        int iNeedSkillLevel = System.Convert.ToInt32 (Constants.GenericTable<Constants.SkillColum>.GetTable<int>(lstHaveSkill[iIndex1]._Code, Constants.SkillColum.need_skill_level)) ;

                        // A next_skill_code of 0 or less ends the line, so a fully evolved skill
                        // is never listed.
                        if (iNextSkillCode > 0)
                        {
                            // Example: with need_skill_level 10, a skill at level 9 fails and a
                            // skill at level 10 passes.
                            if (lstHaveSkill[iIndex1]._Level >= iNeedSkillLevel)
                            {
                                if (GameUtil.IsEvolveSkillMaterialItem(lstHaveSkill[iIndex1]._Code))
                                {
                                    iLearnableSkillCode = iLearnedSkillCode;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (iLearnableSkillCode > 0)
            {
                if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(iLearnableSkillCode))
                {
                    // The character level limit is read from the learned skill's own row, not from
                    // the next skill's row.
                    int iNeedCharacterLevel = System.Convert.ToInt32 (Constants.GenericTable<Constants.SkillColum>.GetTable<int>(iLearnableSkillCode, Constants.SkillColum.need_cha_level)) ;

                    // A negative requirement leaves the skill out. A requirement of 0 lets any
                    // level through.
                    if (iNeedCharacterLevel >= 0)
                    {
                        if (iNeedCharacterLevel <= SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel) 
                        {
                            lstLearnableSkill.Add(iLearnableSkillCode);
                        }
                    }
                }
            }
        }

        _skillList.SetNewCondition(lstLearnableSkill);


        if (lstLearnableSkill.Count == 0)
            return false;

        return true;
    }

    //----------------------------------------------------------------
    public override bool IsAlertableCondition()
    {
        if (SetNewCondition() == false)
            return false;


        return _skillList.IsConditionChanged();
    }


    //----------------------------------------------------------------
    public override void OnClickAlert()
    {
        _skillList.ConditionEqualize();

        // The window opens on the Learn tab even when the list is empty. A skill is selected only
        // if one is listed.
        UISkillMain skillMain = UISkillMain.Create(UISkillMain.Tap.Learn);
        if(_skillList.NewCondition.Count != 0)
             skillMain.SelectSkill(_skillList.NewCondition[0]);

    }

    //----------------------------------------------------------------
    public override void OnCloseContent()
    {
        SetNewCondition();
        _skillList.ConditionEqualize();
    }
}
