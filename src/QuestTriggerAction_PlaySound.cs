/*
 * Plays the serialized sound key through the sound manager when triggered, passing the fixed
 * arguments 1, false and MagnifyType.None.
 */
using UnityEngine;

public class QuestTriggerAction_PlaySound : QuestTriggerActionBase
{
    [SerializeField]
    private int soundKey;

    protected override void TriggerActionProccess()
    {
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(soundKey, 1, false, OBTARIX.Audio.MagnifyType.None);
    }
}
