/*
 * Sets the current stage controller's completion wait time to the serialized value. Nothing
 * happens when GetStageController returns null.
 */
using UnityEngine;

public class QuestTriggerAction_SetStageCompleteWaitTime : QuestTriggerActionBase
{
    [SerializeField]
    protected float _waitTime;

    protected override void TriggerActionProccess()
    {
        MapControllerBase stageController = MapControllerBase.GetStageController();

        if(stageController != null)
        {
            stageController.SetCompleteWaitTime(_waitTime);
        }
    }
}
