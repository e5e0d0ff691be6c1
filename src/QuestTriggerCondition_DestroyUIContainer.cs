/*
 * Completes when a DestroyUIContainer event names the target container. Names are compared by
 * exact string equality, and every other event type returns false.
 */
using UnityEngine;

public class QuestTriggerCondition_DestroyUIContainer : QuestTriggerConditionBase
{
    [SerializeField]
    protected string _TargetName = "none";

    public override void StartProcess()
    {
    }
    
    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool ret = false;
        switch(evt._commonEventType)
        {
        case CommonEventType.DestroyUIContainer:
            DestroyUIContainerEvent destroyUIContainerEvent = evt as DestroyUIContainerEvent;
            if(destroyUIContainerEvent._UIContainerName == _TargetName)
            {
                ret = true;
                _InTimeChecker.Start();
            }
            break;

        default:
            break;
        }
    
        return ret;
    }
}
