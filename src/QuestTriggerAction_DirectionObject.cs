/*
 * Plays a named direction script at a serialized step on the first object in the parameter list.
 * It returns without action when the list is missing or its first entry is not an ObjectBase, and
 * SetDirectionStriptName lets other code replace the script name before the trigger fires.
 */
using UnityEngine;

public class QuestTriggerAction_DirectionObject : QuestTriggerActionBase
{
    [SerializeField]
    protected string _directionScriptName;

    [SerializeField]
    protected int _step;

    [SerializeField]
    protected QuestTriggerObjectParameters _questTriggerObjectParamers;

    protected override void TriggerActionProccess()
    {
        if (_questTriggerObjectParamers == null)
        {
            return;
        }

        ObjectBase targetObject = _questTriggerObjectParamers.GetFirstParameter() as ObjectBase;
        if (targetObject == null)
        {
            return;
        }

        targetObject._DirectionController.PlayDirection(_directionScriptName, _step);
    }

    public void SetDirectionStriptName(string scriptName)
    {
        _directionScriptName = scriptName;
    }
}
