/*
 * Closes the UI container whose name is set in the inspector when the quest action fires.
 */
using UnityEngine;

public class QuestTriggerAcion_CloseUI : QuestTriggerActionBase
{
    [SerializeField]
    protected string _TargetName = "none";

    protected override void TriggerActionProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(_TargetName);
    }
}
