/*
 * Turns one interaction type on or off on the first parameter's ObjectBase through its interaction
 * controller. Nothing happens when the parameters are missing or the first entry is not an
 * ObjectBase.
 */
using UnityEngine;

public class QuestTriggerAction_EnableInterectionObject : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _questTriggerParameters;

    [SerializeField]
    protected Constants.InterectionType _interectionType;

    [SerializeField]
    protected bool _isEnable;

    protected override void TriggerActionProccess()
    {
        if (_questTriggerParameters != null)
        {
            ObjectBase target = _questTriggerParameters.GetFirstParameter() as ObjectBase;

            if (target != null)
            {
                target._ObjectInterectionController.EnableInterection(_interectionType, _isEnable);
            }
        }
    }
}
