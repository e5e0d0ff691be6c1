/*
 * Drives one stage button on the world map. It reads the stage's type from the data table and
 * shows the stage number, lock state, boss picture, quest marker, event icon and three mission
 * slots, and it passes taps on to the world map. Create loads the prefab and calls Setup, which
 * relies on the child references SetChild gathers in Awake. _stageCode always holds the normal
 * code, and every lookup that depends on difficulty adds 1000000 back when _isHardMode is set, so
 * SetState must assign that flag before the boss, event and mission lookups run. Refresh re-reads
 * events, missions and lock state without rebuilding the button.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

using Constants.TableData;
using Constants.Protocol;
using Constants;

public class UIBtnStage : UIContainerRoot {
    /// <summary>
    /// Values match the table's stage_type column after the cast in Setup; NORMAL starts at 1, so
    /// MIDBOSS is 2 and BOSS is 3, and any other value is shown as a normal stage.
    /// </summary>
    private enum StageType {
        NORMAL = 1,
        MIDBOSS,
        BOSS
    }

    /// <summary>
    /// World map found on the first tap and reused after that.
    /// </summary>
    private UIWorldmap      _Map;

    ///-   Control
    protected UIButton _btnStage;
    protected PackedSprite _imgStageBg;
    protected SimpleSprite _imgBoss;
    protected PackedSprite _imgSelect;
    protected SimpleSprite _imgEvent;

    protected PackedSprite _imgStageAchiveBg;
    protected PackedSprite _imgStageAchiveSlot1;
    protected PackedSprite _imgStageAchiveSlot2;
    protected PackedSprite _imgStageAchiveSlot3;

    protected SpriteText _txtStageNum;
    protected PackedSprite _imgQuest;

    private int _stageCode = 0;
    /// <summary>
    /// One of normal, midboss or boss; used as the prefix of background animation names and as the
    /// selection frame's animation name.
    /// </summary>
    private string _stageGrade;
    /// <summary>
    /// Monster code that GetBossCode returns when the stage row has no icon_monster_code.
    /// </summary>
    private int _defaultBossKey = 401010931;

    /// <summary>
    /// Set by SetState; while true, stage lookups use _stageCode plus 1000000.
    /// </summary>
    public bool _isHardMode = false;
    public StageEvent _curEventInfo = null;

    //define method
    //static method
    public static string GetDefaultName()
    {
        return "UIBtnStage";
    }

    /// <summary>
    /// Loads the stage button prefab, parents it at the origin of target and fills it in for
    /// stageCode, which may be a hard-mode code.
    /// </summary>
    public static UIBtnStage Create(Transform target, int stageCode)
    {
        GameObject prefab = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351026);
               
        prefab.transform.parent = target;
        prefab.transform.localPosition = new Vector3( 0f,0f,0f );
                
        UIBtnStage ret = prefab.GetComponent<UIBtnStage>();
        ret.Setup( stageCode );

        return ret;
    }
    
    //unity event
    void Awake()
    {
        SetChild();
    }
    
    //control method
    protected void SetChild()
    {
        _btnStage = AddInputDelegate<UIButton>( transform, "_btnStage", OnClickStage );
        _imgStageBg = FindChildComponent<PackedSprite>( _btnStage.transform, "_imgStageBg" );
        _imgBoss = FindChildComponent<SimpleSprite>( _imgStageBg.transform, "_imgBoss" );
        _imgSelect = FindChildComponent<PackedSprite>( _btnStage.transform, "_imgSelect" );
        _imgEvent = FindChildComponent<SimpleSprite>( _btnStage.transform, "_imgEvent" );
        _txtStageNum = FindChildComponent<SpriteText>( _btnStage.transform, "_txtStageNum" );

        _imgStageAchiveBg = FindChildComponent<PackedSprite>( _btnStage.transform, "_imgStageAchiveBg" );
        _imgStageAchiveSlot1 = FindChildComponent<PackedSprite>( _imgStageAchiveBg.transform, "_imgStageAchiveSlot1" );
        _imgStageAchiveSlot2 = FindChildComponent<PackedSprite>( _imgStageAchiveBg.transform, "_imgStageAchiveSlot2" );
        _imgStageAchiveSlot3 = FindChildComponent<PackedSprite>( _imgStageAchiveBg.transform, "_imgStageAchiveSlot3" );

        _imgQuest = FindChildComponent<PackedSprite>( _btnStage.transform, "_imgQuest" );
    }

	public void Setup(int stageCode)
    {
        // A hard-mode code is reduced to its normal code, so the table read and the label below
        // always use the normal stage row.
        _stageCode = Constants.StageTable.IsHardModeCode( stageCode ) ? stageCode - 1000000 : stageCode;
        StageType curType = (StageType)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_stageCode, "stage_type");
        switch ( curType ) {
        case StageType.MIDBOSS :
            _stageGrade = "midboss";
            // The label is the last two digits, e.g. a code ending in 07 shows 7; boss stages show
            // no number.
            _txtStageNum.Text = (_stageCode % 100).ToString("N0");
            break;
        case StageType.BOSS :
            _stageGrade = "boss";
            _txtStageNum.Text = string.Empty;
            break;
        case StageType.NORMAL :
        default :
            _stageGrade = "normal";
            _txtStageNum.Text = ( _stageCode % 100 ).ToString( "N0" );
            break;
        }

        // For example _stageCode 123405 gives the object name UIBtnStage5_123405.
        gameObject.name = GetDefaultName() + (_stageCode % 100) + "_" + _stageCode;

        // The mode comes from the code passed in, not from _stageCode, which no longer carries the
        // hard-mode offset.
        bool isHardMode = Constants.StageTable.IsHardModeCode( stageCode );
        SetState( isHardMode );
        SetQuest( isHardMode );
        // Runs after SetState, which has already updated the slots, so the slots end up showing
        // the code passed in here.
        ProcessStageAchives( stageCode );
        SetStageEvent();
	}

    /// <summary>
    /// Fills the three mission slots from the stage's missions; a null list, or one with fewer than
    /// three entries, leaves the remaining slots false, and those slots show their progress
    /// animation.
    /// </summary>
    public void ProcessStageAchives( int stageCode )
    {
        // 업적 처리
        List<StageMissionData> missionData = SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData( stageCode );
        
        // 업적 정보에(servertime) 따라서 갱신되는 것이기 때문에, UI요청시 값을 다시 읽어옴.
        bool[] isClear = new bool[3]{ false, false, false };
        if(missionData != null) {
            for ( int i = 0; i < missionData.Count; i++ ) {
                isClear[i] = missionData[i].IsClear();
            }
        }

        SetAchiveInfo( isClear[0], isClear[1], isClear[2] );
    }

    /// <summary>
    /// Each slot plays success when its flag is true and progress otherwise; a slot that was not
    /// found is skipped.
    /// </summary>
    protected void SetAchiveInfo( bool slot1, bool slot2, bool slot3 )
    {
        if ( _imgStageAchiveSlot1 != null ) {
            if ( slot1 == true ) {
                _imgStageAchiveSlot1.PlayAnim( "success" );
            } else {
                _imgStageAchiveSlot1.PlayAnim( "progress" );
            }
        }

        if ( _imgStageAchiveSlot2 != null ) {
            if ( slot2 == true ) {
                _imgStageAchiveSlot2.PlayAnim( "success" );
            } else {
                _imgStageAchiveSlot2.PlayAnim( "progress" );
            }
        }

        if ( _imgStageAchiveSlot3 != null ) {
            if ( slot3 == true ) {
                _imgStageAchiveSlot3.PlayAnim( "success" );
            } else {
                _imgStageAchiveSlot3.PlayAnim( "progress" );
            }
        }

        return;
    }

    // 보스 이미지 체크
    public void CheckBossImg()
    {
        // Uses the difficulty-specific code because lock state and the boss icon entry are looked
        // up per difficulty.
        int stageCode = _stageCode + ( _isHardMode ? 1000000 : 0 );
        int monsterCode = GetBossCode( stageCode );

        // The boss picture is hidden for a locked stage or a non-positive monster code; otherwise
        // it is loaded from the monster's table row.
        if ( SingletonGameObjectBase<StageManager>.Instance.IsExistUnlockStage( stageCode ) == false || monsterCode <= 0 ) {
            _imgBoss.gameObject.SetActive( false );
        } else {
            SetBossImg( monsterCode );
        }

        return;
    }

    /// <summary>
    /// Reads icon_monster_code from the given stage row only when both the row and the column
    /// exist; otherwise returns the default key.
    /// </summary>
    public int GetBossCode( int currentStageCode )
    {        
        int bossKey = _defaultBossKey;
        if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( currentStageCode )
                && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( currentStageCode, "icon_monster_code" ) ) {
            bossKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( currentStageCode, "icon_monster_code" );
        }

        return bossKey;
    }

    public void SetBossImg( int monsterCode )
    {
        // A monster without icon_smallicon_key hides the picture rather than keeping the previous
        // one.
        if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData( monsterCode, "icon_smallicon_key" ) ) {
            _imgBoss.gameObject.SetActive( true );

            int pathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( monsterCode, "icon_smallicon_key" );
            ChangeSimpleSprite( _imgBoss, pathKey, 150, 150 );
        } else {
            _imgBoss.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Re-reads event, mission and lock state with the current _isHardMode. SetState repeats the
    /// mission update with the difficulty-aware code, and that later result is the one left on
    /// screen.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();

        SetStageEvent();
        ProcessStageAchives( _stageCode );
        SetState( _isHardMode );
    }

    public void SetStageEvent()
    {
        // Stores the current event in _curEventInfo, which the branch below reads.
        GetStageEvent();

        if ( _curEventInfo != null ) {
            _imgEvent.gameObject.SetActive( true );
            ChangeSimpleSprite( _imgEvent, _curEventInfo.GetEventIconPathKey(), 95, 95 );

        } else {
            _imgEvent.gameObject.SetActive( false );
        }

        return;
    }

    private void  GetStageEvent()
    {
        _curEventInfo = SingletonGameObjectBase<StageManager>.Instance.GetStageEventInfo( _stageCode + ( _isHardMode ? 1000000 : 0 ) );
    }

    public int GetStageCode()
    {
        return _stageCode;
    }

    public void SetSelect( bool isSelect )
    {
        _imgSelect.gameObject.SetActive( isSelect );

        if ( isSelect == true ) {
            // The selection frame's animation is named after the stage grade, so boss and mid-boss
            // stages get their own frame.
            _imgSelect.PlayAnim( _stageGrade );

            // The select tween starts only if the button is not already tweening, so selecting
            // again does not restart it.
            if ( false == Holoville.HOTween.HOTween.IsTweening( _btnStage.transform ) ) {
                PlaySelectAction( _btnStage.transform );
            }
        } else {
            // Deselecting stops the click or select tween on the button.
            StopClickAction( _btnStage.transform );
        }

        return;
    }

    public void SetState( bool isHardMode )
    {
        _isHardMode = isHardMode;
        // The number is shown first and hidden again below if the stage is locked.
        _txtStageNum.gameObject.SetActive( true );

        int stageCode = _stageCode + ( isHardMode ? 1000000 : 0 );
        StringBuilder strBuilder = new StringBuilder();
        strBuilder.Append( _stageGrade );

        // Only boss stages carry a boss picture; this check runs after _isHardMode is set, so the
        // right difficulty is checked.
        if ( _stageGrade == "boss") {
            CheckBossImg();
        }

        // Setting the state always clears the selection frame; SetSelect turns it back on.
        _imgSelect.gameObject.SetActive( false );
		// Unlocked stages, and one fixed stage code that is treated as unlocked regardless, append
		// _0; locked ones append _1 and lose their number, e.g. a locked boss plays boss_1.
		if(SingletonGameObjectBase<StageManager>.Instance.IsExistUnlockStage( stageCode ) || stageCode == 610201001 ) {
			strBuilder.Append( "_0" );
        } else {

            _txtStageNum.gameObject.SetActive( false );
            strBuilder.Append( "_1" );
        }

        _imgStageBg.PlayAnim( strBuilder.ToString() );
        strBuilder.Length = 0;

        ProcessStageAchives( stageCode );

        return;
    }

    public void SetQuest( bool isHardMode )
    {
        int pathKey = 0;
        // The quest lookup fills pathKey, which is used as the quest marker's animation name; a
        // negative key or a stage without a quest hides the marker.
        if ( SingletonGameObjectBase<QuestManager>.Instance.IsQuestStage( _stageCode + ( isHardMode ? 1000000 : 0 ), out pathKey ) == true ) {

            if ( pathKey >= 0 ) {
                _imgQuest.gameObject.SetActive( true );
                _imgQuest.PlayAnim( pathKey.ToString() );
            } else {
                _imgQuest.gameObject.SetActive( false );
            }
        } else {
            _imgQuest.gameObject.SetActive( false );
        }

        return;
    }

    // 월드맵에서 사용중
    protected void OnClickStage( ref POINTER_INFO ptr )
    {
        // Only a tap selects the stage; other pointer events are ignored.
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ) {
            // Drops input focus from every control except the pointer that tapped.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

            // The select tween is chained to start when the click tween finishes.
            PlayClickAction( _btnStage.transform, delegate { PlaySelectAction( _btnStage.transform ); } );
            PlayUISound( UIConstants.UISound.select_stage );

            if ( _Map == null ) {
                _Map = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIWorldmap.GetDefaultName() ) as UIWorldmap;
            }

            // Selection is not passed on while the map is moving, but the click tween and sound
            // still play.
            if ( _Map != null && _Map._isMoving == false ) {
                _Map.SelectStage( _stageCode + ( _isHardMode ? 1000000 : 0 ) );
            }
        }
    }
}
