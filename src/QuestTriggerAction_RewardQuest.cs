/*
 * Keeps a hidden reference to its parent quest; its trigger override has an empty body.
 */
using UnityEngine;


public class QuestTriggerAction_RewardQuest : QuestTriggerActionBase
{
    [SerializeField]
    [HideInInspector]
    protected Quest _parentQuest;

    protected override void TriggerActionProccess()
    {
    }
}
