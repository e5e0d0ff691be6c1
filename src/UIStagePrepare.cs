/*
 * Runs the stage-preparation screen. It shows the chosen stage's recommended level and gear score,
 * replay rewards, buyable blessings, missions and stamina cost, and it previews the hero and an
 * optional party partner as 3D models drawn by a separate camera. Create builds the container, and
 * Setup fills every panel before calling Open. Update then polls model loading each frame to gate
 * the start button, to send the party start request and run its two-second entry delay, and to
 * finish a close that was held back until models loaded. Party matching by random search, friend
 * invite or AI partner goes through SetWaitCountdown, SetOtherSeq, SetOther and the SetOtherInfo
 * coroutine, while three nested helper classes own the reward slots, blessing slots and model
 * panels.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class UIStagePrepare : UIContainerBase
{
    protected BTButton _btPrepareBg;
    protected PackedSprite _imgRecommandBg;
    protected SpriteText _txtRecommandLv;
    protected SpriteText _txtRecommandLvValue;
    protected SpriteText _txtRecommandValueGs;
    protected SpriteText _txtRecommandNameGs;

    protected PackedSprite _imgStageRewardBg;
    protected SpriteText _txtStageRewardTitle;
    protected SpriteText _txtStageReplayCount;
    /// <summary>
    /// Three slots, one per replay reward tier, built in SetChild from children named with suffixes
    /// 1 to 3; SetReplayReward fills each one with its tier index.
    /// </summary>
    protected ClearRewardSlot[] _clearRewardSlots;

    protected PackedSprite _imgStageBlessBg;
    protected SpriteText _txtStageBlessTitle;
    protected SpriteText _txtStageBlessTip;
    /// <summary>
    /// Attack and speed blessing slots. Their selection decides the buff codes sent with the start
    /// request, and their combined price is checked against the player's gems whenever either slot
    /// changes.
    /// </summary>
    protected BlessSlot _blessSlotAttack;
    protected BlessSlot _blessSlotSpeed;

    private BTButton _btGuestPlayRuleBg;
    private SpriteText _txtGuestPlayRule;
    /// <summary>
    /// Three detail lines of the guest rule panel, filled from consecutive localization codes in
    /// SetGuestPlayRule.
    /// </summary>
    private SpriteText[] _txtGuestPlayRuleDetail = new SpriteText[3];

    protected PackedSprite _imgStageNameBg;				
    protected PackedSprite _imgStageGrade;                // 49TO 스페셜 스테이지 처리를 위해 추가
    protected SpriteText _txtStageNumber;                 // 49TO 스페셜 스테이지 처리를 위해 추가
    protected SpriteText _txtStageName;
    protected PackedSprite _imgCharacterBg;

    protected UIButton _btnRandom;
    protected UIButton _btnInvite;
    protected UIButton _btnStart;
    protected UIButton _btnAutoReplay;
    protected PackedSprite _imgStamina;
    protected SpriteText _txtStamina;
    protected BTButton _imgAutoReplayNotice;

    protected GameObject _previewContainer;
    protected Camera _previewCamera;
    protected CharacterModelContainer _userCharacter;
    protected CharacterPotionSlot _hpPotionSlot;
    protected CharacterPotionSlot _mpPotionSlot;
    protected CharacterModelContainer _otherCharacter;
    protected PackedSprite _imgEmpty;
    protected PackedSprite _imgReady;

	protected SimpleSprite _imgEvent;
    protected PackedSprite _imgStageAchieveBg;
    /// <summary>
    /// Per-mission widgets indexed by AchieveUI; SetAchieve ignores indexes outside 0 to Max-1.
    /// </summary>
    protected Transform[] _ContainerAchieve = new Transform[(int)AchieveUI.Max];
    protected PackedSprite[] _AchieveMark = new PackedSprite[(int)AchieveUI.Max];
    protected SpriteText[] _txtAchieveDiscription = new SpriteText[(int)AchieveUI.Max];

	protected UIStageInstant _uiInstants;
    /// <summary>
    /// Title bar, created once and kept across Setup calls. Its close callback is CheckClose, so
    /// closing from the title takes the same deferred close path as the back key.
    /// </summary>
    protected UICommonBase _uiTitle;
    private StageType _stageType;
    /// <summary>
    /// Active matching countdown, if any. OnInputBack cancels it before doing anything else, and
    /// SetWaitCountdown replaces it.
    /// </summary>
    public UIWaitCountdownBase _waitCountdown;

    public int _AreaCode { get; protected set; }
    public int _StageCode { get; protected set; }
    public bool _IsHardMode { get; protected set; }
    /// <summary>
    /// Sequence of the partner the screen is showing; zero means none. SetOther only accepts data
    /// whose sequence equals this value, so callers set it first through SetOtherSeq.
    /// </summary>
    private int _otherSequence = 0;
    private int _otherVip = 0;
    private int _otherGs = 0;
    /// <summary>
    /// Partner's lobby data. RequestStageStart needs both a non-zero sequence and a non-empty name
    /// here before it sends the party start request.
    /// </summary>
    private Constants.LobbyCharacterInfo _otherInfo;
    public string _WaitName { get; protected set; }
    private StageEvent _stageEvent;
    private int _replayCount = 0;
    private int _rewardCount = 0;
    /// <summary>
    /// Replay reward table key read in SetStageInfo. Zero hides the reward panel in
    /// SetReplayReward, so SetStageInfo must run before SetReplayReward.
    /// </summary>
    private int _rewardCode = 0;

    protected Camera _uiCamera;
    /// <summary>
    /// Set when a close is requested while a model is still loading. Update then keeps start
    /// disabled and finishes the close once all models report complete.
    /// </summary>
    protected bool _isWaitClose = false;

    /// <summary>
    /// Set by the hero model's spawn callback in SetPlayerInfo. SetOtherInfo yields each frame
    /// until this is true, so the partner model is always created after the hero's.
    /// </summary>
    private bool _isHeroModelLoadComplete = false;
    /// <summary>
    /// True only when both panels report complete. A panel that has not created a model counts as
    /// complete, so in single mode this waits on the hero model alone.
    /// </summary>
    private bool _IsAllPartyMemberLoadCompleted
    {
        get { return _otherCharacter.IsCompleteCreateModel() && _userCharacter.IsCompleteCreateModel(); }
    }

    /// <summary>
    /// Set by SetAIPlayer when the partner is an AI-driven character. It lets StartStage send the
    /// start request directly in multi mode, adds the partner sequence to that request when friend
    /// matching, and clears the human-party flag passed to DungeonEnter.
    /// </summary>
    private bool _isAutoPlayer = false;
    /// <summary>
    /// Passed to both panels' DestoryCharacterModel on close and when the partner is cleared;
    /// changed only through SetRemoveManagerData.
    /// </summary>
    private bool _isRemoveManagerData = false;
    /// <summary>
    /// Returns the partner sequence only while that partner is an AI player, and 0 otherwise.
    /// </summary>
    private int GetFriendSeq()
    {
        return _isAutoPlayer ? _otherSequence : 0;
    }

    /// <summary>
    /// Runs at the end of a completed CloseProccess; Reset sets it so that a fresh screen opens for
    /// the same stage.
    /// </summary>
    private System.Action _closedAction = null;
    /// <summary>
    /// Passed with the start and dungeon-entry requests; when it is false the instant panel stays
    /// hidden.
    /// </summary>
    private bool _isHostMode = false;
    /// <summary>
    /// Public flag set by SetAIPlayer. Together with _isAutoPlayer it decides whether the start
    /// request carries the partner sequence.
    /// </summary>
    public bool IsFriendMatching;
    /// <summary>
    /// Seconds left before a multi-mode party enters the dungeon. SendStartStage sets it to 2 on
    /// success, and Update counts it down.
    /// </summary>
    private float _partyPlayWaitTime;
    /// <summary>
    /// Guard that makes Update send the party start request only once after its preconditions hold.
    /// </summary>
    private bool _isRequestStageStart;

    /// <summary>
    /// Rows of the mission panel; Max sizes the three per-mission arrays.
    /// </summary>
    private enum AchieveUI
    {
        Achieve1 = 0,
        Achieve2,
        Achieve3,
        Max,
    }

    public enum StageType
    {
        Single = 0,
        Multi,
    }

    /// <summary>
    /// Passed as the last argument of the friend-list request in OnClickInvite.
    /// </summary>
    private int _reqDummyFriendAI = 1;



    public static string GetDefaultName()
    {
        return "UIStagePrepare";
    }

    /// <summary>
    /// Factory that builds the container through the base class and immediately runs Setup, which
    /// ends by calling Open, so callers get a filled and opened screen. The partner arguments
    /// default to zero and an empty info, in which case no partner is shown.
    /// </summary>
    public static UIStagePrepare Create(StageType stageType, int areaCode, int stageCode, bool isHardMode, bool isHostMode, int otherVip = 0, int otherSequence = 0, int otherGs = 0,
        Constants.LobbyCharacterInfo otherInfo = default(Constants.LobbyCharacterInfo))
    {
        UIStagePrepare prepareUI = UIContainerBase.Create<UIStagePrepare>(GetDefaultName(), 351187);
        prepareUI.Setup(stageType, areaCode, stageCode, isHardMode, isHostMode, otherVip, otherSequence, otherGs, otherInfo);
        return prepareUI;
    }

    /// <summary>
    /// Marks this screen as handling the back input itself, which arrives in OnInputBack.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// A back press first cancels a visible matching countdown and stops there. Only a back press
    /// with no countdown showing starts the close path through CheckClose.
    /// </summary>
    public override void OnInputBack()
    {        
        if(null != _waitCountdown && _waitCountdown.gameObject.activeInHierarchy == true)
        {
            _waitCountdown.Cancel();
            _waitCountdown = null;
            return;
        }

        CheckClose();        
    }

    /// <summary>
    /// Registers with the back-step UI stack on wake; OnActiveBackStepUI refreshes the screen
    /// whenever it becomes active again.
    /// </summary>
    protected override void _Awake()
    {
        BackStepUI();
    }

    /// <summary>
    /// Sends the party start request once the partner is known. With no partner sequence or an
    /// empty name it returns without setting the guard, so Update tries again on later frames.
    /// </summary>
    private void RequestStageStart()
    {
        if (_otherInfo._Sequence == 0 || string.IsNullOrEmpty(_otherInfo._Name))
            return;

        SetWaitName(_otherInfo._Name);
        SendStartStage();
        _isRequestStageStart = true;
    }    
    
    /// <summary>
    /// Per-frame driver. In single mode it only gates start on model loading. In multi mode it
    /// sends the party start request once both models are loaded, and after the server accepts, it
    /// counts the two-second wait down and enters the dungeon. At 60 frames per second, 2f lasts
    /// about 120 frames. DungeonEnter fires once, because the timer is then negative and the
    /// countdown branch stops. When a close is pending, Update finishes it as soon as loading
    /// completes.
    /// </summary>
    protected void Update()
    {        
        if(false == _isWaitClose)
        {
            if(_stageType == StageType.Single)
            {
                _btnStart.controlIsEnabled = _IsAllPartyMemberLoadCompleted;
            }
            else
            {
                if(_IsAllPartyMemberLoadCompleted && _isRequestStageStart == false)
                {
                    RequestStageStart();
                }
                else if (_partyPlayWaitTime > 0f)
                {
                    _partyPlayWaitTime -= Time.deltaTime;
                    if(_partyPlayWaitTime < 0f)
                    {
                        // Reached only after the server accepted the party start, since only
                        // SendStartStage's success callback sets the timer.
                        DungeonEnter();
                    }
                }
            }
        }
        else
        {
            // While a close is pending, start stays disabled each frame until the models finish
            // loading and CloseProccess tears the screen down.
            _btnStart.controlIsEnabled = false;
            if(true == _IsAllPartyMemberLoadCompleted)
            {
                UILoadingIndicator.Hide();
                CloseProccess();
            }
        }

        // 스테미나 보유량이 부족할 경우 버튼 컨트롤 불가
        int staminaValue = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(_StageCode);
        StaminaInfo hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;
        // This per-frame check runs after the branches above. Start is disabled whenever the
        // stage's stamina cost is above the hero's ticket count, e.g. cost 6 and 5 tickets gives
        // disabled; otherwise the Single-mode load gate and the wait-close disable still apply.
        if (staminaValue > hero._TicketCount)
            _btnStart.controlIsEnabled = false;
        else
            _btnStart.controlIsEnabled = false == _isWaitClose && (_stageType != StageType.Single || _IsAllPartyMemberLoadCompleted);

    }

    /// <summary>
    /// Each open clears any AI partner still registered with StageManager and drops a pending
    /// close.
    /// </summary>
    protected override void OpenProccess()
    {
        _isWaitClose = false;
        SingletonGameObjectBase<StageManager>.Instance.SetAutoPlayer(null);
    }

    /// <summary>
    /// Destroys both preview models and the shared preview container when the container itself is
    /// destroyed; the null checks skip panels that were never built.
    /// </summary>
    protected override void DestroyContainerProccess()
    {
        if (null != _userCharacter) 
		    _userCharacter.DestoryCharacterModel(true);

        if (null != _otherCharacter) 
		    _otherCharacter.DestoryCharacterModel(true);

        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_previewContainer);
    }

    /// <summary>
    /// Close is deferred while any model is loading: the loading indicator is shown and Update
    /// calls this again once loading finishes. When loading is done, it destroys both models, the
    /// title bar, the preview container and this container, then runs _closedAction, such as the
    /// reopen queued by Reset.
    /// </summary>
    protected override void CloseProccess()
    {
        if(false == _IsAllPartyMemberLoadCompleted)
        {
            UILoadingIndicator.Show();
            _isWaitClose = true;
        }
        else
        {
            _userCharacter.DestoryCharacterModel(_isRemoveManagerData);
            _otherCharacter.DestoryCharacterModel(_isRemoveManagerData);

            if (null != _uiTitle)
                _uiTitle.Close();

            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_previewContainer);
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

            if (null != _closedAction)
                _closedAction();
        }
    }

    /// <summary>
    /// Looks up every widget by child name. The order matters because each lookup searches under a
    /// transform found earlier; for example, the reward slots search under _imgStageRewardBg. The
    /// potion slots and the partner placeholder images sit inside the model panels, so those panels
    /// are built first.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        _btPrepareBg = FindChildComponent<BTButton>(transform, "_btPrepareBg");
        _imgRecommandBg = FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgRecommandBg");
        _txtRecommandValueGs = FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtRecommandValue");
        _txtRecommandNameGs = FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtRecommandName");
        _txtRecommandLv = FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtRecommandLv");
        _txtRecommandLvValue = FindChildComponent<SpriteText>(_imgRecommandBg.transform, "_txtRecommandLvValue");

        _imgStageRewardBg = FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgStageRewardBg");
        _txtStageRewardTitle = FindChildComponent<SpriteText>(_imgStageRewardBg.transform, "_txtTitle");
        _txtStageReplayCount = FindChildComponent<SpriteText>(_imgStageRewardBg.transform, "_txtReplayCount");
        // Three reward tiers, whose child names end in 1, 2 and 3.
        _clearRewardSlots = new ClearRewardSlot[3];
        for(int i = 0; i < _clearRewardSlots.Length; ++i)
            _clearRewardSlots[i] = new ClearRewardSlot(this, _imgStageRewardBg.transform, "_imgRewardBg" + (i + 1));

        _imgStageBlessBg = FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgStageBlessBg");
        _txtStageBlessTitle = FindChildComponent<SpriteText>(_imgStageBlessBg.transform, "_txtTitle");
        _txtStageBlessTip = FindChildComponent<SpriteText>(_imgStageBlessBg.transform, "_txtTip");
        // Each blessing slot gets a validation callback that reruns the gem check for that slot
        // whenever it is toggled or auto-selected.
        _blessSlotAttack = new BlessSlot(this, _imgStageBlessBg.transform, "_imgBlessAttack", CheckBlessAttackValidate);
        _blessSlotSpeed = new BlessSlot(this, _imgStageBlessBg.transform, "_imgBlessSpeed", CheckBlessSpeedValidate);

        string[] aCompObjArray_AchieveContainer = new string[]{ "_stageAchieve1Discription", "_stageAchieve2Discription", "_stageAchieve3Discription" };
        string[] aCompObjArray_AchieveMark = new string[] { "_iconAchieveMark1", "_iconAchieveMark2", "_iconAchieveMark3" };
        string[] aCompObjArray_AchieveText = new string[] { "_txtAchieveDiscription1", "_txtAchieveDiscription2", "_txtAchieveDiscription3" };

        _imgStageAchieveBg = FindChildComponent<PackedSprite>(_btPrepareBg.transform, "_imgStageAchieveBg");
        // A missing mission container leaves that index's mark and text unset.
        for (int iAchieveIndex = 0; iAchieveIndex < (int)AchieveUI.Max; iAchieveIndex++)
        {
            _ContainerAchieve[iAchieveIndex] = FindChildComponent<Transform>(_imgStageAchieveBg.transform, aCompObjArray_AchieveContainer[iAchieveIndex]);
            if(null != _ContainerAchieve[iAchieveIndex])
            {
                _AchieveMark[iAchieveIndex] = FindChildComponent<PackedSprite>(_ContainerAchieve[iAchieveIndex], aCompObjArray_AchieveMark[iAchieveIndex]);
                _txtAchieveDiscription[iAchieveIndex] = FindChildComponent<SpriteText>(_ContainerAchieve[iAchieveIndex], aCompObjArray_AchieveText[iAchieveIndex]);
            }
        }

		_imgEvent = FindChildComponent<SimpleSprite>(_btPrepareBg.transform, "_imgStageEvent");

        SetChildGuestPlayRuleBg();
        SetChildStageName();

        _imgCharacterBg = FindChildComponent<PackedSprite>(transform, "_imgCharacterBg");
        _btnRandom = AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnRandom", OnClickRandom);
        _btnInvite = AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnInvite", OnClickInvite);
        _btnStart = AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnStart", OnClickStart);
        _btnAutoReplay = AddInputDelegate<UIButton>(_imgCharacterBg.transform, "_btnAutoReplay", OnClickSetAutoPlay);
        _imgAutoReplayNotice = FindChildComponent<BTButton>(_btnAutoReplay.transform, "_imgAutoReplayNotice");

        _imgStamina = FindChildComponent<PackedSprite>(_btnStart.transform, "_imgStamina");
        _txtStamina = FindChildComponent<SpriteText>(_btnStart.transform, "_txtStamina");

        var instantContainer = FindChildComponent<Transform>(_imgCharacterBg.transform, "_instantContainer");
        _uiInstants = UIStageInstant.Create(instantContainer, Vector2.zero);

        _userCharacter = new CharacterModelContainer(this, _imgCharacterBg.transform, "_userCharacter");
        _hpPotionSlot = new CharacterPotionSlot();
        // Both potion buttons share OnClickSlot, which offers to open the consumable shop. The
        // item icons are drawn at 0.8 scale, and the selection highlight starts hidden.
        _hpPotionSlot._btnSlot = AddInputDelegate<UIButton>(_userCharacter._container, "_btnSlotHpPotion", OnClickSlot);
        _hpPotionSlot._uiItem = UIItem.Create(_hpPotionSlot._btnSlot.transform, Vector2.zero, 0.8f);           
        _hpPotionSlot._imgSelect = FindChildComponent<PackedSprite>(_hpPotionSlot._btnSlot.transform, "_imgSelect");
        _hpPotionSlot._imgSelect.gameObject.SetActive(false);
        _mpPotionSlot = new CharacterPotionSlot();
        _mpPotionSlot._btnSlot = AddInputDelegate<UIButton>(_userCharacter._container, "_btnSlotMpPotion", OnClickSlot);
        _mpPotionSlot._uiItem = UIItem.Create(_mpPotionSlot._btnSlot.transform, Vector2.zero, 0.8f);
        _mpPotionSlot._imgSelect = FindChildComponent<PackedSprite>(_mpPotionSlot._btnSlot.transform, "_imgSelect");
        _mpPotionSlot._imgSelect.gameObject.SetActive(false);
        _otherCharacter = new CharacterModelContainer(this, _imgCharacterBg.transform, "_otherCharacter");
        _imgEmpty = FindChildComponent<PackedSprite>(_otherCharacter._container, "_imgEmpty");
        _imgReady = FindChildComponent<PackedSprite>(_otherCharacter._container, "_imgReady");

        // The screen's own UI camera; Setup sizes it to the screen height.
        _uiCamera = transform.FindChild("_uiCamera").GetComponent<Camera>();
    }

    /// <summary>
    /// Finds the guest rule panel and its three detail lines, named with suffixes 1 to 3 under
    /// "_imgGuestPlayRule".
    /// </summary>
    private void SetChildGuestPlayRuleBg()
    {
        _btGuestPlayRuleBg = FindChildComponent<BTButton>(transform, "_btGuestPlayRuleBg");
        _txtGuestPlayRule = FindChildComponent<SpriteText>(_btGuestPlayRuleBg.transform, "_imgGuestPlayRule/_txtGuestPlayRule");

        for (int i = 0; i < _txtGuestPlayRuleDetail.Length; i++)
        {
            _txtGuestPlayRuleDetail[i] = FindChildComponent<SpriteText>(_btGuestPlayRuleBg.transform, "_imgGuestPlayRule/_txtGuestPlayRuleDetail" + (i + 1));
        }
    }

    /// <summary>
    /// The stage number text sits under the grade image, so the grade image must be found first.
    /// </summary>
    private void SetChildStageName()
    {
        _imgStageNameBg = FindChildComponent<PackedSprite>(transform, "_imgStageNameBg");
        _txtStageName = FindChildComponent<SpriteText>(_imgStageNameBg.transform, "_txtStageName");
        _imgStageGrade = FindChildComponent<PackedSprite>(_imgStageNameBg.transform, "_imgStageGrade");
        _txtStageNumber = FindChildComponent<SpriteText>(_imgStageGrade.transform, "_txtStageNumber");
    }

    /// <summary>
    /// Stores the stage parameters and fills every panel. Order matters: SetLeftPanel reads stage
    /// data and sets _rewardCode before SetReplayReward uses it, and SetPlayerInfo starts the hero
    /// model whose completion SetOtherInfo waits on. A partner is applied only when otherSequence
    /// is positive, and its name becomes the wait name. Last, the UI camera's orthographic size is
    /// set to half the screen height, so one world unit spans one pixel (1080 pixels gives 540),
    /// and the screen is opened.
    /// </summary>
    public void Setup(StageType stageType, int areaCode, int stageCode, bool isHardMode, bool isHostMode, int otherVip, int otherSequence, int otherGs, Constants.LobbyCharacterInfo otherInfo)
    {
        _stageType = stageType;
        _AreaCode = areaCode;
        _StageCode = stageCode;
        _IsHardMode = isHardMode;
        _isHostMode = isHostMode;
        _stageEvent = SingletonGameObjectBase<StageManager>.Instance.GetStageEventInfo(_StageCode);

        if(null == _uiTitle)                      // 49TO 스페셜 스테이지 처리를 위해 수정
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIStagePrepare, UIConstants.Property.StageInstant, UIConstants.Property.Stamina, UIConstants.Property.Gem, UIConstants.Property.None, CheckClose);
		}
        // The title bar and the character panel are put on the same layer.
        _uiTitle.SetLayer("UICONCOM2");
        _imgCharacterBg.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");

        SetLeftPanel();
        SetPlayerInfo();
        SetPlayerPotion();
        SetInstant();
        SetStageEvent();
        SetAutoReplayButton();        

        if(0 < otherSequence)
        {
            SetOtherSeq(otherSequence);
            SetOther(otherSequence, otherVip, otherGs, otherInfo);

            if (string.IsNullOrEmpty(_otherInfo._Name) == false)
                SetWaitName(_otherInfo._Name);
        }
        
        _uiCamera.orthographicSize = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
        _uiCamera.farClipPlane = 11000f;

        Open();
    }

    /// <summary>
    /// Guest view: replaces the preparation panel with the rules panel and hides the random, invite
    /// and start buttons. Detail line i reads code 920202510 + i, so the three lines use three
    /// consecutive codes.
    /// </summary>
    private void SetGuestPlayRule()
    {
        _btGuestPlayRuleBg.gameObject.SetActive(true);
        _btPrepareBg.gameObject.SetActive(false);

        _txtGuestPlayRule.Text = LocalizationUtil.GetMent(920202509);
        for(int i = 0; i < _txtGuestPlayRuleDetail.Length; i++)
        {
            _txtGuestPlayRuleDetail[i].Text = LocalizationUtil.GetMent(920202510 + i);
        }

        _btnRandom.gameObject.SetActive(false);
        _btnInvite.gameObject.SetActive(false);
        _btnStart.gameObject.SetActive(false);
    }

    /// <summary>
    /// Host view: shows the preparation panel and fills it. SetStageInfo runs before
    /// SetReplayReward because it loads the reward code.
    /// </summary>
    private void SetHostPlayRule()
    {
        _btPrepareBg.gameObject.SetActive(true);
        _btGuestPlayRuleBg.gameObject.SetActive(false);

        SetStageType();
        SetStageInfo();
        SetReplayReward();
        SetBlessInfo();

        SetStageAchieveInfo();
    }

    /// <summary>
    /// The guest view is chosen only in multi mode, when a PartyNetManager instance exists and
    /// reports this client as guest. Every other case, single mode included, gets the host view.
    /// </summary>
    private void SetLeftPanel()
    {
        SetStageName();

        if (_stageType != StageType.Single && SingletonGameObjectBase<PartyNetManager>.IsRelease() == false
            && SingletonGameObjectBase<PartyNetManager>.Instance.IsGuest())
        {
            SetGuestPlayRule();
        }
        else
        {
            SetHostPlayRule();
        }
    }


	/// <summary>
	/// Shows the stage event icon at 95 by 95 when StageManager has an event for this stage, and
	/// hides it otherwise.
	/// </summary>
	public void SetStageEvent()
    {
        if (null != _stageEvent)
		{
			_imgEvent.gameObject.SetActive(true);
			ChangeSimpleSprite(_imgEvent, _stageEvent.GetEventIconPathKey(), 95, 95);
		}
		else
		{
			_imgEvent.gameObject.SetActive(false);
		}
    }

    /// <summary>
    /// Two-step close. The first call shows the loading indicator and marks the close pending, and
    /// Update completes it once the models are loaded. A later call, made while the close is
    /// pending and loading is done, closes directly. Every call releases the PartyNetManager
    /// singleton.
    /// </summary>
    public void CheckClose()
    {
        if(true == _isWaitClose && true == _IsAllPartyMemberLoadCompleted)
        {
            UILoadingIndicator.Hide();
            Close();
        }
        else
        {
            UILoadingIndicator.Show();
            _isWaitClose = true;
        }

        SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
    }

    /// <summary>
    /// Updates the replay count, rewards, potions and instant panel; does nothing while the screen
    /// is inactive in the hierarchy.
    /// </summary>
    public override void Refresh()
    {
        if (!gameObject.activeInHierarchy)
            return;

        SetReplayReward();
        SetPlayerPotion();

        _uiInstants.Refresh();
    }

    protected override void OnActiveBackStepUI(bool isActive)
    {
        base.OnActiveBackStepUI(isActive);
        if (isActive)
            Refresh();
    }

    /// <summary>
    /// Tapping a potion slot asks for confirmation and, on confirm, opens the consumable item shop
    /// through ContentsExcuteManager.
    /// </summary>
    protected void OnClickSlot(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            // 상점 화면으로 이동
            UISystemPopUp.Show(new SystemPopupInfo(920848103, () =>{
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ConsumableItemShop);
            }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null),false);
        }
    }

    /// <summary>
    /// Random matching. After quest validation, a popup rejects the tap when the stamina cost
    /// exceeds the hero's tickets. Otherwise the inventory check runs, and if it allows starting,
    /// both matching buttons are disabled, the party server is informed and, on success, a random
    /// match for this stage is registered. The countdown's cancel action releases PartyNetManager
    /// and re-enables the buttons.
    /// </summary>
    protected void OnClickRandom(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<QuestManager>.Instance.ValidateNewOrCompletedQuest(() =>
            {
                // 스테미나 보유량이 부족할 경우 버튼 컨트롤 불가
                int staminaValue = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(_StageCode);
                StaminaInfo hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;

                if(staminaValue > hero._TicketCount)
                {
                    SystemPopupInfo popupInfo = new SystemPopupInfo(920807002);
                    UISystemPopUp.Show(popupInfo, false);
                }
                else
                {
                    SingletonBase<ItemManager>.Instance.InvenCheckBeforeStage((isStart) =>
                    {
                        if (isStart)
                        {
                            SetEnablePartyMatchingBtns(false);
                            // The countdown below is created right away, without waiting for this
                            // reply.
                            ProtocolManager.Instance.channelUrlProtocol.RequestInformPartyServer(isSuccess => {
                                if(isSuccess)
                                    SingletonGameObjectBase<PartyNetManager>.Instance.SetMatchingInfo(Constants.StagePlayingInfo.StartMatchingType.Random, _StageCode);
                            });
                            SetWaitCountdown(UIPartyRandomWaitCountdown.Create(LocalizationUtil.GetMent(920202401), () =>
                             {
                                 SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
                                 SetEnablePartyMatchingBtns(true);
                             }));
                        }
                    });
                }                
            });
        }
    }

    /// <summary>
    /// Installs an AI-driven partner. It registers the partner with StageManager, collects its
    /// equipped item codes, marks the screen as auto-player and friend matching, then shows the
    /// partner through SetOtherSeq and SetOther. Dictionary.Add throws if two equipped items share
    /// an item code.
    /// </summary>
    public void SetAIPlayer(PartyMatchedPlayerInfo matchedPlayerInfo)
    {
        SingletonGameObjectBase<StageManager>.Instance.SetAutoPlayer(matchedPlayerInfo);
        var equips = SingletonBase<ItemManager>.Instance.GetCharacterEquipItems(matchedPlayerInfo._CharacterSeq);
        var itemCodes = new List<int>();
        var enchantLevels = new Dictionary<int, int>();
        for (int i = 0; i < equips.Count; ++i)
        {
            itemCodes.Add(equips.ElementAt(i).Value._ItemCode);
            enchantLevels.Add(equips.ElementAt(i).Value._ItemCode, equips.ElementAt(i).Value._EnchantLevel);
        }

        _isAutoPlayer = true;
        IsFriendMatching = true;
        var info = new Constants.LobbyCharacterInfo(matchedPlayerInfo._CharacterSeq, matchedPlayerInfo._ClassCode, matchedPlayerInfo._Name, matchedPlayerInfo._Levels, itemCodes);
        SetOtherSeq(matchedPlayerInfo._CharacterSeq);
        SetOther(matchedPlayerInfo._CharacterSeq, matchedPlayerInfo._Vip, matchedPlayerInfo._HS, info);
    }

    public void SetRemoveManagerData(bool isRemove)
    {
        _isRemoveManagerData = isRemove;
    }

    /// <summary>
    /// Restarts the screen. It asks PartyNetManager to destroy itself if an instance exists,
    /// forgets the partner, and queues a closed action that creates a new screen with the same
    /// stage type, area, stage, difficulty and host flag but no partner. That action runs only when
    /// CloseProccess completes, so the new screen appears after any loading model finishes.
    /// </summary>
    public void Reset()
    {
        if (SingletonGameObjectBase<PartyNetManager>.IsRelease() == false)
            SingletonGameObjectBase<PartyNetManager>.Instance.ReserveSelfDestory();
        _otherSequence = 0;
        _closedAction = () =>
        {
            Create(_stageType, _AreaCode, _StageCode, _IsHardMode, _isHostMode);
        };
        Close();
    }

    /// <summary>
    /// Invite. After quest validation and StageManager's stamina check, it fetches the friend list
    /// and opens the invite screen only if that request succeeds.
    /// </summary>
    protected void OnClickInvite(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            SingletonGameObjectBase<QuestManager>.Instance.ValidateNewOrCompletedQuest(() =>
            {
                if (SingletonGameObjectBase<StageManager>.Instance.IsUsableStamina(_StageCode))
                {
                    ProtocolManager.Instance.friendProtocol.RequestGetFriendList(isSuccess =>
                    {
                        if (isSuccess)
                            UIPartyInvite.Create();                        
                    }, _reqDummyFriendAI);
                }                
            });

        }
    }

    /// <summary>
    /// Start tap. Stage codes of 0 or below are ignored; otherwise the inventory check decides
    /// between StartStage and a warning sound.
    /// </summary>
    protected void OnClickStart(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            if (0 >= _StageCode)
                return;

            PlayClickAction(ptr.targetObj.transform);

            SingletonBase<ItemManager>.Instance.InvenCheckBeforeStage((isStart) =>
            {
                if (isStart)
                    StartStage();
                else
                    PlayUISound(UIConstants.UISound.effect_warning);
            });
        }
    }

    /// <summary>
    /// Auto replay. After the inventory check, it registers a replay of this stage with
    /// StageReplayManager and starts the stage only once that call reports the replay is set.
    /// </summary>
    protected void OnClickSetAutoPlay(ref POINTER_INFO ptr)
    {
        if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);

            SingletonBase<ItemManager>.Instance.InvenCheckBeforeStage((isStart) =>
            {
                if (isStart)
                {
                    SingletonGameObjectBase<StageReplayManager>.Instance.SetReplay(_StageCode, (isSetting) =>
                    {
                        if(isSetting)
                            StartStage();
                    });
                }
                else
                    PlayUISound(UIConstants.UISound.effect_warning);
            });            
        }
    }    

    /// <summary>
    /// The third argument is true only for a multi-mode party with a human partner; it is false in
    /// single mode and with an AI partner.
    /// </summary>
    public void DungeonEnter()
    {
        PlayUISound(UIConstants.UISound.button_dungeonenter);
        SingletonGameObjectBase<StageManager>.Instance.DungeonEnter(_StageCode, _IsHardMode, (_stageType == StageType.Multi && false == _isAutoPlayer), _isHostMode);
    }

    /// <summary>
    /// Sends the start request with the selected blessing codes and the party flags. The partner
    /// sequence goes along only for friend matching with an AI partner, and 0 otherwise. If the
    /// server refuses, the stored stage code is reset to 0. On success, single mode enters at once,
    /// while multi mode sets a two-second wait that Update counts down before DungeonEnter.
    /// </summary>
    private void SendStartStage()
    {
        SingletonGameObjectBase<StageManager>.Instance.SendStartStage(GetBuff1Code(), GetBuff2Code(),
            _StageCode, 0, _stageType != StageType.Single, _isHostMode, IsFriendMatching && _isAutoPlayer ? _otherSequence : 0, IsFriendMatching, isStart =>
            {
                if (isStart == false)
                    SingletonGameObjectBase<StageManager>.Instance.SetStageCode(0);
                else
                {
                    if (_stageType == StageType.Single)
                        DungeonEnter();
                    else
                        _partyPlayWaitTime = 2f;
                }
            });
    }

    /// <summary>
    /// Returns the attack blessing code only while its selection mark is active in the hierarchy,
    /// and 0 otherwise; GetBuff2Code does the same for speed. Because the check uses
    /// activeInHierarchy, a selection under a hidden panel reads as unselected.
    /// </summary>
    private int GetBuff1Code()
    {
        if((null != _blessSlotAttack) && (true == _blessSlotAttack.IsSelect()))
            return _blessSlotAttack._blessCode;

        return 0;
    }

    private int GetBuff2Code()
    {
        if((null != _blessSlotSpeed) && (true == _blessSlotSpeed.IsSelect()))
            return _blessSlotSpeed._blessCode;

        return 0;
    }

    /// <summary>
    /// After quest validation and StageManager's entry check, this sends the start request at once
    /// for single mode or an AI partner. A multi-mode party with a human partner starts from Update
    /// instead, once both models load.
    /// </summary>
    private void StartStage()
    {
        SingletonGameObjectBase<QuestManager>.Instance.ValidateNewOrCompletedQuest(() =>
        {
            if (SingletonGameObjectBase<StageManager>.Instance.IsEnterStage(_StageCode))
            {
                // 싱글 모드일 경우 바로 스테이지 시작
                // 멀티 모드일 경우 상대방이 들어와있을 경우 바로 스테이지 시작
                if (_stageType == StageType.Single || _isAutoPlayer)
                {
                    SendStartStage();
                }
            }
        });        
    }

    private void CheckBlessAttackValidate()
    {
        CheckBlessValidate(_blessSlotAttack);        
    }

    private void CheckBlessSpeedValidate()
    {
        CheckBlessValidate(_blessSlotSpeed);
    }

    /// <summary>
    /// Sums the prices of all selected blessings, not just the target's, and asks GameInfo whether
    /// the total is affordable. If it is not, only the slot that just changed is deselected, and
    /// the not-enough-gem popup offers the cash shop. Example: attack at 100 is already selected,
    /// speed at 150 is just selected, and 200 is owned. The total of 250 fails, so speed is cleared
    /// and attack stays.
    /// </summary>
    private void CheckBlessValidate(BlessSlot targetSlot)
    {
        int totalPrice = 0;
        if(_blessSlotAttack.IsSelect())
        {
            totalPrice += _blessSlotAttack.GetPrice();
        }

        if(_blessSlotSpeed.IsSelect())
        {
            totalPrice += _blessSlotSpeed.GetPrice();
        }

        if (SingletonBase<GameInfo>.Instance.IsPossiblePurchase(0, totalPrice) == false)
        {
            targetSlot.SetSelect(false);
            UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupCashShop);
        }
    }

    /// <summary>
    /// Fills the panel labels, then lays out for the mode. Single mode moves the hero panel right
    /// to x 125, hides the partner, hides invite and random, and shows start disabled until Update
    /// sees the models loaded. Multi mode centers the hero, shows the partner as an empty
    /// placeholder, shows random and invite, and hides start, because the party start goes through
    /// Update.
    /// </summary>
    private void SetStageType()
    {
        _txtRecommandLv.Text = LocalizationUtil.GetMent(920202101);
        _txtRecommandNameGs.Text = LocalizationUtil.GetMent(920202102);
        _txtStageRewardTitle.Text = LocalizationUtil.GetMent(920202202);
        _txtStageBlessTitle.Text = LocalizationUtil.GetMent(920202203);
        _txtStageBlessTip.Text = LocalizationUtil.GetMent(920202204);

        switch (_stageType)
        {
            case StageType.Single:
                _userCharacter._container.localPosition = new Vector3(125f, 0f, _userCharacter._container.localPosition.z);
                _userCharacter._imgAvatarBg.transform.localPosition = new Vector3(17f, -152f, 0f);
                _userCharacter.SetVisible(true);
                _otherCharacter.SetVisible(false);
                _btnInvite.gameObject.SetActive(false);
                _btnRandom.gameObject.SetActive(false);
                _btnStart.Text = LocalizationUtil.GetMent(920202205);
                _btnStart.controlIsEnabled = false;
                _btnStart.gameObject.SetActive(true);
                break;

            case StageType.Multi:
                _userCharacter._container.localPosition = new Vector3(0f, 0f, _userCharacter._container.localPosition.z);
                _userCharacter._imgAvatarBg.transform.localPosition = new Vector3(0f, -156f, 0f);
                _userCharacter.SetVisible(true);
                _otherCharacter.SetVisible(true);
                _otherCharacter._imgNameBg.gameObject.SetActive(false);
                _imgEmpty.gameObject.SetActive(true);
                _imgReady.gameObject.SetActive(false);
                _btnInvite.gameObject.SetActive(true);
                _btnRandom.gameObject.SetActive(true);
                _btnRandom.Text = LocalizationUtil.GetMent(920202303);
                _btnInvite.Text = LocalizationUtil.GetMent(920202304);
                _btnStart.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Auto replay is offered only in single mode. It is enabled only when StageMissionManager
    /// reports every mission of this stage cleared; otherwise the notice is shown.
    /// </summary>
    private void SetAutoReplayButton()
    {
        if (_btnAutoReplay == null)
            return;

        bool isGlobalActived = false;
        if (_stageType == StageType.Single)
            isGlobalActived = true;

        _btnAutoReplay.gameObject.SetActive(isGlobalActived);

        if (isGlobalActived == false)
            return;

        bool hasAchieveCompleted = SingletonGameObjectBase<StageMissionManager>.Instance.IsAllClearMission(_StageCode);
        _btnAutoReplay.controlIsEnabled = hasAchieveCompleted;
        _imgAutoReplayNotice.gameObject.SetActive(!hasAchieveCompleted);

    }

    /// <summary>
    /// For a positive stage code, reads the reward key, recommended gear score and recommended
    /// level. Each value turns red when it exceeds the hero's own: a recommended 5,000 against a
    /// hero score of 4,800 is red, while equal values stay white. It then shows the stamina cost
    /// from EventManager.
    /// </summary>
    private void SetStageInfo()
    {
        if (_StageCode > 0)
        {
            _rewardCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_StageCode, "stage_replay_reward_code");

            var whiteColor = Color.white;
            var redColor = new Color(1.0f, 0.2118f, 0.2118f);

            int recommandGs = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_StageCode, "recommend_hs");
            _txtRecommandValueGs.Text = recommandGs.ToString("N0");
            _txtRecommandValueGs.SetColor(recommandGs <= CharacterManager.GetHeroGearScore() ? whiteColor : redColor);

            int recommandLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_StageCode, "recommend_cha_level");
            _txtRecommandLvValue.Text = recommandLevel.ToString("N0");
            _txtRecommandLvValue.SetColor(recommandLevel <= CharacterManager.GetHeroLevel(LevelType.Normal) ? whiteColor : redColor);

            int staminaValue = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(_StageCode);
            _txtStamina.Text = Convert.ToString(staminaValue);             
        }
    }

    /// <summary>
    /// 49TO 스페셜 스테이지 처리를 위해 수정
    /// </summary>  
    private void SetStageName()
    {
        _txtStageName.Text = LocalizationUtil.FindName(_StageCode);
        // The number shows only the last two digits of the stage code: 10215 gives "15", and 10200
        // gives "0".
        _txtStageNumber.Text = (_StageCode % 100).ToString();        
    }

    /// <summary>
    /// 49TO 스페셜 스테이지 처리를 위해 수정 시작
    /// </summary>
    private void SetReplayReward()
    {
        // A stage with no clear record shows 0 replays; otherwise its play count is used, and each
        // reward slot compares that count with its own threshold.
        StageInfo info = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(_StageCode);
        if (null == info)
        {
            _replayCount = 0;
            _rewardCount = 0;
        }
        else
        {
            _replayCount = info.PlayCount;
        }
        
        Constants.StringReplace text = new Constants.StringReplace(LocalizationUtil.GetMent(920202206), _replayCount.ToString());
        _txtStageReplayCount.Text = text._NewText;

        // The reward panel shows only when SetStageInfo has loaded a positive reward key; in the
        // guest view that key stays 0, so Refresh hides the panel.
        if (_rewardCode > 0)
        {
            _imgStageRewardBg.gameObject.SetActive(true);
            for (int i = 0; i < _clearRewardSlots.Length; ++i)
            {
                _clearRewardSlots[i].SetText(i, _StageCode, _rewardCode, _replayCount);
            }
        }
        else
        {
            _imgStageRewardBg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reads both blessing codes and gem prices from the stage table. SetBless auto-selects a free
    /// blessing and runs its validation callback.
    /// </summary>
    private void SetBlessInfo()
    {
        int attackCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_StageCode, Constants.StageTable.StageBuff1Code);
        int attackPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_StageCode, Constants.StageTable.StageBuff1PriceGem);        

        int speedCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_StageCode, Constants.StageTable.StageBuff2Code);;
        int speedPrice = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_StageCode, Constants.StageTable.StageBuff2PriceGem);

        _blessSlotAttack.SetBless(attackCode, attackPrice);
        _blessSlotSpeed.SetBless(speedCode, speedPrice);
    }

    /// <summary>
    /// Builds the name line from the level, then the paragon level in brackets once the normal
    /// level reaches the table threshold, then the name. With a threshold of 70, level 70 adds the
    /// bracket and level 69 omits it. The gear-score text shrinks from 24 to 20 when its formatted
    /// form passes 8 characters: "123,456" stays at 24, while "12,345,678" uses 20. Last, it starts
    /// the hero model, whose callback sets _isHeroModelLoadComplete.
    /// </summary>
    private void SetPlayerInfo()
    {
        _userCharacter._imgNameBg.gameObject.SetActive(true);

        var sb = new StringBuilder();
        sb.Append("[#FFD146]");
        sb.Append(LocalizationUtil.GetMent(920250011));
        sb.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)LevelType.Normal]._Value.ToString("N0"));

        int paragonValue = Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204011, "value"));
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)LevelType.Normal]._Value >= paragonValue)
        {
            sb.Append("[#DE62F4](");
            sb.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)LevelType.Paragon]._Value.ToString("N0"));
            sb.Append(") [#FFD146]");
        }

        sb.Append("  ");        
        sb.Append(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
        _userCharacter._txtName.Text = sb.ToString();
        sb.Length = 0;

        _userCharacter._txtGs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
        if(_userCharacter._txtGs.Text.Length > 8)
        {
            _userCharacter._txtGs.SetCharacterSize(20f);
        }
        else
        {
            _userCharacter._txtGs.SetCharacterSize(24f);
        }

        _userCharacter.CreateCharacter(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel
            , () =>
            {
                _isHeroModelLoadComplete = true;
            }
        );
    }

    /// <summary>
    /// Fills mission rows from StageMissionManager in list order; a null list leaves the rows as
    /// they are.
    /// </summary>
    private void SetStageAchieveInfo()
    {
        List<StageMissionData> stageMissionData = SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData(_StageCode);
        if(null != stageMissionData)
        {
            for(int iIndex = 0; iIndex < stageMissionData.Count; iIndex++)
            {
                SetAchieve(iIndex, stageMissionData[iIndex].IsClear(), stageMissionData[iIndex].GetMissionName());
            }
        }
    }

    /// <summary>
    /// Cleared missions play "success" and turn green; the rest play "progress" and stay white.
    /// Indexes outside 0 to 2 are ignored, so a fourth mission is not shown.
    /// </summary>
    private void SetAchieve(int Index, bool isMissionClear, string strMissionName)
    {
        string strAnimString = string.Empty;
        strAnimString = (true == isMissionClear) ? "success" : "progress";
        
        
        Color clMissionTextColor = (true == isMissionClear) ? new Color(0.0f, 1.0f, 0.0f, 1.0f) : new Color(1.0f, 1.0f, 1.0f, 1.0f);
        if (Index >= 0 && Index < (int)AchieveUI.Max)
        {
            _AchieveMark[Index].PlayAnim(strAnimString);
            _txtAchieveDiscription[Index].Color = clMissionTextColor;
            _txtAchieveDiscription[Index].Text = strMissionName;                    
        }
    }

    /// <summary>
    /// The instant panel is set up only in host mode and shown only in single mode, so a guest
    /// never sees it.
    /// </summary>
    private void SetInstant()
    {
        if(true == _isHostMode)
        {
            _uiInstants.Setup(_StageCode, _IsHardMode);
            _uiInstants.gameObject.SetActive(_stageType == StageType.Single);
        }
        else
        {
            _uiInstants.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the potion slots only when a hero sequence is set, and fills each one with the hero's
    /// item for a fixed item code.
    /// </summary>
    private void SetPlayerPotion()
    {
        if (0 < SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq)
        {
            _hpPotionSlot._btnSlot.gameObject.SetActive(true);
            _mpPotionSlot._btnSlot.gameObject.SetActive(true);

            ItemBase hpPotion = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 100210008);
            _hpPotionSlot._uiItem.SetData(hpPotion);

            ItemBase mpPotion = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 100210009);
            _mpPotionSlot._uiItem.SetData(mpPotion);
        }
        else
        {
            _hpPotionSlot._btnSlot.gameObject.SetActive(false);
            _mpPotionSlot._btnSlot.gameObject.SetActive(false);
        }        
    }

    /// <summary>
    /// Replacing a countdown with another cancels the old one, while clearing with null closes it
    /// instead. The new countdown's scale is reset to 1.
    /// </summary>
    public void SetWaitCountdown(UIWaitCountdownBase waitCountdown = null)
    {
        if (waitCountdown != null && _waitCountdown != null)
        {
            _waitCountdown.Cancel();
            _waitCountdown = null;
        }
        else if (_waitCountdown != null)
        {
            _waitCountdown.Close();
            _waitCountdown = null;
        }

        _waitCountdown = waitCountdown;
        if (_waitCountdown != null)
            _waitCountdown.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void SetWaitName(string name)
    {
        _WaitName = name;
    }

    /// <summary>
    /// Clears the partner. Sequence 0 makes SetOther accept the empty info, and SetOtherInfo then
    /// hides the model and re-enables the matching buttons.
    /// </summary>
    public void ClearOther()
    {
        SetOtherSeq(0);
        SetOther(0, 0, 0, new Constants.LobbyCharacterInfo());
        SetWaitName(string.Empty);
        StartCoroutine(SetOtherInfo());
    }

    public void SetOtherSeq(int otherSeq)
    {
        _otherSequence = otherSeq;
    }

    /// <summary>
    /// Drops data whose sequence differs from the one set by SetOtherSeq; otherwise it stores the
    /// values and starts SetOtherInfo.
    /// </summary>
    public void SetOther(int otherSequence, int otherVip, int otherGs, Constants.LobbyCharacterInfo otherInfo)
    {
        if (_otherSequence != otherSequence)
            return;

        _otherVip = otherVip;
        _otherGs = otherGs;
        _otherInfo = otherInfo;

        StartCoroutine(SetOtherInfo());
    }

    /// <summary>
    /// Coroutine that shows the loading indicator and waits frame by frame for the hero model, so
    /// partner setup never starts before the hero's. For a positive sequence, or the one negative
    /// sequence also tested, it shows the partner's name, levels, gear score and AI badge, spawns
    /// the partner model, hides the indicator from the spawn callback, and disables matching.
    /// Otherwise it clears the partner slot, destroys its model, hides the indicator and re-enables
    /// matching.
    /// </summary>
    IEnumerator SetOtherInfo()
    {
        UILoadingIndicator.Show();
        while (false == _isHeroModelLoadComplete)
        {
            yield return null;
        }

        if (null != _otherCharacter)
        {
            _imgReady.gameObject.SetActive(false);
            if (0 < _otherSequence || -100000100 == _otherSequence)
            {
                _imgEmpty.gameObject.SetActive(false);
                _otherCharacter._imgNameBg.gameObject.SetActive(true);
                var sb = new StringBuilder();
                sb.Append("[#C4DF9B]");
                sb.Append(LocalizationUtil.GetMent(920250011));
                sb.Append(_otherInfo._Levels[(int)LevelType.Normal].ToString("N0"));

                // The paragon threshold here comes from LocalizationUtil.GetValue with the same
                // key that SetPlayerInfo reads from the data table.
                int paragonValue = Convert.ToInt32(LocalizationUtil.GetValue(800204011));
                if (_otherInfo._Levels[(int)LevelType.Normal] >= paragonValue)
                { 
                    sb.Append("[#DE62F4](");
                    sb.Append(_otherInfo._Levels[(int)LevelType.Paragon].ToString("N0"));
                    sb.Append(") [#C4DF9B]");
                }
                
                sb.Append("  ");
                sb.Append(_otherInfo._Name);
                _otherCharacter._txtName.Text = sb.ToString();
                sb.Length = 0;

                _otherCharacter._txtGs.Text = _otherGs.ToString("N0");
                if (_otherCharacter._txtGs.Text.Length > 8)
                {
                    _otherCharacter._txtGs.SetCharacterSize(20f);
                }
                else
                {
                    _otherCharacter._txtGs.SetCharacterSize(24f);
                }

                // The AI badge is shown only when the partner came through SetAIPlayer.
                _otherCharacter.SetAIActive(_isAutoPlayer);
                _otherCharacter.CreateCharacter(
                    _otherInfo._Sequence,
                    _otherInfo._HeroClassCode,
                    _otherVip,
                    () =>
                    {
                        UILoadingIndicator.Hide();
                    }
                );
                // Matching stays disabled while a partner is shown; clearing the partner
                // re-enables it.
                SetEnablePartyMatchingBtns(false);
            }
            else
            {
                _imgEmpty.gameObject.SetActive(true);
                _otherCharacter._imgNameBg.gameObject.SetActive(false);
                _otherCharacter._txtGs.Text = string.Empty;
                _otherCharacter._txtName.Text = string.Empty;
                _otherCharacter.DestoryCharacterModel(_isRemoveManagerData);

                UILoadingIndicator.Hide();
                SetEnablePartyMatchingBtns(true);
            }
        }
    }
 
    /// <summary>
    /// Re-enables the random and invite buttons after a cancelled match.
    /// </summary>
    public void OnMatchingCancel()
    {
        SetEnablePartyMatchingBtns(true);
    }

    private void SetEnablePartyMatchingBtns(bool isEnable)
    {
        _btnRandom.controlIsEnabled = isEnable;
        _btnInvite.controlIsEnabled = isEnable;
    }

    /// <summary>
    /// Asks the server for the given AI partner and closes the invite screen.
    /// </summary>
    public void StartAIFriendMatching(int aiFriendSeq)
    {
        ProtocolManager.Instance.modeProtocol.RequestInformRandomAIPlayer(aiFriendSeq);

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIPartyInvite.GetDefaultName());
    }

    /// <summary>
    /// Friend invite. A popup rejects it when stamina is short or the synchronous inventory check
    /// fails; otherwise StageManager is asked whether the friend can enter this stage, and the
    /// invite screen is destroyed right after that request, before the answer. On a valid answer,
    /// matching is disabled and the party server informed. A failure, a missing IP or a zero port
    /// re-enables matching; otherwise the invite is sent, friend matching recorded and a countdown
    /// shown.
    /// </summary>
    public void StartFriendMatching(FriendInfo friendInfo)
    {
        int staminaValue = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(_StageCode);
        StaminaInfo hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;
        if (staminaValue > hero._TicketCount)
        {
            SystemPopupInfo popupInfo = new SystemPopupInfo(920807002);
            UISystemPopUp.Show(popupInfo, false);
            return;
        }

        if (false == SingletonBase<ItemManager>.Instance.InvenCheckBeforeStage())
        {
            var popupInfo = new SystemPopupInfo(920801027);
            UISystemPopUp.Show(popupInfo, false);
            return;
        }

        Action<bool> OnEnterStage = (isEnterStage) =>
        {
            if (false == isEnterStage)
                return;

            SetEnablePartyMatchingBtns(false);
            ProtocolManager.Instance.channelUrlProtocol.RequestInformPartyServer(isSuccess =>
            {
                if (false == isSuccess || true == string.IsNullOrEmpty(SingletonGameObjectBase<PartyNetManager>.Instance._Ip) || SingletonGameObjectBase<PartyNetManager>.Instance._Port == 0)
                {
                    SetEnablePartyMatchingBtns(true);
                }
                else
                {
                    SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInvite(friendInfo, _StageCode);

                    SingletonGameObjectBase<PartyNetManager>.Instance.SetMatchingInfo(Constants.StagePlayingInfo.StartMatchingType.Friend, _StageCode, friendInfo._CharSeq, friendInfo);

                    SetWaitCountdown(UIPartyRandomWaitCountdown.Create(LocalizationUtil.GetMent(920202601), () =>
                    {
                        // Cancelling while the invite is still unanswered (response None) sends
                        // HostCancel for the invited character before releasing PartyNetManager
                        // and re-enabling the buttons.
                        if (null != SingletonGameObjectBase<PartyNetManager>.Instance.PartyInviteReq && SingletonGameObjectBase<PartyNetManager>.Instance.PartyInviteReq.responseCode == PartyInviteRecvContext.PartyInviteResponse.None)
                        {
                            SingletonGameObjectBase<ChannelNetClient>.Instance.RequestPartyFriendInviteResponse(SingletonGameObjectBase<PartyNetManager>.Instance.PartyInviteReq._friendInfo._CharSeq, PartyInviteRecvContext.PartyInviteResponse.HostCancel);
                        }

                        SingletonGameObjectBase<PartyNetManager>.ReleaseInstance();
                        SetEnablePartyMatchingBtns(true);
                    }));
                }
            });
        };

        SingletonGameObjectBase<StageManager>.Instance.SendTargetValidEnterStage(friendInfo._CharSeq, _StageCode, OnEnterStage);

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIPartyInvite.GetDefaultName());
    }

    /// <summary>
    /// One replay reward tier: shows the replay count it needs, a complete mark once that count is
    /// reached, and the tier's reward amount and icon read from the reward table.
    /// </summary>
    protected class ClearRewardSlot
    {
        protected UIStagePrepare _uiParent;
        public Transform _container;
        public PackedSprite _imgComplete;
        public SpriteText _txtRewardName;
        public SpriteText _txtRewardValue;
        public PackedSprite _imgRewardIcon;
        public SimpleSprite _imgRewardItem;        

        private int _index;        
        private int _stageCode;
        private string _stageName;
        private int _replayCount;
        private string _rewardItemName;
        private int _rewardItemType;
        private int _rewardItemCode;
        private int _rewardItemAmount;

        public ClearRewardSlot()
        {

        }

        public ClearRewardSlot(UIStagePrepare uiParent, Transform parent, string name)
        {
            _uiParent = uiParent;
            SetChild(parent, name);
        }

        /// <summary>
        /// Binds the slot's widgets under the named child and resets the cached reward fields.
        /// </summary>
        public void SetChild(Transform parent, string name)
        {
            _container = parent.FindChild(name);
            _imgComplete = FindChildComponent<PackedSprite>(_container, "_imgComplete");
            _txtRewardName = FindChildComponent<SpriteText>(_container, "_txtRewardName");
            _txtRewardValue = FindChildComponent<SpriteText>(_container, "_txtRewardCount");
            _imgRewardIcon = FindChildComponent<PackedSprite>(_txtRewardValue.transform, "_imgRewardIcon");
            _imgRewardItem = FindChildComponent<SimpleSprite>(_txtRewardValue.transform, "_imgRewardItem");            
            _stageName = string.Empty;
            _replayCount = 0;
            _rewardItemName = string.Empty;
            _rewardItemType = 0;
            _rewardItemCode = 0;
            _rewardItemAmount = 0;
        }

        /// <summary>
        /// Keys are built from the tier index: index 0 gives "replay1", so the threshold comes from
        /// "replay1_count" and the rewards from "replay1_gold" through "replay1_cash_item_code".
        /// The complete mark shows when the replay count reaches the threshold; against a threshold
        /// of 5, five replays is complete and four is not.
        /// </summary>
        public void SetText(int index, int stageCode, int rewardCode, int replay)
        {
            _index = index;
            _stageCode = stageCode;

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("replay{0}", _index + 1);
            string replayIndex = sb.ToString();

            sb.Append("_count");
            _replayCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCode, sb.ToString());

            bool isComplete = replay >= _replayCount;

            sb.Length = 0;
            Constants.StringReplace stageNameTemp = new Constants.StringReplace(LocalizationUtil.GetMent(920202107), LocalizationUtil.FindName(_stageCode), _replayCount.ToString());
            _stageName = stageNameTemp._NewText;

            Constants.StringReplace text = new Constants.StringReplace(LocalizationUtil.GetMent(920202104), _replayCount.ToString());
            _txtRewardName.Text = text._NewText;
            _imgComplete.gameObject.SetActive(isComplete);
            _imgRewardIcon.gameObject.SetActive(false);
            _imgRewardItem.gameObject.SetActive(false);

            // Each reward column present with a positive amount overwrites the shared name, type,
            // amount and value text, so with several columns the last one in this order is
            // displayed. Icons are only ever turned on here, so both icon kinds can end up
            // visible.
            string[] rewardStrings = new string[6]{ "gold", "gem", "ticket", "hp", "mp", "cash_item_code" };
            for (int i = 0; i < rewardStrings.Length; ++i)
            {
                sb.Length = 0;
                sb.AppendFormat("{0}_{1}", replayIndex, rewardStrings[i]);

                if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(rewardCode, sb.ToString()))
                {
                    int rewardAmount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCode, sb.ToString());

                    if (rewardAmount > 0)
                    {
                        switch(i)
                        {
                            case 0:
                                _rewardItemName = LocalizationUtil.GetMent(920254102);
                                _rewardItemType = (int)ItemManager.RewardType.Gold;
                                _rewardItemCode = 0;
                                _rewardItemAmount = rewardAmount;

                                _imgRewardIcon.gameObject.SetActive(true);
                                _imgRewardIcon.PlayAnim(rewardStrings[i]);
                                // Gold uses GameUtil.GetRewardString; every other amount uses
                                // plain ToString.
                                _txtRewardValue.Text = GameUtil.GetRewardString(_rewardItemAmount);
                                break;
                            case 1:
                                _rewardItemName = LocalizationUtil.GetMent(920254101);
                                _rewardItemType = (int)ItemManager.RewardType.Gem;
                                _rewardItemCode = 0;
                                _rewardItemAmount = rewardAmount;

                                _imgRewardIcon.gameObject.SetActive(true);
                                _imgRewardIcon.PlayAnim(rewardStrings[i]);
                                _txtRewardValue.Text = _rewardItemAmount.ToString();
                                break;
                            case 2:
                                _rewardItemName = LocalizationUtil.GetMent(920254103);
                                _rewardItemType = (int)ItemManager.RewardType.Ticket;
                                _rewardItemCode = 0;
                                _rewardItemAmount = rewardAmount;

                                _imgRewardIcon.gameObject.SetActive(true);
                                _imgRewardIcon.PlayAnim(rewardStrings[i]);
                                _txtRewardValue.Text = _rewardItemAmount.ToString();
                                break;
                            case 3:
                                _rewardItemName = ItemTableInfo.GetItemInfo(100210008).ItemName;
                                _rewardItemType = (int)ItemManager.RewardType.Item;
                                _rewardItemCode = 100210008;
                                _rewardItemAmount = rewardAmount;

                                _imgRewardItem.gameObject.SetActive(true);
                                _uiParent.ChangeSimpleSprite(_imgRewardItem, UIConstants.UIConst.GetItemImagePathKey(100210008), 60, 60);
                                _txtRewardValue.Text = _rewardItemAmount.ToString();
                                break;
                            case 4:
                                _rewardItemName = ItemTableInfo.GetItemInfo(100210009).ItemName;
                                _rewardItemType = (int)ItemManager.RewardType.Item;
                                _rewardItemCode = 100210009;
                                _rewardItemAmount = rewardAmount;

                                _imgRewardItem.gameObject.SetActive(true);
                                _uiParent.ChangeSimpleSprite(_imgRewardItem, UIConstants.UIConst.GetItemImagePathKey(100210009), 60, 60);
                                _txtRewardValue.Text = _rewardItemAmount.ToString();
                                break;
                            case 5:
                                // For the cash column the table value is the item code, and the
                                // count comes from the matching "_cash_item_count" column, such as
                                // "replay2_cash_item_count" for the second tier.
                                sb.Length = 0;
                                sb.AppendFormat("{0}_cash_item_count", replayIndex);
                                _rewardItemType = (int)ItemManager.RewardType.Item;
                                _rewardItemCode = rewardAmount;
                                _rewardItemAmount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCode, sb.ToString());
                                _rewardItemName = ItemTableInfo.GetItemInfo(_rewardItemCode).ItemName;

                                _imgRewardItem.gameObject.SetActive(true);
                                _uiParent.ChangeSimpleSprite(_imgRewardItem, UIConstants.UIConst.GetItemImagePathKey(_rewardItemCode), 60, 60);
                                _txtRewardValue.Text = _rewardItemAmount.ToString();
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// One buyable blessing: a toggle button, price, name and icon. Its selection state is whether
    /// _imgSelect is active.
    /// </summary>
    protected class BlessSlot
    {
        protected UIStagePrepare _uiParent;

        public Transform _container;
        public UIButton _btnBless;
        public SpriteText _txtBlessPrice;
        public SpriteText _txtBlessName;
        public PackedSprite _imgSelect;
        public SimpleSprite _imgIcon;
        public PackedSprite _imgGold;

        public int _blessCode;
        private int _blessPrice;
        private System.Action _blessSelectEvent;

        public BlessSlot()
        {

        }

        public BlessSlot(UIStagePrepare uiParent, Transform parent, string name, System.Action blessSelectEvent)
        {
            _uiParent = uiParent;
            SetChild(parent, name, blessSelectEvent);
        }

        public void SetChild(Transform parent, string name, System.Action blessSelectEvent)
        {
            _container = parent.FindChild(name);
            _btnBless = AddInputDelegate<UIButton>(_container, "_btnBless", OnClickBless);
            _txtBlessPrice = FindChildComponent<SpriteText>(_container, "_txtBlessPrice");
            _txtBlessName = FindChildComponent<SpriteText>(_container, "_txtBlessName");
            _imgSelect = FindChildComponent<PackedSprite>(_container, "_imgSelect");
            _imgIcon = FindChildComponent<SimpleSprite>(_container, "_imgIcon");
            _imgGold = FindChildComponent<PackedSprite>(_container, "_imgGold");
            _blessSelectEvent = blessSelectEvent;
        }

        /// <summary>
        /// A priced blessing starts deselected, with its price shown left-anchored in white at size
        /// 35. A free one (price 0 or less) starts selected, runs the validation callback, and
        /// shows a yellow label at size 30 in place of a price. The icon key is read from the table
        /// for the blessing code.
        /// </summary>
        public void SetBless(int code, int price)
        {
            _blessCode = code;
            _blessPrice = price;
            _txtBlessName.Text = LocalizationUtil.FindName(code);

            if(_blessPrice > 0)
            {
                _imgGold.gameObject.SetActive(true);
                SetSelect(false);
                _txtBlessPrice.SetAnchor(SpriteText.Anchor_Pos.Middle_Left);
                _txtBlessPrice.SetCharacterSize(35f);
                _txtBlessPrice.SetColor(new Color(1f, 1f, 1f));
                _txtBlessPrice.Text = _blessPrice.ToString("N0");
            }
            else
            {
                _imgGold.gameObject.SetActive(false);
                SetSelect(true);
                if(null != _blessSelectEvent)
                    _blessSelectEvent();

                _txtBlessPrice.SetAnchor(SpriteText.Anchor_Pos.Middle_Right);
                _txtBlessPrice.SetCharacterSize(30f);
                _txtBlessPrice.SetColor(new Color(1f, 1f, 0f));
                _txtBlessPrice.Text = LocalizationUtil.GetMent(920202208);
            }

            _uiParent.ChangeSimpleSprite(_imgIcon, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "icon_img_key"), 88, 88);
        }

        /// <summary>
        /// Toggles by flipping the current mark, then runs the validation callback, which undoes
        /// the selection if the total is unaffordable.
        /// </summary>
        protected void OnClickBless(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
            {
                SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
                PlayClickAction(ptr.targetObj.transform);
                PlayUISound(UIConstants.UISound.select_basic);

                SetSelect(!_imgSelect.gameObject.activeInHierarchy);

                if (null != _blessSelectEvent)
                    _blessSelectEvent();
            }
        }

        public int GetPrice()
        {
            return _blessPrice;
        }

        /// <summary>
        /// Reads the selection from activeInHierarchy, so it is false whenever a parent is
        /// inactive, even when the mark itself is set active.
        /// </summary>
        public bool IsSelect()
        {
            return _imgSelect.gameObject.activeInHierarchy;
        }

        public void SetSelect(bool isSelect)
        {
            _imgSelect.gameObject.SetActive(isSelect);
        }
    }

    /// <summary>
    /// One character panel (name, gear score, AI badge, avatar area) plus its 3D preview model.
    /// Both instances share the preview container and camera stored on the parent screen.
    /// </summary>
    protected class CharacterModelContainer
    {
        protected UIStagePrepare _UIStagePrepare;
        protected string _name;
        public Transform _container;
        public PackedSprite _imgNameBg;
        public SpriteText _txtName;
        public SpriteText _txtGs;
        public PackedSprite _imgAI;
        public PackedSprite _imgAvatarBg;
        public UIButton _btnRotation;

        protected HeroActorPreviewModel _heroActorUIModel;

        public CharacterModelContainer()
        {

        }

        public CharacterModelContainer(UIStagePrepare uiStagePrepare, Transform parent, string name)
        {
            _UIStagePrepare = uiStagePrepare;
            _name = name;
            SetChild(parent, name);
        }

        public void SetChild(Transform parent, string name)
        {
            _container = parent.FindChild(name);
            _imgNameBg = FindChildComponent<PackedSprite>(_container, "_imgNameBg");
            _txtName = FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtName");
            _txtGs = FindChildComponent<SpriteText>(_imgNameBg.transform, "_txtGs");
            _imgAI = FindChildComponent<PackedSprite>(_imgNameBg.transform, "_imgAI");
            _imgAvatarBg = FindChildComponent<PackedSprite>(_container, "_imgAvatarBg");
            _btnRotation = AddInputDelegate<UIButton>(_imgAvatarBg.transform, "_btnRotation", OnClickRotation);

            _imgAvatarBg.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");
        }

        /// <summary>
        /// A horizontal drag spins the model around y by 3 degrees per unit of input delta, in the
        /// opposite direction; a drag of 10 turns it by -30 degrees.
        /// </summary>
        protected void OnClickRotation(ref POINTER_INFO ptr)
        {
            if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
            {
                SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
                if (null != _heroActorUIModel)
                {
                    Vector3 eulers = _heroActorUIModel.transform.localEulerAngles;
                    eulers.y -= ptr.inputDelta.x * 3f;
                    _heroActorUIModel.transform.localRotation = Quaternion.Euler(eulers);
                }
            }
        }

        public void SetVisible(bool isVisible)
        {
            _container.gameObject.SetActive(isVisible);
        }

        public void SetAIActive(bool isActive)
        {
            _imgAI.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Creates the shared preview container and camera on first use by either panel. The camera
        /// clears depth only and draws just the "UI3D" layer at depth 2, with a 10-degree view and
        /// a clip range of 0.01 to 0.5. The model object is created once and reused, so later calls
        /// reinitialise and respawn it.
        /// </summary>
        public void CreateCharacter(int heroSequence, int heroCode, int heroVip = default(int), System.Action afterEvent = null)
        {
            if(null == _UIStagePrepare._previewContainer)
            {
                _UIStagePrepare._previewContainer = new GameObject("HeroActorPreviewModel");
            }

            if (null == _UIStagePrepare._previewCamera)
            {
                var cameraObject = new GameObject("heroCamera");
                cameraObject.transform.parent = _UIStagePrepare._previewContainer.transform;
                cameraObject.transform.localScale = new Vector3(1f, 1f, 1f);
                cameraObject.transform.localPosition = Vector3.zero;
                _UIStagePrepare._previewCamera = cameraObject.AddComponent<Camera>();
                _UIStagePrepare._previewCamera.clearFlags = CameraClearFlags.Depth;
                _UIStagePrepare._previewCamera.cullingMask = 1 << LayerMask.NameToLayer("UI3D");
                _UIStagePrepare._previewCamera.depth = 2f;
                _UIStagePrepare._previewCamera.fieldOfView = 10f;
                _UIStagePrepare._previewCamera.nearClipPlane = 0.01f;
                _UIStagePrepare._previewCamera.farClipPlane = 0.5f;
            }

            if (null == _heroActorUIModel)
            {
                GameObject heroModelObj = new GameObject(_name);
                heroModelObj.transform.parent = _UIStagePrepare._previewContainer.transform;
                // Scaled by the preview camera's aspect ratio, about 1.78 on a 16:9 screen.
                heroModelObj.transform.localScale = Vector3.one * _UIStagePrepare._previewCamera.aspect;

                Transform targetSlot = _imgAvatarBg.transform.FindChild("_characterSlot");
                // Places the model over the UI slot: the UI camera projects the slot's world
                // position to the screen, the depth is set to 0.45 (inside the 0.5 far plane), and
                // the preview camera projects it back into the world. The model starts turned 180
                // degrees about y.
                Vector3 screenPoint = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(targetSlot.position);
                screenPoint.z = 0.45f;
                Vector3 worldPoint = _UIStagePrepare._previewCamera.ScreenToWorldPoint(screenPoint);
                heroModelObj.transform.localPosition = worldPoint;
                
                _heroActorUIModel = heroModelObj.AddComponent<HeroActorPreviewModel>();
                _heroActorUIModel.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            }

            // Initialises with the sequence, class code and vip level, applies the displayed
            // equipment, then spawns on UI3D; Spawn receives afterEvent.
            _heroActorUIModel.Init(heroSequence, heroCode, heroVip, false);
            var itemDic = SingletonBase<ItemManager>.Instance.GetCharacterDisplayEquips(heroSequence);
            _heroActorUIModel.SetEquipItemList(itemDic);

            _heroActorUIModel.Spawn("UI3D", afterEvent);
        }

        /// <summary>
        /// Tears down the preview model and its object when one exists.
        /// </summary>
        public void DestoryCharacterModel(bool isRemoveData)
        {
            if (null == _heroActorUIModel)
                return;

            _heroActorUIModel.Destroy();
            GameObject.Destroy(_heroActorUIModel.gameObject);
        }

        /// <summary>
        /// A panel with no model reports complete, so an unused partner panel never blocks start or
        /// close.
        /// </summary>
        public bool IsCompleteCreateModel()
        {
            if(null == _heroActorUIModel)
                return true;

            return _heroActorUIModel._IsCompleteCreate;
        }
    }

    /// <summary>
    /// Widgets of one potion slot, filled in SetChild.
    /// </summary>
    protected class CharacterPotionSlot
    {
        public UIButton _btnSlot;
        public UIItem _uiItem;
        public PackedSprite _imgSelect;
    }
}
