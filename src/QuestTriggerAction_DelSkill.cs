/*
 * Holds a serialized skill code as an inspector parameter.
 */
using UnityEngine;

public class QuestTriggerAction_DelSkill : QuestTriggerActionBase
{
    [SerializeField]
    protected int _skillCode = 0;

    protected override void TriggerActionProccess()
    {
    }
}
