/*
 * Asks the contents manager to open the character window content when the action fires.
 */
using UnityEngine;

public class QuestTriggerAction_CreateCharacterWindowUI : QuestTriggerActionBase
 {
    protected override void TriggerActionProccess()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CharecterWindow);
    }
}
