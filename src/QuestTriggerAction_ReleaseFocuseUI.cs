/*
 * Releases the focus screen found in the UI manager under its default name, fading over the
 * serialized time to the serialized end alpha. Nothing happens if no such container is found.
 */
using UnityEngine;

public class QuestTriggerAction_ReleaseFocuseUI : QuestTriggerActionBase
{
    [SerializeField]
    private float _fadeTime;

    [SerializeField]
    private float _endAlpha;

    protected override void TriggerActionProccess()
    {
        UIFocusScreen focusContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIFocusScreen.GetDefaultName()) as UIFocusScreen;

        if(focusContainer != null)
        {
            focusContainer.ReleaseFocus(_fadeTime, _endAlpha);
        }
    }
}
