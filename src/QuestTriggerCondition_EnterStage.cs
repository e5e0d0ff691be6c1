/*
 * Completes on an EnterStageEvent whose stage code equals the configured one. SetStageCode lets
 * code set that value at runtime. Events of other types, or with other codes, return false and
 * leave the checker untouched.
 */
using UnityEngine;

public class QuestTriggerCondition_EnterStage : QuestTriggerConditionBase
{
    [SerializeField]
    protected int _stageCode = 0;

    public override void StartProcess()
    {}

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool ret = false;
        switch(evt._commonEventType)
        {
        case CommonEventType.EnterStageEvent:
            EnterStageEvent enterStageEvent = evt as EnterStageEvent;
            if(enterStageEvent != null && enterStageEvent._StageCode == _stageCode)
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

    public void SetStageCode(int code)
    {
        _stageCode = code;
    }
}
