/*
 * Tracks one quest condition as a progress count against _CompleteCount and reports changes to its
 * owning quest. FlagProgress advances the count, marks the quest for update, and sends an update
 * when the flag completes. It also queues a progress popup when a guide ment exists and registers
 * the quest with QuestManager once the whole quest is complete. Init must bind the quest before
 * either FlagProgress or FlagReset is called.
 */
using UnityEngine;

[System.Serializable]
public class QuestConditionFlag
{
    protected QuestBase _quest;
    public int _CompleteCount;

    [SerializeField]
    protected int _GuideMentCode;
    public bool _IsShowCount = true;

    public int _CurrentProgress      { get; protected set; }

    public void Init( QuestBase quest )
    {
        _quest = quest;
    }

    public bool _IsComplete
    {
        get
        {
            // A _CompleteCount of 0 or less makes the flag complete even at progress 0.
            if ( _CurrentProgress >= _CompleteCount )
            {
                return true;
            }

            return false;
        }
    }

    public string _IconPath
    {
        get
        {
            return string.Empty;
        }
    }

    public string _GuideMent
    {
        get
        {
            // Codes of 0 or below give null, which suppresses the popup in FlagProgress.
            if ( _GuideMentCode > 0 )
            {
                return LocalizationUtil.GetMent( _GuideMentCode );
            }

            return null;
        }
    }

    public void InitCurrentProgress( int current )
    {
        _CurrentProgress = current;
    }

    public void FlagProgress( int count = 1 )
    {
        // A finished flag ignores further progress, but one call can overshoot: progress 1 of 3
        // with a count of 5 becomes 6.
        if ( _CurrentProgress >= _CompleteCount )
        {
            return;
        }

        _CurrentProgress += count;
        _quest._IsUpdate = true;

        if ( _IsComplete == true && _quest._IsAutoUpdate == true )
        {
            _quest.SendUpdateProtocol();
        }

        //CmdQuestInfo 일 때, ProgressPopup 처리를 방지하기 위해서 null 또는 empty 체크
        if ( string.IsNullOrEmpty( _GuideMent ) == false )
        {
            QuestProgressPopupInfo groupPopupInfo = new QuestProgressPopupInfo( _GuideMent, _CurrentProgress, _CompleteCount );
            UIQuestProgressPopup.AddGamePopupInfo( groupPopupInfo );
        }

        if( _quest._CurrentQuestState == QuestConstants.QuestState.Complete)
        {
            SingletonGameObjectBase<QuestManager>.Instance.AddCurrentSceneCompleteQuest(_quest._Code);
        }
    }

    public void FlagReset()
    {
        _CurrentProgress = 0;
        _quest._IsUpdate = true;
    }

    public void SetGuideMentCode(int mentCode)
    {
        _GuideMentCode = mentCode;
    }
}
