/*
 * Holds the runtime state of one table-driven quest on top of QuestBase. Init loads its
 * QuestTableInfo by code, derives owner, stream type, party and UI flags, and sets up condition
 * flags and steps. Give, confirm and complete are wrapped as events and routed through
 * QuestBase.OnMessage to the active steps. QuickMove either teleports the hero in the village or
 * opens the world map in the field. RewardProcess pays out once and sets _isReward, after which
 * IsAbleOperate, IsAbleProgressStep and SendUpdateProtocol all return early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Plain value bundle of a quest code, owner type and step number.
/// </summary>
public struct TempQuestInfo
{
    public int _QuestCode;
    public QuestConstants.QuestOwnerType _OwnerType;
    public int _Step;

    public TempQuestInfo( int questCode, QuestConstants.QuestOwnerType ownerType, int step )
    {
        _QuestCode = questCode;
        _OwnerType = ownerType;
        _Step = step;
    }
}


[ExecuteInEditMode]
public class Quest : QuestBase
{
    public QuestTableInfo _QuestTableInfo            { get; protected set; }
    public QuestConstants.QuestOwnerType _OwnerType  { get; protected set; }
    public QuestConstants.QuestStreamType _QuestStreamType { get; protected set; }
    public bool _IsShowUI { get; protected set; }

    public int _PathKey
    {
        get
        {
            return _QuestTableInfo._PrefabKey;
        }
    }

    public override QuestConstants.QuestState _CurrentQuestState
    {
        get
        {
            // Step 1 counts as Give regardless of flags; from step 2 on, any incomplete flag gives
            // Progress. For example, step 2 with flags at 1/1, 1/1 and 1/3 is Progress, and it
            // becomes Complete once the third flag reaches 3.
            if ( _CurrentStep == 1 )
            {
                return QuestConstants.QuestState.Give;
            }

            // Only the first MaxFlagCount entries are checked, so _QuestConditionFlag must hold at
            // least that many.
            for ( int i = 0; i < MaxFlagCount; ++i )
            {
                if ( _QuestConditionFlag[i]._IsComplete == false )
                {
                    return QuestConstants.QuestState.Progress;
                }
            }

            return QuestConstants.QuestState.Complete;
        }
    }

    public int _condition { get; private set; }

    /// <summary>
    /// Order matters here: the table info must exist before the owner and stream type are read from
    /// it, and InitStep must run before StartQuest can start a step.
    /// </summary>
    public void Init( int code, int condition, int step)
    {
        _code._Value = code;
        _condition = condition;

        _QuestTableInfo = new QuestTableInfo( this._Code );
        _OwnerType = _QuestTableInfo._QuestOwner;
        
        // Every flag starts at progress 1, so a flag whose _CompleteCount is 0 or 1 is already
        // complete after Init.
        InitQuestConditionFlag( 1, 1, 1 );
        SetQuestStreamType();

        InitStep( step );

        _IsAbleParty = System.Convert.ToBoolean( _QuestTableInfo._PartyAble );
        _IsOperateAble = true;
        _IsShowUI = System.Convert.ToBoolean(_QuestTableInfo._ShowUI) && _IsOperateAble;
    }

    public void SetCondition(int condition)
    {
        _condition = condition;
    }

    protected override bool IsAbleOperate()
    {
        // A rewarded or non-operable quest ignores every message and update routed through
        // QuestBase.
        if ( _IsOperateAble == false || _isReward == true )
        {
            return false;
        }

        //Party가 가능하지 않은 Quest기 때문에, 필드라면 Stop
        if ( _IsAbleParty == false && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field &&
           SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartRemoteType != Constants.StagePlayingInfo.StartRemoteType.None )
        {
            return false;
        }

        return transform;
    }

    protected override bool IsAbleProgressStep()
    {
        if ( _isReward == true || _IsOperateAble == false )
        {
            return false;
        }

        return true;
    }

    private void SetQuestStreamType()
    {
        switch ( _QuestTableInfo._SortType )
        {
        case Constants.QuestSortType.Tutorial:
            _QuestStreamType = QuestConstants.QuestStreamType.Tutorial;
            break;
        case Constants.QuestSortType.Main:
            _QuestStreamType = QuestConstants.QuestStreamType.Main;
            break;
        case Constants.QuestSortType.Sub:
            _QuestStreamType = QuestConstants.QuestStreamType.Sub;
            break;
        }
    }

    public int GetRewardGoldInfo()
    {
        return _QuestTableInfo._Gold;
    }

    public int GetRewardGemInfo()
    {
        return _QuestTableInfo._Gem;
    }

    public override void SendUpdateProtocol()
    {
        // Runs only when a change is pending, auto-update is on, and the quest is operable and not
        // yet rewarded. It then clears the timer and resets _IsUpdate, so the next flag or step
        // change must set it again.
        if ( _IsUpdate == false || _IsAutoUpdate == false || _IsOperateAble == false || _isReward == true )
        {
            return;
        }

        _sendUpdateProtocolTimer.Clear();
       
        _IsUpdate = false;
    }

    /// <summary>
    /// Each of these three methods wraps the code in an event and feeds it through OnMessage. The
    /// event therefore reaches only the global step and the current step, and nothing happens while
    /// IsAbleOperate is false.
    /// </summary>
    public void GiveQuest()
    {
        GiveQuestEvent event_GiveQuest = new GiveQuestEvent( _Code );
        OnMessage( this, event_GiveQuest );
    }

    public void ConfirmQuest()
    {
        ConfirmQuestEvent event_comfirmQuest = new ConfirmQuestEvent(_Code);
        OnMessage(this, event_comfirmQuest);

        // Confirming also calls SendUpdateProtocol directly, so a pending update is handled at
        // once.
        SendUpdateProtocol();
    }
    
    public void CompleteQuest()
    {
        CompleteQuestEvent event_completeQuest = new CompleteQuestEvent( _Code );
        OnMessage( this, event_completeQuest );
    }

    public void QuickMove()
    {
        StartCoroutine( QuickMoveProcess() );
    }

    /// <summary>
    /// Runs as a coroutine so the MyVillage branch can wait frame by frame for the scene load.
    /// Scene types other than MyVillage and Field do nothing.
    /// </summary>
    IEnumerator QuickMoveProcess()
    {
        switch ( _QuestTableInfo._CompleteScene )
        {
            case SceneType.MyVillage:
                {
                    if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != _QuestTableInfo._CompleteScene)
                    {
                        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(_QuestTableInfo._CompleteScene);
                    }

                    ObjectBase target = null;
                    UILoadingIndicator.Show();
                    Vector3 position = new Vector3(-0.134043f, 0.006578434f, -0.154276f);
                    // Loops once per frame until the scene is loaded, the target object is found
                    // and the hero root exists. If the object never appears, the coroutine keeps
                    // waiting with the loading indicator shown.
                    while ( true )
                    {
                        if ( SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true )
                        {
                            target = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_QuestTableInfo._DirectMoveCode);
                            if ( target != null && SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null )
                            {
                                // The hero is placed 0.02 units in front of the target, along the
                                // target's forward axis.
                                position = target.transform.position + target.transform.forward * 0.02f;

                                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._NavAgentController.enabled = false;
                                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position = position;
                                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._NavAgentController.enabled = true;                                

                                break;
                            }
                        }

                        yield return 0;
                    }

                    //처음으로 갔을 떄의 카메라 각도로 리셋.
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode( Constants.CameraModeState.None );
                    SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode( Constants.CameraModeState.VillageFollowObject );

                    //달려갈 때, UIWorldmap을 닫아 줌. (임시)
                    if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIWorldmap.GetDefaultName() ) == true )
                    {
                        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UIWorldmap.GetDefaultName() );
                    }

                    if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIQuest.GetDefaultName() ) == true )
                    {
                        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UIQuest.GetDefaultName() );
                    }

                    if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIDailyMission.GetDefaultName() ) == true )
                    {
                        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UIDailyMission.GetDefaultName() );
                    }

                    UILoadingIndicator.Hide();
                    break;
                }
            case SceneType.Field:
                {
                    // In the field, the quest UI is closed without an existence check, and the
                    // world map opens at _DirectMoveCode instead of moving the hero.
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer( UIQuest.GetDefaultName() );
                    SingletonGameObjectBase<StageManager>.Instance.OpenWorldMap( _QuestTableInfo._DirectMoveCode );
                    break;
                }
        }
    }

    public void RewardProcess(CompleteRewardData data = null)
    {
        // The reward can be paid only once; later calls return before touching the hero.
        if (_isReward == true)
        {
            return;
        }

        CompleteRewardData reward_data = data;
        if( reward_data == null )
        {
            reward_data = new CompleteRewardData();
            reward_data.Load( _Code );
        }

        // Count is always overwritten by one of the branches below, which choose Paragon or Normal
        // from the current stage info.
        LevelType levelType = LevelType.Count;
        if ( SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._IsParagon )
        {
            levelType = LevelType.Paragon;
        }
        else
        {
            levelType = LevelType.Normal;
        }

        // Experience is queued, applied and then checked for a level-up, in that order, all with
        // the same level type.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( reward_data._Xp, levelType, true );
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyDelayDeltaExp( levelType );
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.ApplyLevelUp( levelType );

        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetProperty_gold( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value + reward_data._Gold );
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddProperty_heroCoin( reward_data._Coin );
        SingletonBase<GameInfo>.Instance._userInfo.AddGem( reward_data._Gem );

        // The pending update flag and the timer are cleared, and _isReward then blocks further
        // operation, step progress and updates.
        _IsUpdate = false;
        if ( _sendUpdateProtocolTimer != null )
        {
            _sendUpdateProtocolTimer.Clear();
        }
        _isReward = true;
	}
}
