/// <summary>
/// Opens the character window content through the contents manager when the action fires.
/// </summary>
public class QuestTriggerAction_CreateCharecterWindowUI : QuestTriggerActionBase
 {
    protected override void TriggerActionProccess()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CharecterWindow);
    }
}
