/*
 * Base for quests that run a list of QuestStep components plus an optional global step, using a
 * 1-based _CurrentStep. InitStep and InitQuestConditionFlag prepare the state, StartQuest starts
 * the global and current steps, and OnMessage, HandleUpdate and ProgressStep then forward to those
 * steps. Subclasses decide through IsAbleOperate and IsAbleProgressStep whether anything runs.
 * Both return false here, so a plain QuestBase ignores messages, updates and step progress.
 */
using UnityEngine;

public class QuestBase : MonoBehaviour
{
    public const int MaxFlagCount = 3;

    public enum ManagerType
    {
        Quest,
        Assignment,
        QuestEx,
        None,
        // The tutorial quests are the ones the Quest manager runs.
        Tutorial = Quest,
    }

    public int _Code
    {
        get { return _code._Value; }
    }

    public int _CurrentStep     { get; protected set; }
    /// <summary>
    /// Step 1 maps to index 0. A step of 0 gives index -1, which the range checks in OnMessage,
    /// ProgressStep and HandleUpdate skip.
    /// </summary>
    protected int _CurrentStepIndex { get { return _CurrentStep - 1; } }

    public virtual QuestConstants.QuestState _CurrentQuestState { get; set; }
    public bool _IsAbleParty     { get; protected set; }
    public bool _IsOperateAble   { get; protected set; }

    public QuestConditionFlag[] _QuestConditionFlag;
    [SerializeField]
    [HideInInspector]
    protected QuestStep[] _questStepList;

    [SerializeField]
    [HideInInspector]
    protected QuestGlobalStep _questGlobalStep;

    protected Constants.ProtectedIntVal _code = new Constants.ProtectedIntVal();
    
    public bool _IsAutoUpdate = true;
    public bool _isReward = false; //조각맞춤 퀘스트와 조각맞춤2를 멀티 퀘스트로 처리하기 위해 보상받았는지 체크한다.
    [HideInInspector]
    public bool _IsUpdate = false;
    protected TimedUpdater _sendUpdateProtocolTimer;

    /// <summary>
    /// The three values go to the first three flags in order; any further flags are bound to this
    /// quest but keep their progress.
    /// </summary>
    protected void InitQuestConditionFlag(int flag1Progress, int flag2Progress, int flag3Progress)
    {
        int[] progresslist = { flag1Progress, flag2Progress, flag3Progress };

        for ( int i = 0; i < _QuestConditionFlag.Length; ++i )
        {
            _QuestConditionFlag[i].Init( this );

            if ( i < progresslist.Length )
            {
                _QuestConditionFlag[i].InitCurrentProgress( progresslist[i] );
            }
        }
    }

    protected void InitStep( int step )
    {
        _CurrentStep = step;

        for ( int i = 0; i < _questStepList.Length; ++i )
        {
            _questStepList[i].Init();
        }

        if ( _questGlobalStep != null )
        {
            _questGlobalStep.Init();
        }
    }

    public void StartQuest()
    {
        if ( _IsOperateAble == false )
        {
            return;
        }

        // With auto-update off, the timer is built without a callback.
        if ( _IsAutoUpdate == true )
        {
            _sendUpdateProtocolTimer = new TimedUpdater( 1.0f, SendUpdateProtocol );
        }
        else
        {
            _sendUpdateProtocolTimer = new TimedUpdater( 1.0f, null );
        }

        if ( _questGlobalStep != null )
        {
            _questGlobalStep.StartStep();
        }

        // Only the current step is started; RemoveOldStepTrigger then strips the triggers from the
        // earlier steps.
        if ( _questStepList.Length > _CurrentStepIndex )
        {
            _questStepList[_CurrentStepIndex].StartStep();
        }

        RemoveOldStepTrigger();
    }
    

    public void OnMessage( object sender, BaseEvent evt )
    {
        if ( IsAbleOperate() == false )
        {
            return;
        }

        if ( _questGlobalStep != null )
        {
            _questGlobalStep.OnMessage( sender, evt );
        }

        // Messages go to the global step first, then to the current step only.
        if ( _CurrentStepIndex >= 0 && _CurrentStepIndex < _questStepList.Length )
        {
            _questStepList[_CurrentStepIndex].OnMessage( sender, evt );
        }
    }

    protected virtual bool IsAbleOperate()
    {
        return false;
    }

    public void ProgressStep( int delta = 1 )
    {
        if ( IsAbleProgressStep() == false )
        {
            return;
        }

        if ( _CurrentStepIndex >= 0 && _CurrentStepIndex < _questStepList.Length )
        {
            _questStepList[_CurrentStepIndex].ComplteteStep();
        }

        // For example, step 2 with delta 2 completes step 2 and starts step 4. Step 3 never
        // starts, and its triggers are removed along with those of steps 1 and 2.
        _CurrentStep += delta;
        // Moving past the last step leaves the quest there without starting anything or setting
        // _IsUpdate.
        if ( _CurrentStep > _questStepList.Length )
        {
            return;
        }

        _questStepList[_CurrentStepIndex].StartStep();
        RemoveOldStepTrigger();
        _IsUpdate = true;
    }

    protected virtual bool IsAbleProgressStep()
    {
        return false;
    }

    public void HandleUpdate()
    {
        if ( IsAbleOperate() == false )
        {
            return;
        }

        if ( _questGlobalStep != null )
        {
            _questGlobalStep.HandleUpdate();
        }

        if ( _CurrentStepIndex < 0 || _CurrentStepIndex >= _questStepList.Length )
        {
            return;
        }

        _questStepList[_CurrentStepIndex].HandleUpdate();

        //Field에서는 Update 메세지를 보내지 않습니다. (데이터 유실 방지)
        if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.Field )
        {
            if ( _sendUpdateProtocolTimer != null )
            {
                _sendUpdateProtocolTimer.Update();
            }
        }
    }

    protected void RemoveOldStepTrigger()
    {
        // Removes triggers from every step before the current one, including steps already cleaned
        // on an earlier call.
        for ( int i = 0; i < _CurrentStepIndex; ++i )
        {
            _questStepList[i].RemoveQuestTriggerAll();
        }
    }

    public virtual void SendUpdateProtocol()
    {
    }

    public void StopCurrentStepTrigger()
    {
        _questStepList[_CurrentStepIndex].StopTriggers();
    }

    public bool IsActiveStep()
    {
        // True only while the current step exists and is in Progress.
        if ( _CurrentStepIndex >= _questStepList.Length )
        {
            return false;
        }

        if ( _questStepList[_CurrentStepIndex]._StepState == QuestStepState.Progress )
        {
            return true;
        }

        return false;
    }

    //퀘스트 조건이 조건 2개가 필요한 퀘스트 인지 체크
    public bool IsTwoConditionQuest()
    {
        // Only these four codes return true.
        if( _code._Value == 500200022 ||
            _code._Value == 500200023 ||
            _code._Value == 500200014 ||
            _code._Value == 500200016 )
        {
            return true;
        }

        return false;
    }
}
