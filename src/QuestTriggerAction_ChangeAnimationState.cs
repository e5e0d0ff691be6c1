/*
 * Sets the animation playback speed of the first ObjectBase in the linked parameters. Only the
 * first entry is used, and nothing happens without an animation controller.
 */
using UnityEngine;

public class QuestTriggerAction_ChangeAnimationState : QuestTriggerActionBase
{
    [SerializeField]
    protected QuestTriggerParameters _QuestTriggerParameters = null;

    /// <summary>
    /// Defaults to 0, which is passed on unchanged when left at its default.
    /// </summary>
    [SerializeField]
    protected float _playSpeed = 0f;

    protected override void TriggerActionProccess()
    {
        if (_QuestTriggerParameters == null)
            return;

        ObjectBase object_Base = _QuestTriggerParameters.GetFirstParameter() as ObjectBase;

        if ((object_Base != null) && (object_Base._AnimationController != null))
        {
            object_Base._AnimationController.ChangeAniSpeed(_playSpeed);
        }
    }
}
