/*
 * Reads the user's attendance state when triggered; the branch for state 0 has an empty body.
 */
using UnityEngine;

public class QuestTriggerAction_ShowAtendance : QuestTriggerActionBase
{
    protected override void TriggerActionProccess()
    {
        if(SingletonBase<GameInfo>.Instance._userInfo._AttendState == 0)
        {
        }
    }
}
