/*
 * Creates a notice UI and shows the serialized message code with no format arguments. If creation
 * returns null, nothing is displayed.
 */
using UnityEngine;

public class QuestTriggerAction_ShowNoticeUI : QuestTriggerActionBase
{
    public UINotice.NoticeMent _mentCode;

	protected override void TriggerActionProccess()
    {
        UINotice notice = UINotice.Create(false);

        if(notice != null)
        {
            notice.ShowNotice(_mentCode, (string[])null);
        }
    }
}
