/*
 * Writes the serialized flag directly into the field play manager's _IsNonNeedMp when the trigger
 * fires.
 */
using UnityEngine;

public class QuestTriggerAction_NotConsumeMana : QuestTriggerActionBase
{
    [SerializeField]
    private bool _isConsume = true;

    protected override void TriggerActionProccess()
    {
        SingletonGameObjectBase<FieldPlayManager>.Instance._IsNonNeedMp = _isConsume;
    }
}
