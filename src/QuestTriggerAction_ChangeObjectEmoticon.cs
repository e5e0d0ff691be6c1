/*
 * Adds or removes an emoticon on the first object in the linked object parameters, keyed by the
 * parent quest's code.
 */
using UnityEngine;

public class QuestTriggerAction_ChangeObjectEmoticon : QuestTriggerActionBase
{
    [SerializeField]
    protected EmoticonType _emoticonType;

    [SerializeField]
    protected QuestTriggerObjectParameters _questTriggerObjectParamers = null;

    [SerializeField]
    [HideInInspector]
    protected Quest _parentQuest = null;

    protected override void TriggerActionProccess()
    {
        if (_questTriggerObjectParamers == null)
            return;

        ObjectBase owner = _questTriggerObjectParamers.GetFirstParameter() as ObjectBase;
        if (owner == null)
            return;

        // EmoticonType.None removes this quest's emoticon; any other type is added under the same
        // quest code, so the hidden parent quest must be set.
        if (_emoticonType == EmoticonType.None)
        {
            owner.RemoveEmoticonType(_parentQuest._Code);
        }
        else
        {
            owner.AddEmoticonType(_parentQuest._Code, _emoticonType);
        }
    }
}
