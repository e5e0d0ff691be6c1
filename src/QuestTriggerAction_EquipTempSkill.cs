/*
 * Gives the hero a temporary skill and equips it into a slot, or unequips whatever is in that slot
 * when the skill code is zero or negative. The equip path registers a CharacterSkill under a
 * temporary sequence and equips it. It then pushes the hero's applied skill list to the actor and
 * loads the shared combat assets. If the skill bar UI exists, it also updates that slot and plays
 * an equip effect.
 */
using UnityEngine;

using System.Collections.Generic;

public class QuestTriggerAction_EquipTempSkill : QuestTriggerActionBase
{
    [SerializeField]
    protected int _skillcode;

    [SerializeField]
    protected int _equipIndex;

    protected override void TriggerActionProccess()
    {
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
        {
            if (_skillcode > 0)
            {

                int tempSeq = SingletonBase<CharacterSkillManager>.Instance.GetTempSkillSeq();
                CharacterSkill charSkill = new CharacterSkill(tempSeq, _skillcode, 1, 0, true);
                
                // AddSkill runs before EquipSkill, so the skill is already registered under the
                // temporary sequence when the equip call refers to it.
                SingletonBase<CharacterSkillManager>.Instance.AddSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, charSkill);

                SingletonBase<CharacterSkillManager>.Instance.EquipSkill(
                    SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                    charSkill._Sequence, charSkill._IsEquip, _equipIndex);

                // The actor is refreshed from the controller's applied list after equipping, so
                // the list it receives is read after the new skill was equipped.
                List<CharacterSkill> skillList = SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.GetApplySkillList();

                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetSkills(skillList);

                SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadSharingCombatAssets(null);

                // The skill bar is updated only when its container exists; without it the skill is
                // still equipped, just without any UI change.
                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UISkillBar.GetDefaultName()))
                {
                    UISkillBar skillUIContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillBar.GetDefaultName()) as UISkillBar;
                    skillUIContainer.SetSkillSlot(charSkill._EquipIndex, charSkill._Code);

                    skillUIContainer.RefreshSkillReference();
                    skillUIContainer.PlayEquipEffect(_equipIndex);
                }
            }
            else
            {
                SingletonBase<CharacterSkillManager>.Instance.UnequipSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _equipIndex);
            }
        }
    }
}
