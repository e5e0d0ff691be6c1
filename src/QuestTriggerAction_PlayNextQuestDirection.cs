/*
 * Holds a direction script name and an object parameter list as serialized data only.
 */
using UnityEngine;

public class QuestTriggerAction_PlayNextQuestDirection : QuestTriggerActionBase
{
    [SerializeField]
    protected string _directionScriptName;

    [SerializeField]
    protected QuestTriggerObjectParameters _questTriggerObjectParamers;
}
