/*
 * Moves every ObjectBase in the linked parameter list into the target object state; a missing
 * parameter component does nothing.
 */
using UnityEngine;

public class QuestTriggerAction_ChangeActorState : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _QuestTriggerParameters = null;

    [SerializeField]
    protected Constants.ObjectState _TargetState;

    protected override void TriggerActionProccess()
    {
        if (_QuestTriggerParameters != null)
        {
            object[] listContainer = _QuestTriggerParameters.GetParameters();
            ObjectBase tempObject = null;
            for (int i = 0; i < listContainer.Length; i++)
            {
                // The as cast yields null for other types, so mixed lists are filtered rather than
                // throwing.
                tempObject = listContainer[i] as ObjectBase;
                if (tempObject != null)
                {
                    tempObject.ChangeState(_TargetState, true);
                }
            }
        }
    }
}
