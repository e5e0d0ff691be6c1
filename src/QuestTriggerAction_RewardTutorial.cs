/*
 * Requests the reward for the parent quest's code from the quest manager with a null second
 * argument. No request is made when no parent quest is set.
 */
using UnityEngine;

public class QuestTriggerAction_RewardTutorial : QuestTriggerActionBase
{
    [SerializeField]
    [HideInInspector]
    protected Quest _parentQuest;

    protected override void TriggerActionProccess()
    {
        if(_parentQuest != null)
        {
            SingletonGameObjectBase<QuestManager>.Instance.RequestReward(_parentQuest._Code, null);
        }
    }
}
