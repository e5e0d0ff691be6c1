/*
 * Creates an input block screen at the serialized depth, fading its alpha from the start value to
 * the end value over the fade time.
 */
using UnityEngine;

public class QuestTriggerAction_ShowInputBlockScreen : QuestTriggerActionBase
{
    [SerializeField]
    protected float _zPosition;

    [SerializeField]
    protected float _startAlpha;

    [SerializeField]
    protected float _endAlpha;

    [SerializeField]
    protected float _fadeTime;
    
    protected override void TriggerActionProccess()
    {
        UIInputBlockScreen.Create(_zPosition, _startAlpha, _endAlpha, _fadeTime);
    }
}
