/*
 * Sets Unity's global Time.timeScale; the default of 0 pauses scaled time.
 */
using UnityEngine;

public class QuestTriggerAction_ChangeTimeScale : QuestTriggerActionBase
{
    [SerializeField]
    protected float _timeScale = 0f;

    protected override void TriggerActionProccess()
    {
        Time.timeScale = _timeScale;
    }
}
