/*
 * Completes when a UI container with the target name is created. It then stores that container in
 * the parameter set so that later actions can use it as a target.
 */
using UnityEngine;

public class QuestTriggerCondition_CreateUIContainer : QuestTriggerConditionBase
{
    [SerializeField]
    protected QuestTriggerParameters _questTriggerParameters = null;

    [SerializeField]
    protected string _TargetName = null;

	public override void StartProcess()
    {
    }
    
    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool ret = false;
        switch(evt._commonEventType)
        {
        case CommonEventType.CreateUIContainer:
            CreateUIContainerEvent createUIContainerEvent = evt as CreateUIContainerEvent;
            // Names are compared by exact string equality on the container's _name field.
            if(createUIContainerEvent._UIContainer._name == _TargetName)
            {
                ret = true;
                if(_questTriggerParameters != null)
                {
                	_questTriggerParameters.SetParameter(createUIContainerEvent._UIContainer);
                }
                _InTimeChecker.Start();
            }
            break;

        default:
            break;
        }
    
        return ret;
    }
}
