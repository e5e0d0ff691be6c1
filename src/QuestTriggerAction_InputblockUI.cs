/*
 * Blocks or unblocks input on the UI container held as the first trigger parameter, passing the
 * serialized flag and button path. The path defaults to empty, and a first parameter that is not a
 * UIContainerRoot changes nothing.
 */
using UnityEngine;

public class QuestTriggerAction_InputblockUI : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _questTriggerParameters;

    [SerializeField]
    protected bool _isBlock;

    [SerializeField]
    protected string _buttonPath = string.Empty;

    protected override void TriggerActionProccess()
    {
        UIContainerRoot container = _questTriggerParameters.GetFirstParameter() as UIContainerRoot;

        if(container != null)
        {
            container.InpuBlock(_isBlock, _buttonPath);
        }
    }
}
