/*
 * Queues quests that the data table marks for automatic giving and hands them out oldest first,
 * one per LateUpdate. A quest is only given while the player is in a fully loaded MyVillage scene,
 * no compulsory tutorial is in progress, and none of four blocking popups is open. TryAddWaitList
 * fills the list, and TryDequeueWaitList drains it through IsGivingCondition.
 */
using UnityEngine;
using System.Collections.Generic;

public class GivingQuestController : SingletonGameObjectBase<GivingQuestController>
{
    protected List<Quest> _waitList = new List<Quest>();

    public GivingQuestController() { }

    public void LateUpdate()
    {
        TryDequeueWaitList();
    }

    public bool IsWaitListEmpty()
    {
        if ( _waitList.Count > 0 )
        {
            return false;
        }

        return true;
    }

    public void TryAddWaitList( Quest quest )
    {
        if ( quest == null )
        {
            return;
        }

        // The auto_give value is cast to int and converted, so any nonzero entry queues the quest
        // and zero drops it.
        bool isAutoGiveQuest = System.Convert.ToBoolean( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( quest._Code, "auto_give" ) );

        if ( isAutoGiveQuest )
        {
            _waitList.Add( quest );
        }
    }

    public void TryDequeueWaitList()
    {
        if( IsGivingCondition() )
        {
            // At most one quest leaves the list per call. A null entry is removed without giving
            // anything, and a quest added twice is given twice.
            Quest popQuest = _waitList[0];
            _waitList.RemoveAt(0);
            if(popQuest != null)
            {
                popQuest.GiveQuest();
            }
        }
    }

    private bool IsGivingCondition()
    {
        if ( _waitList.Count == 0 )
        {
            return false;
        }

        if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.MyVillage )
        {
            return false;
        }

        if ( SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false )
        {
            return false;
        }

        if ( SingletonGameObjectBase<QuestManager>.Instance.IsExistProgressCompulsionTutorial() )
        {
            return false;
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILevelUnlockPopup.GetDefaultName()) ||
            SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIAttendance.GetDefaultName()) ||
            SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIAttendanceReward.GetDefaultName())|| 
            SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterStart.GetDefaultName()))
        {
            return false;
        }

        return true;
    }
}
