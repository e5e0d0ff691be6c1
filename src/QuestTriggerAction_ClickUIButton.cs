/*
 * Simulates a tap on a UI button found by child path under the first linked parameter's transform.
 * A missing parameter list, an empty path, a non-Component parameter, or a path that matches no
 * child ends the action without effect.
 */
using UnityEngine;

public class QuestTriggerAction_ClickUIButton : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _questTriggerParameters = null;

    [SerializeField]
    protected string _path = null;

    protected override void TriggerActionProccess()
    {
        if (_questTriggerParameters == null)
            return;

        if (string.IsNullOrEmpty(_path) == true)
            return;

        Component rootComponent = _questTriggerParameters.GetFirstParameter() as Component;

        if (rootComponent == null)
            return;

        Transform target = GameUtil.FindChildByPath(rootComponent.transform, _path);

        if (target == null)
            return;

        UIButton targetButton = target.GetComponent<UIButton>();

        // A fresh pointer info, with only its event set to TAP, is passed by reference to the
        // button's input handler.
        POINTER_INFO info = new POINTER_INFO();
        info.evt = POINTER_INFO.INPUT_EVENT.TAP;

        targetButton.OnInput(ref info);
    }
}
