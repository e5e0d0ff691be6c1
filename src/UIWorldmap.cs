/*
 * Drives the stage-select world map screen. It has two views: an overview of the whole map, panned
 * between three move points, and a zoomed view of one of nine areas, with HOTween animating the
 * scale and position. Switching between normal and hard mode reloads the map and area images one
 * by one in a coroutine, and the mode buttons stay disabled until it finishes. Selecting a stage
 * fills an info panel and allows single or party entry into a preparation screen. Each area's
 * achievement progress is shown as three reward boxes, and a popup lets the player claim a box
 * through the mission manager. StageManager holds the screen as a listener between OpenProccess
 * and CloseProccess and can ask it to refresh.
 */
using FX;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Network;
using ProtocolBuffer;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using WorldMap;

/// <summary>
/// Implements IListener so StageManager can reach Refresh through IRefreshListener. OpenProccess
/// adds it to the manager's listener list and CloseProccess removes it again.
/// </summary>
public class UIWorldmap : UIContainerBase, IListener
{
    /// <summary>
    /// Stage code currently shown in the info panel, or 0 for none. SelectStage sets it together
    /// with _selectedStageCode. When the code is not in the data table, SelectStage zeroes
    /// _selectedStageCode but leaves this value as it was given.
    /// </summary>
    private int _curSelectStage;
    /// <summary>
    /// Zero-based index into _areaContainers of the zoomed area, and -1 before the first Zoom. Zoom
    /// and MoveArea clamp it into range. ZoomOut leaves it unchanged, so a later back input zooms
    /// into the same area again.
    /// </summary>
    private int _curAreaIndex = -1;
    /// <summary>
    /// Which of the three overview move points the map is centred on. MoveWorldMap keeps it in the
    /// range 0 to 2.
    /// </summary>
    private int _curMovePointIndex;
    
    /// <summary>
    /// Area code, not index, of the selected stage; it is used for data table lookups and reward
    /// data. It is 0 when no valid stage is selected. SetAreaAchieves also rewrites it from
    /// StageManager for _curSelectStage.
    /// </summary>
    private int _selectedAreaCode;
    private int _selectedStageCode;

    /// <summary>
    /// True while one area is zoomed. It decides what the back input, the arrow buttons and the
    /// mode toggle do.
    /// </summary>
    private bool _isZoom;
    /// <summary>
    /// Set when Refresh is requested while the object is inactive. OnEnable replays the Refresh and
    /// clears the flag.
    /// </summary>
    private bool _isRefresh;
  
    /// <summary>
    /// Indexes the three achievement reward boxes in the upper-right panel. Max sizes every box
    /// array.
    /// </summary>
    private enum AchieveBoxUI
    {
        Box1,
        Box2,
        Box3,
        Max
    }

    /// <summary>
    /// Indexes the three item slots of the reward popup. SetAreaAchieves also uses it to pick one
    /// of three per-area reward states.
    /// </summary>
    private enum RewardUI
    {
        Slot1,
        Slot2,
        Slot3,
        Max
    }

    private Transform _ULCtn;
    private Transform _URCtn;
    private Transform _LLCtn;
    private Transform _LCCtn;
    private Transform _stageAreaContainer;
    private Transform _worldmapContainer;

    //Control
    private UIButton _btnAreaPrevious;   // Area 선택 이전
    private UIButton _btnAreaNext;       // Area 선택 다음
    private UICommonBase _uiTitle;
    /// <summary>
    /// Box widget arrays filled by SetChild at AchieveBoxUI positions. An entry stays null when its
    /// child object is not found.
    /// </summary>
    private UIButton[] _btnAchiveBoxSlot = new UIButton[(int)AchieveBoxUI.Max];
    private PackedSprite[] _imgAchiveBox = new PackedSprite[(int)AchieveBoxUI.Max];
    private PackedSprite[] _imgAchiveBoxPoint = new PackedSprite[(int)AchieveBoxUI.Max];
    private PackedSprite[] _imgAchiveBoxBg = new PackedSprite[(int)AchieveBoxUI.Max];
    private SpriteText[] _txtAchiveBoxValue = new SpriteText[(int)AchieveBoxUI.Max];
    /// <summary>
    /// Public copy of the _imgAchiveBox entries. ReleaseBoxObject nulls it on every SetAreaAchieves
    /// call, while _imgAchiveBox keeps its references.
    /// </summary>
    public PackedSprite[] _imgBox = new PackedSprite[(int)AchieveBoxUI.Max];
    /// <summary>
    /// Chest-open effect for each box, or null. CreateEffect fills a slot and DeleteParticle
    /// releases and clears it.
    /// </summary>
    public UIParticleController[] _particleBox = new UIParticleController[(int)AchieveBoxUI.Max];

    //Mode
    private PackedSprite _imgModeBg;
    private UIButton _btnModePrevious;  // 난이도 선택 이전
    private UIButton _btnModeNext;      // 난이도 선택 다음
    private SpriteText _txtMode;        // 난이도 선택 표시

    //Left Top
    private UIButton _btnWorldmap;      // '월드맵' 버튼, ZoomOut 실행
    private SpriteText _txtWorldmap;
    
    //Left Lower
    private UIButton _btnDefaultQuest;
    private PackedSprite _imgDefaultBadge;
    private SpriteText _txtDefaultQuest;
    private UIButton _btnCharacter;     // '캐릭터' 버튼, CharacterView Popup 열기
    private PackedSprite _imgCharacterBadge;
    private SpriteText _txtBag;
    private UIButton _btnRandomMatching;
    private SpriteText _txtRandomMatching;

    //Stage Info
    private UIButton _btnStageInfoBg;   // Stage Info Panel Setting
    /// <summary>
    /// Three icon slots that SetDropInfo fills with the first three drop entries.
    /// </summary>
    private UIIconHelper[] _uiItemDropInfo;

    private UIButton _btnSingle;
    private SpriteText _txtSingle;
    private ParticleSystem _btnEmphasisCenterGlow;
    private ParticleSystem _btnEmphasisSideGlow;
    private UIButton _btnMulti;
    private SpriteText _txtMulti;
    private UIButton _btnMultiLock;

    //accompanying info    
    private SpriteText _txtStageName;
    private SpriteText _txtStageNum;
    private SpriteText _txtRecommendGs;
    private SpriteText _txtRecommendGsValue;
    private SpriteText _txtDifficulty;
    private SpriteText _txtDifficultyValue;
    private SpriteText _txtStagePlayCount;
    private SpriteText _txtStagePlayCountValue;    
    private SpriteText _txtNeedStamina;    
    private PackedSprite _imgStamina;    

    //Instant
    private UIStageInstant _uiInstants;
    private Transform _cleanUpContainer;

    // Achive Info
    private PackedSprite _imgAreaAchiveProgressBg;
    private Transform _leftAchiveTxtInfoCtn;
    private SpriteText _txtAchiveClearTotal;
    private PackedSprite _imgAreaAchiveProgressBarBg;
    private UIProgressBar _imgAreaAchiveProgressBar;
    private Transform _AreaAchiveRewardBoxCtn;

    // Stage Area Achieve Reward Info
    private PackedSprite _imgAreaStageAchieveBg;
    private UIButton _btnAreaStageAchieveBgBlock;
    private BTButton _imgAreaStageAchieveRewardPopupBg;
    private PackedSprite _imgAreaStageNameBg;
    private SpriteText _txtAreaAchieveTitle;        // 시나리오 보상안내
    private SpriteText _txtAreaStageName;           // 시나리오 보상안내
    private UIButton _btnAreaAchieveRewardPopupClose;
    private UIButton _btnAreaAchieveReward;
    private SpriteText _txtRewardMent;              // 보상하기 or 보상완료
    private BTButton _imgAreaAchieveFrame;

    /// <summary>
    /// Popup slot widgets per RewardUI index. Each may be null, and ShowAreaAchieveRewardPopupInfo
    /// checks every one before use.
    /// </summary>
    private BTButton[] _imgAchieveBg = new BTButton[(int)RewardUI.Max];
    private PackedSprite[] _AchieveSlotBg = new PackedSprite[(int)RewardUI.Max];
    private PackedSprite[] _AchieveSlotGrade = new PackedSprite[(int)RewardUI.Max];
    private SimpleSprite[] _RewardItem = new SimpleSprite[(int)RewardUI.Max];
    private SpriteText[] _txtRewardItemCount = new SpriteText[(int)RewardUI.Max];
    private SpriteText _txtAreaAchieveRewardMent1;  // 현재까지 [FF8135] n[-]개소의 임무를 완료했습니다.
    private SpriteText _txtAreaAchieveRewardMent2;  // [FF8135] n[-] 개소 달성시[-] 받을 수 있는 보상입니다.

    //Center
    //맵 및 각 스테이지 버튼 Container
    private Transform _mapContainer;
    private SimpleSprite _imgMapBg;

    //map move point
    private Transform[] _movePoints;
    /// <summary>
    /// Parent of the area roots. It sits at WorldMap.Util.UpperLeftGap in the overview and at zero
    /// when zoomed.
    /// </summary>
    private Transform _mapContainerUpperLeft;

    //Area
    private AreaContainer[] _areaContainers;
    private PackedSprite _imgAreaBlock;


    //Right side
    protected SpriteText _txtStamina;     //Stamina 정보 표시

    /// <summary>
    /// Handle of the running ChangeWorldMapSequence, or null once it ends. OnEnable uses it to tell
    /// whether a sequence was cut off.
    /// </summary>
    private Coroutine _changeWorldMapCoroutine;
    /// <summary>
    /// Acts as a busy flag for one image load. It is set to the sprite being loaded, and the load
    /// callback sets it back to null.
    /// </summary>
    private SimpleSprite _curLoadingWorldMapSimpleSprite;

    public bool _isHardMode { get; protected set; }
    /// <summary>
    /// True from MoveArea until its tween completes. While it is set, SelectArea does not pick a
    /// default stage.
    /// </summary>
    public bool _isMoving { get; protected set; }
    
    /// <summary>
    /// Container name used by Create and by other screens to look this UI up.
    /// </summary>
    public static string GetDefaultName()
    {
        return "UIWorldmap";
    }
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// Back input removes one layer at a time. An open reward popup is hidden first. In the
    /// overview it zooms into _curAreaIndex, and Zoom clamps -1 to area 0. Only from the zoomed
    /// view does it close the screen.
    /// </summary>
    public override void OnInputBack()
    {
        if (_imgAreaStageAchieveBg != null && _imgAreaStageAchieveBg.isActiveAndEnabled)
        {
            _imgAreaStageAchieveBg.gameObject.SetActive(false);
            return;
        }
        
        if (!_isZoom)
        {
            Zoom(_curAreaIndex);
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// 지정한 스테이지로 이동
    ///  1) 모드 및 선택한 스테이지가 있는 지역을 선정
    ///  2) 월드맵 Zoom              
    ///  3) 선택한 스테이지 지정
    /// </summary>
    public static UIWorldmap Create(int stageCode)
    {
        // The area index comes from the stage's area code: for example, an area code of 1005 gives
        // 1005 % 100 = 5, minus 1, which is index 4. SetMode runs first so images and area modes
        // match the stage's mode. Zoom without movement snaps into place and starts no tween, so
        // its OnComplete SelectArea never fires. SelectDirectStage then selects the requested
        // stage instead of the area's default last stage.
        UIWorldmap ui = UIWorldmap.Create();

        if (ui != null)
        {
            int areaIndex = (Constants.StageTable.GetAreaCode(stageCode) % 100) - 1;
            bool bIsHard = Constants.StageTable.IsHardModeCode(stageCode);

            ui.SetMode(areaIndex, bIsHard);
            ui.Zoom(areaIndex, false);
            ui.SelectDirectStage(stageCode);
        }

        return ui;
    }

    public static UIWorldmap Create()
    {
        // Setup, which also opens the screen, runs only when the base factory returns an instance
        // of this type.
        UIWorldmap _ui = UIContainerBase.Create<UIWorldmap>(GetDefaultName(), 351201) as UIWorldmap;
        if (_ui != null)
            _ui.Setup();        
        return _ui;
    }
    
    #region 오버로딩 함수
    protected override void _Awake()
    {
        BackStepUI();
    }

    /// <summary>
    /// Resolves every child widget by its hierarchy name, once. Many lookups are guarded by null
    /// checks. The text children of _btnWorldmap, _btnCharacter, _btnDefaultQuest and
    /// _btnRandomMatching, the stamina icon and the reward popup frame are used directly, so those
    /// objects must exist in the prefab.
    /// </summary>
    protected override void SetChild()
    {
        // Builder reused to compose the move point names. Its Length is reset to 0 after each
        // name.
        StringBuilder stringBuilder = new StringBuilder();
        base.SetChild();

        //Bottom UI
        _ULCtn = transform.FindChild("_ULCtn");
        _URCtn = transform.FindChild("_URCtn");
        _LLCtn = transform.FindChild("_LLCtn");
        _LCCtn = transform.FindChild("_LCCtn");
        _stageAreaContainer = transform.FindChild("_stageAreaContainer");
        _worldmapContainer = transform.FindChild("_worldmapContainer");

        _btnAreaPrevious = AddInputDelegate<UIButton>(transform, "_btnAreaPrevious", OnClickAreaPrevious);
        _btnAreaNext = AddInputDelegate<UIButton>(transform, "_btnAreaNext", OnClickAreaNext);
        _imgAreaStageAchieveBg = FindChildComponent<PackedSprite>(transform, "_imgAreaStageAchieveBg");
                                
        if (_ULCtn != null)
        {
            _btnWorldmap = AddInputDelegate<UIButton>(_ULCtn, "_btnWorldmap", OnClickWorldmap);
            _txtWorldmap = FindChildComponent<SpriteText>(_btnWorldmap.transform, "_txtWorldmap");
            _txtWorldmap.Text = LocalizationUtil.GetMent(920202002);

            _imgModeBg = FindChildComponent<PackedSprite>(_ULCtn, "_imgModeBg");
            if (_imgModeBg != null)
            {
                // Both arrow buttons share OnClickMode, which toggles the mode, so either arrow
                // flips between normal and hard.
                _btnModePrevious = AddInputDelegate<UIButton>(_imgModeBg.transform, "_btnModePrevious", OnClickMode);
                _btnModeNext = AddInputDelegate<UIButton>(_imgModeBg.transform, "_btnModeNext", OnClickMode);
                _txtMode = FindChildComponent<SpriteText>(_imgModeBg.transform, "_txtMode");
            }
        }

        if (_URCtn != null)
        {
            _imgAreaAchiveProgressBg = FindChildComponent<PackedSprite>(_URCtn, "_imgAreaAchiveProgressBg");
            if (_imgAreaAchiveProgressBg != null)
            {
                _leftAchiveTxtInfoCtn = FindChildComponent<Transform>(_imgAreaAchiveProgressBg.transform, "_leftAchiveTxtInfoCtn");
                if (_leftAchiveTxtInfoCtn != null)
                {
                    _txtAchiveClearTotal = FindChildComponent<SpriteText>(_leftAchiveTxtInfoCtn, "_txtAchiveValue");
                }
                _imgAreaAchiveProgressBarBg = FindChildComponent<PackedSprite>(_imgAreaAchiveProgressBg.transform, "_imgAreaAchiveProgressBarBg");
                if (_imgAreaAchiveProgressBarBg != null)
                {
                    _imgAreaAchiveProgressBar = FindChildComponent<UIProgressBar>(_imgAreaAchiveProgressBarBg.transform, "_imgAreaAchiveProgressBar");
                }

                _AreaAchiveRewardBoxCtn = FindChildComponent<Transform>(_imgAreaAchiveProgressBg.transform, "_AreaAchiveRewardBoxCtn");
                if (_AreaAchiveRewardBoxCtn != null)
                {
                    string[] slotName = new string[(int)AchieveBoxUI.Max];
                    string[] boxName = new string[(int)AchieveBoxUI.Max];
                    string[] pointName = new string[(int)AchieveBoxUI.Max];
                    string[] achieveName = new string[(int)AchieveBoxUI.Max];
                    string[] txtName = new string[(int)AchieveBoxUI.Max];

                    slotName[(int)AchieveBoxUI.Box1] = "_btnAreaAchiveRewardBoxSlot1";
                    slotName[(int)AchieveBoxUI.Box2] = "_btnAreaAchiveRewardBoxSlot2";
                    slotName[(int)AchieveBoxUI.Box3] = "_btnAreaAchiveRewardBoxSlot3";

                    boxName[(int)AchieveBoxUI.Box1] = "_imgAreaAchiveRewardBox1";
                    boxName[(int)AchieveBoxUI.Box2] = "_imgAreaAchiveRewardBox2";
                    boxName[(int)AchieveBoxUI.Box3] = "_imgAreaAchiveRewardBox3";

                    pointName[(int)AchieveBoxUI.Box1] = "_imgAreaAchiveRewardPoint1";
                    pointName[(int)AchieveBoxUI.Box2] = "_imgAreaAchiveRewardPoint2";
                    pointName[(int)AchieveBoxUI.Box3] = "_imgAreaAchiveRewardPoint3";

                    achieveName[(int)AchieveBoxUI.Box1] = "_imgAreaAchiveRewardBg1";
                    achieveName[(int)AchieveBoxUI.Box2] = "_imgAreaAchiveRewardBg2";
                    achieveName[(int)AchieveBoxUI.Box3] = "_imgAreaAchiveRewardBg3";

                    txtName[(int)AchieveBoxUI.Box1] = "_txtAreaAchiveRewardValue1";
                    txtName[(int)AchieveBoxUI.Box2] = "_txtAreaAchiveRewardValue2";
                    txtName[(int)AchieveBoxUI.Box3] = "_txtAreaAchiveRewardValue3";

                    // Each ShowRewardBtnCmd captures its box index, so the shared click handler
                    // knows which box was tapped. The box image is also copied into the public
                    // _imgBox array.
                    for (int i = 0; i < (int)AchieveBoxUI.Max; i++)
                    {
                        ShowRewardBtnCmd showRewardBtnCmd = new ShowRewardBtnCmd(i, this);
                        _btnAchiveBoxSlot[i] = AddInputDelegate<UIButton>(_AreaAchiveRewardBoxCtn, slotName[i], showRewardBtnCmd.execute);
                        if (_btnAchiveBoxSlot[i] != null)
                        {
                            _imgAchiveBox[i] = FindChildComponent<PackedSprite>(_btnAchiveBoxSlot[i].transform, boxName[i]);
                            _imgAchiveBoxPoint[i] = FindChildComponent<PackedSprite>(_btnAchiveBoxSlot[i].transform, pointName[i]);

                            _imgAchiveBoxBg[i] = FindChildComponent<PackedSprite>(_btnAchiveBoxSlot[i].transform, achieveName[i]);
                            if (_imgAchiveBoxBg[i] != null)
                            {
                                _txtAchiveBoxValue[i] = FindChildComponent<SpriteText>(_imgAchiveBoxBg[i].transform, txtName[i]);
                            }

                            _imgBox[i] = _imgAchiveBox[i];
                        }
                    }
                }
            }
        }

        if (_LLCtn != null)
        {
            _btnCharacter = AddInputDelegate<UIButton>(_LLCtn, "_btnCharacter", OnClickCharacter);
            _imgCharacterBadge = FindChildComponent<PackedSprite>(_btnCharacter.transform, "_imgCharacterBadge");
            _txtBag = _btnCharacter.transform.FindChild("_imgTextBg/_txt").GetComponent<SpriteText>();
            _txtBag.Text = LocalizationUtil.GetMent(920238021);

            _btnDefaultQuest = AddInputDelegate<UIButton>(_LLCtn, "_btnDefaultQuest", OnClickDefaultQuest);
            _imgDefaultBadge = FindChildComponent<PackedSprite>(_btnDefaultQuest.transform, "_imgDefaultBadge");
            _txtDefaultQuest = _btnDefaultQuest.transform.FindChild("_imgTextBg/_txt").GetComponent<SpriteText>();
            _txtDefaultQuest.Text = LocalizationUtil.GetMent(920238001);

            _btnRandomMatching = AddInputDelegate<UIButton>(_LLCtn, "_btnRandomMatching", OnClickRandomMatching);

            _txtRandomMatching = _btnRandomMatching.transform.FindChild("_imgTextBg/_txt").GetComponent<SpriteText>();
            _txtRandomMatching.Text = LocalizationUtil.GetMent(920238022);
        }

        if (_LCCtn != null)
        {
            _btnStageInfoBg = FindChildComponent<UIButton>(_LCCtn, "_btnStageInfoBg");
            if (_btnStageInfoBg != null)
            {
                Transform groupItemDropInfo = FindChildComponent<Transform>(_btnStageInfoBg.transform, "_groupDropInfo");
                Transform itemDropInfo = null;
                // Three drop slots named "_slotItem_0" to "_slotItem_2". SetDropInfo loops exactly
                // three times over this array.
                _uiItemDropInfo = new UIIconHelper[3]; ;
                for (int i = 0; i < _uiItemDropInfo.Length; i++)
                {
                    itemDropInfo = FindChildComponent<Transform>(groupItemDropInfo, "_slotItem_" + i);
                    _uiItemDropInfo[i] = UIIconHelper.Create(itemDropInfo, Vector2.zero, 0.8f);
                }
               

                _txtRecommendGs = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtRecommendGs");
                _txtRecommendGsValue = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtRecommendGsValue");

                _txtStamina = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStamina");

                // The stamina label is replaced only when its text code exists in the data table;
                // otherwise the prefab's text stays.
                if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(920202005))
                {
                    _txtStamina.Text = LocalizationUtil.GetMent(920202005);
                }
                _txtDifficulty = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtDifficulty");
                _txtDifficultyValue = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtDifficultyValue");

                _txtStageName = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStageName");
                _txtStageNum = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStageNum");

                _txtNeedStamina = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtNeedStamina");
                _imgStamina = FindChildComponent<PackedSprite>(_txtNeedStamina.transform, "_imgStamina");

                _txtStagePlayCount = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStagePlayCount");
                _txtStagePlayCountValue = FindChildComponent<SpriteText>(_btnStageInfoBg.transform, "_txtStagePlayCountValue");

                //Instant
                _cleanUpContainer = FindChildComponent<Transform>(_btnStageInfoBg.transform, "_cleanUpContainer");
                if (_cleanUpContainer != null)
                {
                    _uiInstants = UIStageInstant.Create(_cleanUpContainer, Vector2.zero, 1.0f);

                }

                _btnMulti = AddInputDelegate<UIButton>(_btnStageInfoBg.transform, "_btnMulti", OnClickMulti);
                if (_btnMulti != null)
                {
                    _txtMulti = FindChildComponent<SpriteText>(_btnMulti.transform, "_txtMulti");
                    _btnMultiLock = AddInputDelegate<UIButton>(_btnMulti.transform, "_btnMultiLock", OnClickMultiLock);
                }

                _btnSingle = AddInputDelegate<UIButton>(_btnStageInfoBg.transform, "_btnSingle", OnClickSingle);
                if (_btnSingle != null)
                {
                    _txtSingle = FindChildComponent<SpriteText>(_btnSingle.transform, "_txtSingle");
                    _btnEmphasisCenterGlow = FindChildComponent<ParticleSystem>(_btnSingle.transform, "_FX_btn_Emphasis_CenterGlow");
                    _btnEmphasisSideGlow = FindChildComponent<ParticleSystem>(_btnEmphasisCenterGlow.transform, "_FX_btn_Emphasis_SideGlow");


                    // Multiplies each glow particle's start size by this container's x scale so
                    // the effect follows the scaled UI.
                    if (_btnEmphasisCenterGlow != null)
                        _btnEmphasisCenterGlow.startSize *= transform.localScale.x;
                    if (_btnEmphasisSideGlow != null)
                        _btnEmphasisSideGlow.startSize *= transform.localScale.x;
                }
            }
        }

        //Worldmap
        if (_worldmapContainer != null)
        {
            _imgMapBg = FindChildComponent<SimpleSprite>(_worldmapContainer, "_imgMapBg");

            _mapContainer = _worldmapContainer.FindChild("_mapContainer");
            if (_mapContainer != null)
            {
                _mapContainerUpperLeft = _mapContainer.FindChild("_containerUpperLeft");
                if (_mapContainerUpperLeft != null)
                {
                    // Builds nine area containers and gives each its index and this screen as
                    // owner.
                    _areaContainers = new AreaContainer[9];
                    for (int i = 0; i < 9; ++i)
                    {
                        _areaContainers[i] = new AreaContainer(_mapContainerUpperLeft, "_areaRoot" + (i + 1));
                        _areaContainers[i].Setup(i, this);
                    }

                    _imgAreaBlock = FindChildComponent<PackedSprite>(_mapContainerUpperLeft, "_imgAreaBlock");
                }
            }

            _movePoints = new Transform[3];

            // Looks up "_worldmapMovePoint1" to "_worldmapMovePoint3" under the worldmap
            // container.
            for (int i = 0; i < 3; i++)
            {
                stringBuilder.Append("_worldmapMovePoint");
                stringBuilder.Append(i + 1);

                _movePoints[i] = _worldmapContainer.FindChild(stringBuilder.ToString());

                stringBuilder.Length = 0;
            }
        }
        if (_imgAreaStageAchieveBg != null)
        {
            _btnAreaStageAchieveBgBlock = FindChildComponent<UIButton>(_imgAreaStageAchieveBg.transform, "_btnAreaStageAchieveBgBlock");
            _imgAreaStageAchieveRewardPopupBg = FindChildComponent<BTButton>(_imgAreaStageAchieveBg.transform, "_imgAreaStageAchieveRewardPopupBg");
            if (_imgAreaStageAchieveRewardPopupBg != null)
            {
                _txtAreaAchieveTitle = FindChildComponent<SpriteText>(_imgAreaStageAchieveRewardPopupBg.transform, "_txtAreaAchieveTitle");
                _imgAreaAchieveFrame = FindChildComponent<BTButton>(_imgAreaStageAchieveRewardPopupBg.transform,"_imgAreaAchieveFrame");
                _imgAreaStageNameBg = FindChildComponent<PackedSprite>(_imgAreaAchieveFrame.transform, "_imgAreaStageNameBg");
                _txtAreaStageName = FindChildComponent<SpriteText>(_imgAreaStageNameBg.transform, "_txtAreaStageName");
                _btnAreaAchieveRewardPopupClose = AddInputDelegate<UIButton>(_imgAreaStageAchieveRewardPopupBg.transform, "_btnAreaAchieveRewardPopupClose", OnAreaAchieveRewardPopupCloseClick);
                _btnAreaAchieveReward = FindChildComponent<UIButton>(_imgAreaStageAchieveRewardPopupBg.transform, "_btnAreaAchieveReward");
                if (_btnAreaAchieveReward != null)
                {
                    _txtRewardMent = FindChildComponent<SpriteText>(_btnAreaAchieveReward.transform, "_txtRewardMent");
                }
                if (_imgAreaAchieveFrame != null)
                {
                    _txtAreaAchieveRewardMent1 = FindChildComponent<SpriteText>(_imgAreaAchieveFrame.transform, "_txtAreaAchieveRewardMent1");
                    _txtAreaAchieveRewardMent2 = FindChildComponent<SpriteText>(_imgAreaAchieveFrame.transform, "_txtAreaAchieveRewardMent2");

                    string[] bgName = new string[(int)RewardUI.Max];
                    string[] txtName = new string[(int)RewardUI.Max];
                    string[] slotName = new string[(int)RewardUI.Max];
                    string[] gradeName = new string[(int)RewardUI.Max];
                    string[] itemName = new string[(int)RewardUI.Max];

                    bgName[(int)RewardUI.Slot1] = "_imgAchieveReward1Bg";
                    bgName[(int)RewardUI.Slot2] = "_imgAchieveReward2Bg";
                    bgName[(int)RewardUI.Slot3] = "_imgAchieveReward3Bg";

                    txtName[(int)RewardUI.Slot1] = "_txtRewardItem1Count";
                    txtName[(int)RewardUI.Slot2] = "_txtRewardItem2Count";
                    txtName[(int)RewardUI.Slot3] = "_txtRewardItem3Count";

                    slotName[(int)RewardUI.Slot1] = "_iconAchieveRewardSlot1Bg";
                    slotName[(int)RewardUI.Slot2] = "_iconAchieveRewardSlot2Bg";
                    slotName[(int)RewardUI.Slot3] = "_iconAchieveRewardSlot3Bg";

                    gradeName[(int)RewardUI.Slot1] = "_iconAchieveRewardSlot1Grade";
                    gradeName[(int)RewardUI.Slot2] = "_iconAchieveRewardSlot2Grade";
                    gradeName[(int)RewardUI.Slot3] = "_iconAchieveRewardSlot3Grade";

                    itemName[(int)RewardUI.Slot1] = "_iconAchieveRewardItem1";
                    itemName[(int)RewardUI.Slot2] = "_iconAchieveRewardItem2";
                    itemName[(int)RewardUI.Slot3] = "_iconAchieveRewardItem3";

                    // Resolves the popup's three reward slots. Each nested widget is looked up
                    // only when its parent was found.
                    for (int i = 0; i < (int)RewardUI.Max; ++i)
                    {
                        _imgAchieveBg[i] = FindChildComponent<BTButton>(_imgAreaAchieveFrame.transform, bgName[i]);
                        if (_imgAchieveBg[i] != null)
                        {
                            _txtRewardItemCount[i] = FindChildComponent<SpriteText>(_imgAchieveBg[i].transform, txtName[i]);
                            _AchieveSlotBg[i] = FindChildComponent<PackedSprite>(_imgAchieveBg[i].transform, slotName[i]);
                            if (_AchieveSlotBg[i] != null)
                            {
                                _AchieveSlotGrade[i] = FindChildComponent<PackedSprite>(_AchieveSlotBg[i].transform, gradeName[i]);
                                _RewardItem[i] = FindChildComponent<SimpleSprite>(_AchieveSlotBg[i].transform, itemName[i]);
                            }
                        }
                    }
                }
            }
            // The popup starts hidden; it is shown only by ShowAreaAchieveRewardPopupInfo and
            // hidden by back input, the close button, a move or a claimed reward.
            _imgAreaStageAchieveBg.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Registers for StageManager notifications. CloseProccess undoes this.
    /// </summary>
    protected override void OpenProccess()
    {
        SingletonGameObjectBase<StageManager>.Instance._Listener.Add(this);
    }

    /// <summary>
    /// Spawns the chest-open effect under a box object at a fixed offset. It also registers the
    /// effect with the same path key in _UnloadPathKeyParticle, turns it -90 degrees about y, and
    /// gives two child renderers render queue 23000 so they draw later than default queues. It
    /// overwrites _particleBox[index], so SetAreaAchieves calls DeleteParticle on every box first.
    /// </summary>
    protected void CreateEffect(GameObject obj , int index)
    {
        _particleBox[index] = UIContainerRoot.CreateChild<UIParticleController>(obj.transform, 890004
           , "UIEffect_Stage_ChestOpen_01", new Vector3(-0.8f, -4.1f, -10f));
        _UnloadPathKeyParticle.Add(_particleBox[index], 890004);

        _particleBox[index].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _particleBox[index].transform.localEulerAngles = new Vector3(0.0f, -90.0f, 0.0f);

        _particleBox[index].transform.FindChild("Root/PT_MainGlow").renderer.material.renderQueue = 23000;
        _particleBox[index].transform.FindChild("Root/PT_MainGlow/PT_BlingBling").renderer.material.renderQueue = 23000;

        _particleBox[index].gameObject.SetActive(true);
        _particleBox[index].Play();
    }

    /// <summary>
    /// Teardown order: base close, then the title bar, listener removal and destruction of this
    /// container. After that it refreshes an evolve screen waiting in the back-step stack and
    /// closes any instant-complete popup. Last, it stops a named coroutine and clears the asset
    /// lock.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }

        SingletonGameObjectBase<StageManager>.Instance._Listener.Remove(this);

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistBackStepUI(UIEquipEvolve.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEquipEvolve.GetDefaultName());
        }


        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageInstantComplete.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIStageInstantComplete.GetDefaultName());
        }
        StopCoroutine("LoadCommonAssetsAsync");
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.ClearLock();
    }
    #endregion

    //최초 Setup
    public void Setup()
    {
        // Anchors containers first, then creates the title bar once and reuses it later. It resets
        // and hides the info panel, updates the quest badge and opens the screen, which triggers
        // OpenProccess.
        ArrangeUI();

        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(
                UIConstants.TitleUI.UIWorldmap, UIConstants.Property.StageInstant, UIConstants.Property.Stamina, UIConstants.Property.Gem, UIConstants.Property.None);
        }
        _uiTitle.SetBackground(false);

        InitStageInfoPanel(); //초기화 
        SetStageInfoEnable(false); // Stage Info 초기화
        RefreshNewQuestCount();

        Open();

        // The character button is hidden when a character state screen already sits in the
        // back-step stack.
        if (_LLCtn != null && SingletonGameObjectBase<UIControlManager>.Instance.IsExistBackStepUI(UICharacterState.GetDefaultName()))
        {
            _btnCharacter.gameObject.SetActive(false);
        }
    }


    private void ArrangeUI()
    {
        SetAnchorPosition(_ULCtn, UIConstants.Anchor.Upper_Left);
        SetAnchorPosition(_URCtn, UIConstants.Anchor.Upper_Right);
        SetAnchorPosition(_LLCtn, UIConstants.Anchor.Lower_Left);
        SetAnchorPosition(_LCCtn, UIConstants.Anchor.Lower_Center);
        SetAnchorPosition(_worldmapContainer, UIConstants.Anchor.Middle_Center);
        SetAnchorPosition(_stageAreaContainer, UIConstants.Anchor.Middle_Center);
        SetAnchorPosition(_btnAreaPrevious.transform, UIConstants.Anchor.Middle_Left);
        SetAnchorPosition(_btnAreaNext.transform, UIConstants.Anchor.Middle_Right);

        // These offsets are added after anchoring, so they shift the arrows 15 units outward and
        // 38 units up from their anchored spots.
        _btnAreaPrevious.transform.localPosition += new Vector3(-15, 38, 0.0f);
        _btnAreaNext.transform.localPosition += new Vector3(15, 38, 0.0f);
    }

    /// <summary>
    /// Clears the value texts and sets the fixed labels. SetPartyAble(0) puts the party button into
    /// its state for stage 0.
    /// </summary>
    private void InitStageInfoPanel()
    {
        _txtStageName.Text = string.Empty;
        _txtStageNum.Text = string.Empty;

        _txtDifficultyValue.Text = string.Empty;
        _txtRecommendGsValue.Text = string.Empty;
        _txtSingle.Text = LocalizationUtil.GetMent(920202105);
        SetPartyAble(0);
        _txtDifficulty.Text = LocalizationUtil.GetMent(920202101);   // 난이도

        _txtRecommendGs.Text = LocalizationUtil.GetMent(920202102); // 권장전투력
        _txtStagePlayCount.Text = LocalizationUtil.GetMent(920202103);
        _txtStagePlayCountValue.Text = string.Empty;
    }

    /// <summary>
    /// Shows or hides the info panel. On enable, the refresh runs after activation so that
    /// RefreshStageInfo's activeInHierarchy check passes and drop icons are filled.
    /// </summary>
    private void SetStageInfoEnable(bool bEnable)
    {
        if (_btnStageInfoBg != null)
        {
            _btnStageInfoBg.gameObject.SetActive(bEnable);
        }

        if (bEnable)
        {
            RefreshStageInfo();
        }
    }

    /// <summary>
    /// 필요 스테미나 조정
    /// </summary>
    private void SetNeedStamina()
    {
        // The stamina cost comes from EventManager for the current stage. The text turns to the
        // warning colour when the hero's ticket count is below the cost; a null stamina info keeps
        // the default colour.
        StaminaInfo staminaInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;

        int calculatedStamina = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(_curSelectStage);

        Color color = WorldMap.Util.DefaultColor;
        if (staminaInfo != null && staminaInfo._TicketCount < calculatedStamina)
        {
            color = WorldMap.Util.WarningColor;
        }

        _txtNeedStamina.SetColor(color);
        // "N0" prints the cost with group separators and no decimals, for example 1200 as "1,200"
        // in an English culture.
        _txtNeedStamina.Text = calculatedStamina.ToString("N0");
        // Places the stamina icon left of the text at x = -(5 + width); for example, a
        // 40-unit-wide text puts the icon at -45.
        _imgStamina.transform.localPosition = new Vector3(-(5 + _txtNeedStamina.TotalWidth), 0.0f, -10.0f);
    }

    // 전투력 셋팅 
    private void SetRecommendValue()
    {
        Color valueColor = WorldMap.Util.DefaultColor;
        float fontTextSize = 20f;

        // Recommended power turns to the warning colour when it exceeds the hero's current GS
        // value.
        int recommendedGS = Constants.StageTable.GetStageRecommandHs(_curSelectStage);
        _txtRecommendGsValue.Text = recommendedGS.ToString("N0");

        if (_txtRecommendGsValue.Text.Length >  8 )
        {
            fontTextSize = 18f;
        }
        if (recommendedGS > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value)
        {
            valueColor = WorldMap.Util.WarningColor;
        }

        _txtRecommendGsValue.SetColor(valueColor);

        //난이도
        int recommendedLevel = Constants.StageTable.GetStageRecommandCharacterLevel(_curSelectStage);
        if (recommendedLevel > SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value)
        {
            valueColor = WorldMap.Util.WarningColor;
        }
        else
        {
            valueColor = WorldMap.Util.DefaultColor;
        }

        _txtDifficultyValue.Text = recommendedLevel.ToString();
        _txtDifficultyValue.SetColor(valueColor);
    }

    //플레이 획수 정보
    private void SetStagePlayCountValue()
    {
        // A replay reward count of 0 or less shows a fixed text in the success colour. Otherwise
        // it shows "plays/limit", for example "2/5". A stage with no clear info counts as 0 plays.
        int clearRewardCount = SingletonGameObjectBase<StageManager>.Instance.GetCurrReplayRewardCount(_curSelectStage);

        Color valueColor = WorldMap.Util.DefaultColor;

        if (clearRewardCount <= 0)
        {
            _txtStagePlayCountValue.Text = LocalizationUtil.GetMent(920800004);
            valueColor = WorldMap.Util.SuccessColor;
        }
        else
        {
            int nPlayCount = 0; 
            StageInfo stageClearinfo = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(_curSelectStage);
            if (stageClearinfo != null)
            {
                nPlayCount = stageClearinfo.PlayCount; 
            }
            _txtStagePlayCountValue.Text = nPlayCount.ToString() + "/" + clearRewardCount.ToString();
        }

        _txtStagePlayCountValue.SetColor(valueColor);
        GameUtil.AutoChangeSpriteText(
                    _txtStagePlayCountValue,
                    24, 90, 15);
    }

    /// <summary>
    /// Fetches the drop list for the hero's class and the current stage. Only the first three
    /// entries are shown. For example, with one entry, slot 0 gets the item with a tooltip and
    /// slots 1 and 2 are cleared.
    /// </summary>
    private void SetDropInfo()
    {
        List<Constants.StageDropItemData> dropList = Constants.StageDropInfo.GetDropListAll(
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, _curSelectStage);

        int cnt = dropList.Count;

        for (int i = 0; i < 3; i++)
        {
            if (i >= cnt)
            {
                _uiItemDropInfo[i].Clear();
                continue;
            }

            _uiItemDropInfo[i].SetData(dropList[i]._itemCode, Constants.UIItemIcon.Count.NONE);
            _uiItemDropInfo[i].SetToolTip(true,eUI_TYPE.DROP_INFO, this.transform);
        }
    }

    //스테이지 선택시 이벤트 설정
    public void RefreshInstant()
    {
        // Passes the current stage and mode to the instant-clear widget and redraws it.
        if (_uiInstants != null)
        {
            _uiInstants.Setup(_curSelectStage, _isHardMode);
            _uiInstants.Refresh();    
        }    
    }

    //일반 정보 Reset
    public void RefreshStageInfo()
    {
        // Does nothing while no stage is selected. Drop icons are refreshed only when the panel is
        // active in the hierarchy.
        if (_curSelectStage > 0)
        {            
            SetRecommendValue();
            SetNeedStamina();
            SetStagePlayCountValue();            
            if (_btnStageInfoBg.gameObject.activeInHierarchy)
            {
                SetDropInfo();
            }
        }
    }

    /// <summary>
    /// Public entry that recomputes only the stamina cost and its colour.
    /// </summary>
    public void RefeshStamina()
    {
        SetNeedStamina();
    }

    #region IListner Member
    /// <summary>
    /// Called by StageManager through its listener list.
    /// </summary>
    public void IRefreshListener()
    {
        Refresh();            
    }
    #endregion

    /// <summary>
    /// While the object is inactive, the refresh is only flagged, and OnEnable runs it later.
    /// Otherwise it updates the title properties, quest badge, every area and the instant widget.
    /// </summary>
    public override void Refresh()
    {
        //비활성화 상태일 경우 갱신처리하지 않는다.
        if (!gameObject.activeInHierarchy)
        {            
            _isRefresh = true;
            return;
        }

        base.Refresh();
        
        if (_uiTitle != null)
        {
            _uiTitle.RefreshProperty();
        }
        RefreshNewQuestCount();
        AreaRefresh();

        RefreshInstant();
    }

    private void AreaRefresh()
    {
        for (int i = 0; i < _areaContainers.Length; i++)
        {
            _areaContainers[i].Refresh();
        }
    }

    /// <summary>
    /// Unity stops a GameObject's coroutines when it is deactivated. A cut-off image sequence is
    /// therefore stopped and restarted from the first area, and the mode buttons are disabled again
    /// until it ends.
    /// </summary>
    void OnEnable()
    {
        if (_changeWorldMapCoroutine != null)
        {
            StopCoroutine(_changeWorldMapCoroutine);
            _changeWorldMapCoroutine = null;
            _changeWorldMapCoroutine = StartCoroutine(ChangeWorldMapSequence());
            _btnModePrevious.controlIsEnabled = false;
            _btnModeNext.controlIsEnabled = false;
        }
        //이벤트 진행중 게임에 복귀할 경우 화면을 갱신한다.
        if (_isRefresh)
        {
            Refresh();
            _isRefresh = false;
        }
    }

    //모드 세팅
    public void SetMode(int areaIdx, bool isHardMode)
    {
        _isHardMode = isHardMode;

        SetModeTextUI();
        ChangeWorldMap();
        ChangeAreaMode(areaIdx);
    }

    /// <summary>
    /// Loads area backgrounds one at a time. For each area it marks the busy flag, asks the
    /// container to swap its image, and waits frame by frame until the callback clears the flag.
    /// The callback clears it whether or not the load succeeded, so a failed image does not stop
    /// the sequence. One extra frame passes between areas. At the end it clears the handle and
    /// re-enables the mode buttons.
    /// </summary>
    private IEnumerator ChangeWorldMapSequence()
    {
        for (int i = 0; i < _areaContainers.Length; i++)
        {
            _curLoadingWorldMapSimpleSprite = _areaContainers[i]._imgBg;
            _areaContainers[i].ChangeAreaImage(_isHardMode, isSuccess => _curLoadingWorldMapSimpleSprite = null);
            while (_curLoadingWorldMapSimpleSprite != null)
            {
                yield return new WaitForEndOfFrame();
            }
            //렌더링 최적화를 위한 딜레이
            yield return new WaitForEndOfFrame();
        }

        _curLoadingWorldMapSimpleSprite = null;
        _changeWorldMapCoroutine = null;
        _btnModePrevious.controlIsEnabled = true;
        _btnModeNext.controlIsEnabled = true;
    }

    //월드맵 이미지 체인지
    private void ChangeWorldMap()
    {
        _curLoadingWorldMapSimpleSprite = _imgMapBg;
        ChangeSimpleSprite(_imgMapBg, _isHardMode ? 4392 : 4391, 1800, 1000, false, isSuccess => _curLoadingWorldMapSimpleSprite = null);
        _changeWorldMapCoroutine = StartCoroutine(ChangeWorldMapSequence());
        _btnModePrevious.controlIsEnabled = false;
        _btnModeNext.controlIsEnabled = false;
    }

    private void SetModeTextUI()
    {
        if (_isHardMode)
        {
            // Hard mode text carries a colour tag before the localized mode name.
            _txtMode.Text = "[#ff8135]" + LocalizationUtil.GetMent(920202004);
        }
        else
        {
            _txtMode.Text = LocalizationUtil.GetMent(920202003);
        }
    }

    //지역별 모드 세팅
    public void ChangeAreaMode(int areaIdx)
    {
        if (_areaContainers != null && _areaContainers.Length > 0)
        {
            if (areaIdx >= _areaContainers.Length)
            {
                return;
            }            

            int maxAreaCode = SingletonGameObjectBase<StageManager>.Instance.GetMaxAreaCode(_isHardMode);

            if (areaIdx >= 0)
            {
                _areaContainers[areaIdx].SetModeArea(_isHardMode, maxAreaCode);
            }
            else
            {
                for (int i = 0; i < _areaContainers.Length; i++)
                {
					_areaContainers[i].SetModeArea (_isHardMode, maxAreaCode);
                }
            }
        }
    }

    //Zoom 상태에 따른 Control 상태 갱신
    private void SetZoomState()
    {
        Vector3 areaPosition;
        bool isBackable = false;
        bool isNextable = false;

        if (_isZoom)
        {
            isBackable = (_curAreaIndex > 0) ? true : false;
            isNextable = (_curAreaIndex > -1 && _curAreaIndex < _areaContainers.Length - 1) ? true : false;
            areaPosition = Vector3.zero;
        }
        else
        {
            isBackable = (_curMovePointIndex > 0) ? true : false;
            isNextable = (_curMovePointIndex + 1 < 3) ? true : false;
            areaPosition = WorldMap.Util.UpperLeftGap;
        }

        // The world map button is visible only when zoomed, because its handler only zooms out.
        if (_btnWorldmap != null)
        {
            _btnWorldmap.gameObject.SetActive(_isZoom);
        }

        if (_btnAreaPrevious != null)
        {
            _btnAreaPrevious.gameObject.SetActive(isBackable);
        }

        if (_btnAreaNext != null)
        {
            _btnAreaNext.gameObject.SetActive(isNextable);
        }

        if (_mapContainerUpperLeft != null)
        {
            _mapContainerUpperLeft.localPosition = areaPosition;
        }

        // Every zoom change hides the stage info and achievement panels. SelectArea and
        // SelectStage show them again.
        SetStageInfoEnable(false);

        if (_URCtn != null)
        {
            _URCtn.gameObject.SetActive(false);
        }

        if (_isZoom && _curAreaIndex > -1)
        {
            // When zoomed into an area, the title uses that area's "name_code" from the data
            // table; otherwise it uses a fixed world map text.
            _uiTitle.SetTitle((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_areaContainers[_curAreaIndex].GetAreaCode(), "name_code"), "title");
        }
        else
        {
            _uiTitle.SetTitle(920202002, "description");
        }
    }

    //Zoom 상태에 따른 제반 작업 처리
    private void UpdateZoomState()
    {
        SetZoomState();

        for (int i = 0; i < _areaContainers.Length; i++)
        {
            _areaContainers[i].SetZoomState(_isZoom, _isHardMode);
        }
    }

    /// <summary>
    /// Clamps the target, so -1 becomes 0 and 12 becomes 8 with nine areas. It kills earlier tweens
    /// on both containers so they do not compete. With movement, it resets scale to 1 and snaps the
    /// map to the current overview point, then over 0.55 seconds tweens the scale to the area's
    /// ZoomRatio (calling SelectArea on completion) and the position to the area. Without movement,
    /// both are set at once and SelectArea is not called, so the caller must select a stage.
    /// </summary>
    public void Zoom(int targetIndex, bool isMovement = true)
    {
        targetIndex = Mathf.Clamp(targetIndex, 0, _areaContainers.Length - 1);
        _curAreaIndex = targetIndex;
        _areaContainers[_curAreaIndex].Check(
            _isHardMode,
            SingletonGameObjectBase<StageManager>.Instance.GetMaxAreaCode(_isHardMode));

        _areaContainers[_curAreaIndex].SelectArea(isMovement);

        _isZoom = true;
        UpdateZoomState();
        Vector3 targetPosition = GetAreaLocalPosition(_curAreaIndex, 0);
        HOTween.Kill(_worldmapContainer);
        HOTween.Kill(_mapContainer.transform);

        if (isMovement)
        {
            _worldmapContainer.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            _mapContainer.transform.localPosition = GetWorldmapLocalPosition();

            _hotweenList.Add(
                HOTween.To(_worldmapContainer, 0.55f, new TweenParms()
                    .Prop("localScale", new PlugVector3(new Vector3(WorldMap.Util.ZoomRatio[targetIndex], WorldMap.Util.ZoomRatio[targetIndex], 1.0f)))
                    .Ease(EaseType.Linear)
                    .OnComplete(SelectArea)));

            _hotweenList.Add(
                HOTween.To(_mapContainer.transform, 0.55f, new TweenParms()
                    .Prop("localPosition", new PlugVector3(targetPosition))
                    .Ease(EaseType.EaseOutQuad)));
        }
        else
        {
            _worldmapContainer.localScale = new Vector3(WorldMap.Util.ZoomRatio[targetIndex], WorldMap.Util.ZoomRatio[targetIndex], 1.0f);
            _mapContainer.transform.localPosition = targetPosition;
        }
    }

    /// <summary>
    /// Tweens scale back to 1 and position back to the current move point over 0.55 seconds. The
    /// zoom flag and controls change at once, not when the tween ends. The mode is reapplied to
    /// every area, and the last zoomed area gets its own ZoomOut.
    /// </summary>
    public void ZoomOut()
    {
        HOTween.Kill(_worldmapContainer);

        _hotweenList.Add(
            HOTween.To(_worldmapContainer, 0.55f, new TweenParms()
                .Prop("localScale", new PlugVector3(new Vector3(1.0f, 1.0f, 1.0f)))
                .Ease(EaseType.Linear)));

        HOTween.Kill(_mapContainer.transform);

        _hotweenList.Add(
            HOTween.To(_mapContainer.transform, 0.55f, new TweenParms()
                .Prop("localPosition", new PlugVector3(GetWorldmapLocalPosition()))
                .Ease(EaseType.EaseOutQuad)));

        _isZoom = false;
        UpdateZoomState();
        ChangeAreaMode(-1);

        if (_curAreaIndex > -1)
        {
            _areaContainers[_curAreaIndex].ZoomOut(_isHardMode);
        }
    }

    /// <summary>
    /// Moves between areas while zoomed. It deactivates the old area using the current index, so
    /// _curAreaIndex must already be valid. Scale snaps to the target's ZoomRatio and only the
    /// position is tweened: 0.55 × 0.7 = 0.385 seconds for the same area, 0.55 seconds otherwise.
    /// On start, the tween hides the arrows, achievement panel and popup; MovingZoomState restores
    /// them when it completes.
    /// </summary>
    public void MoveArea(int targetIndex, int subPointIndex)
    {
        _isMoving = true;
        targetIndex = Mathf.Clamp(targetIndex, 0, _areaContainers.Length - 1);
        _areaContainers[_curAreaIndex].SetArea(false);
        bool isSameIndex = _curAreaIndex == targetIndex;
        _curAreaIndex = targetIndex;
        _areaContainers[_curAreaIndex].SetModeArea(_isHardMode, SingletonGameObjectBase<StageManager>.Instance.GetMaxAreaCode(_isHardMode));
        HOTween.Kill(_mapContainer.transform);

        Vector3 moveMapPosition = GetAreaLocalPosition(_curAreaIndex, subPointIndex);

        SetZoomState();
        _worldmapContainer.localScale = new Vector3(WorldMap.Util.ZoomRatio[targetIndex], WorldMap.Util.ZoomRatio[targetIndex], 1.0f);

        _hotweenList.Add(
            HOTween.To(_mapContainer.transform, 0.55f * (isSameIndex ? 0.7f : 1f), new TweenParms() // 선택 지역과 같으면 30% 짧게 이동
                .Prop("localPosition", new PlugVector3(moveMapPosition))
                .OnComplete(MovingZoomState)
                .OnStart(
                    () =>
                    {
                        _btnAreaPrevious.gameObject.SetActive(false);
                        _btnAreaNext.gameObject.SetActive(false);
                        _URCtn.gameObject.SetActive(false);
                        _imgAreaStageAchieveBg.gameObject.SetActive(false);
                    })));
    }

    /// <summary>
    /// Clears _isMoving before SelectArea so the default stage is selected for the newly reached
    /// area.
    /// </summary>
    protected void MovingZoomState()
    {
        _isZoom = true;
        _isMoving = false;
        UpdateZoomState();
        SelectArea();
    }

    public void MoveNextWorldMap()
    {
        MoveWorldMap(_curMovePointIndex + 1);
    }

    public void MovePrevWorldMap()
    {
        MoveWorldMap(_curMovePointIndex - 1);
    }

    /// <summary>
    /// Out-of-range targets are ignored. The pan lasts 0.385 seconds and refreshes arrow visibility
    /// on completion.
    /// </summary>
    private void MoveWorldMap(int moveIndex)
    {
        if (moveIndex < 0 || moveIndex >= 3)
        {
            return;
        }

        _curMovePointIndex = moveIndex;
        HOTween.Kill(_mapContainer.transform);
        _hotweenList.Add(
            HOTween.To(_mapContainer.transform, 0.385f, new TweenParms()
                .Prop("localPosition", new PlugVector3(-_movePoints[_curMovePointIndex].localPosition))
                .OnComplete(UpdateZoomState)));
    }

    /// <summary>
    /// Also runs as the completion callback of Zoom's scale tween. It activates the area, picks the
    /// area's last stage only when zoomed and not moving, and then shows the achievement panel.
    /// </summary>
    public void SelectArea()
    {
        if (_curAreaIndex >= 0)
        {
            _areaContainers[_curAreaIndex].SetArea(true);
            
            if (_isZoom && !_isMoving)
            {
                SelectDefaultStage(_curAreaIndex);
            }

            SetAreaAchieves(); // 지역 업적 설정
        }
    }

    /// <summary>
    /// Same as SelectArea but with an explicit stage, and regardless of the zoom and moving flags.
    /// </summary>
    public void SelectDirectStage(int StageCode)
    {   
        if (_curAreaIndex >= 0)
        {
            _areaContainers[_curAreaIndex].SetArea(true);
            SelectStage(StageCode);
            SetAreaAchieves(); // 지역 업적 설정
        }
    }

    /// <summary>
    /// A stage counts as valid when it is positive and its code is in the data table. It then
    /// stores the area code, fills the name texts and refreshes the instant widget. An invalid
    /// stage zeroes the selected codes and hides the panel. SetPartyAble runs in both cases.
    /// </summary>
    public void SelectStage(int stageCode)
    {        
        _curSelectStage = _selectedStageCode = stageCode;
        int rewardStageCode = Constants.StageTable.GetStageReplayRewardCode(_selectedStageCode);
        
        bool isShowInfo = false; 
        //선택한 stage가 있다면?  
        if (stageCode > 0
            && SingletonGameObjectBase<OBTARIX.DataTable>.Instance
            .HasCode(_selectedStageCode))
        {
            //area 코드를 갱신한다.
            _selectedAreaCode = Constants.StageTable.GetAreaCode(_selectedStageCode);
   
            _txtStageName.Text = LocalizationUtil.FindName(_selectedStageCode);
            _txtStageNum.Text = LocalizationUtil.FindDescription(_selectedStageCode);
            
            //instants(업적)
            RefreshInstant();

            for (int i = 0; i < _areaContainers.Length; i++ )
            {
                // Only active, enabled areas get their stage highlight updated. Hard mode codes
                // are reduced by 1000000 first, so a hypothetical 1000123 becomes 123.
                if (_areaContainers[i]._area != null && _areaContainers[i]._area.isActiveAndEnabled)
                {
                    _areaContainers[i]._area.SetSelectStage(stageCode - (_isHardMode ? 1000000 : 0));
                }
            }

            isShowInfo = true;
           

        }
        else
        {
            _selectedStageCode = 0;
            _selectedAreaCode = 0;
        }
        SetPartyAble(stageCode);
        SetStageInfoEnable(isShowInfo);     
    }

    //해당 영역의 마지막 스테이지를 선택     
    public void SelectDefaultStage(int areaIndex)
    {
        // A result of 0 means the area has no stage to pick, so the current selection is left
        // unchanged.
        int lastStageCode = SingletonGameObjectBase<StageManager>.Instance.GetAreaLastStageCode(areaIndex, _isHardMode);

        if (lastStageCode == 0)
        {
            return;
        }
        SelectStage(lastStageCode);
    }


    #region UI Event        
    /// <summary>
    /// Reacts only to taps. It first detargets other pointers, then zooms out only when zoomed.
    /// </summary>
    protected void OnClickWorldmap(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        if (_isZoom)
        {
            ZoomOut();
        }
    }

    //모드 이벤트        
    protected void OnClickMode(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        bool isHardMode = !_isHardMode;

        if (!_isZoom)
        {
            SetMode(-1, isHardMode);
        }
        else
        {
            // When zoomed, it jumps to the area of the highest cleared stage in the new mode,
            // where Zoom clamps a negative index to 0. That stage is selected directly when one
            // exists; otherwise SelectArea picks the area's default.
            int stageCode = SingletonGameObjectBase<StageManager>.Instance.GetMaxClearStageCode(isHardMode);
            int nextAreaIndex = (Constants.StageTable.GetAreaCode(stageCode) % 100) - 1;
            SetMode(nextAreaIndex, isHardMode);
            Zoom(nextAreaIndex, false);
            if (stageCode > 0)
            {
                SelectDirectStage(stageCode);
            }
            else
            {
                SelectArea();
            }
        }
    }

    //이전 Area 선택        
    protected void OnClickAreaPrevious(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
				
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);

        if (_isZoom)
        {
            // The arrow is hidden at once. After a move, SetZoomState decides whether it shows
            // again.
            _btnAreaPrevious.gameObject.SetActive(false);
            if (_curAreaIndex > 0)
            {
                MoveArea(_curAreaIndex - 1, 0);
            }
        }
        else
        {
            MovePrevWorldMap();
        }
    }

    //다음 Area 선택
    protected void OnClickAreaNext(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
				SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept (ptr.id);
				
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);

					
        if (_isZoom)
        {
            _btnAreaNext.gameObject.SetActive(false);

            // Advancing needs the next consecutive area code to be marked usable in the data
            // table, and the current area must not be the last index.
            if (GetEnableArea(_selectedAreaCode + 1)
                && _curAreaIndex + 1 != _areaContainers.Length)
            {
                MoveArea(_curAreaIndex + 1, 0);
            }
        }
        else
        {
            MoveNextWorldMap();
        }
    }
    #endregion

    public int GetCurrentIndex()
    {
        return _curAreaIndex;
    }

    /// <summary>
    /// Reads the "use_able" column. A positive value means usable, and an unknown code counts as
    /// not usable.
    /// </summary>
    public bool GetEnableArea(int areaCode)
    {
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(areaCode))
        {
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(areaCode, "use_able") > 0;
        }
        return false;
    }

    /// <summary>
    /// Returns the smaller of the target and the current stage, or the target when none is
    /// selected. For example, current 105 and target 110 give 105.
    /// </summary>
    private int CheckSelectStageCode(int targetStageCode)
    {
        if (_curSelectStage == 0)
        {
            return targetStageCode;
        }

        if (targetStageCode >= _curSelectStage)
        {
            return _curSelectStage;
        }

        return targetStageCode;
    }

    /// <summary>
    /// Negative of the current move point's position, which centres that point. Vector3.zero is
    /// returned when the index is 3 or more.
    /// </summary>
    private Vector3 GetWorldmapLocalPosition()
    {
        if (_curMovePointIndex < 3)
        {
            return -_movePoints[_curMovePointIndex].localPosition;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Centres an area by negating its background's x and y and keeping the container's current z,
    /// then subtracting the chosen sub point. For example, a background at (200, -100) with a sub
    /// point at (30, 10) gives (-230, 90). SubPoint must be a valid index into _subPoints.
    /// </summary>
    private Vector3 GetAreaLocalPosition(int AreaIndex, int SubPoint)
    {
        if (AreaIndex < 0 || AreaIndex >= _areaContainers.Length)
        {
            return Vector3.zero;
        }

        AreaContainer areaContainer = _areaContainers[AreaIndex];
        if (areaContainer == null)
        {
            return Vector3.zero;
        }

        Vector3 movePosition = new Vector3(-areaContainer._imgBg.transform.localPosition.x, -areaContainer._imgBg.transform.localPosition.y, _mapContainer.transform.localPosition.z);

        if (areaContainer._subPoints[SubPoint] != null)
        {
            movePosition -= areaContainer._subPoints[SubPoint].localPosition;
        }

        return movePosition;
    }
    
    /// <summary>
    /// Returns the stage area container, or null when it was not found.
    /// </summary>
    public Transform GetStageContainer()
    {
        if (_stageAreaContainer != null)
        {
            return _stageAreaContainer;
        }
        return null;
    }

    /// <summary>
    /// Opens the quest screen only when QuestManager reports something to show; otherwise it shows
    /// a warning popup.
    /// </summary>
    private void OnClickDefaultQuest(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_quest);

            if (SingletonGameObjectBase<QuestManager>.Instance.IsExistShowUI())
            {
                UIQuest.Create();
            }
            else
            {
                UISystemFadeOutPopUp.Warning(920803001);
            }
        }
    }

    /// <summary>
    /// Closes an existing character state screen only when it was removed from the back-step stack,
    /// then opens a fresh one on the equip category.
    /// </summary>
    private void OnClickCharacter(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            if (SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UICharacterState.GetDefaultName()))
            {
                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UICharacterState.GetDefaultName());
            }
            
            UICharacterState.Create(UICharacterState.LeftState.None, InventoryCategory.Equip);
        }
    }

    private void OnClickRandomMatching(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // Runs only after the quest check calls back, and then only if the party content can
            // be entered. The server request and the countdown popup start together, without
            // waiting for the response. Random matching info is set only on success. Cancelling
            // the countdown releases the PartyNetManager instance.
            SingletonGameObjectBase<QuestManager>.Instance.ValidateNewOrCompletedQuest(() =>
            {
                // 파티 플레이 하기 로직
                if (!SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PartyPlayDungeon))
                {
                    return;
                }

                ProtocolManager.Instance.channelUrlProtocol.RequestInformPartyServer(
                   (isSuccess) =>
                   {
                       if (isSuccess == true)
                       {
                           SingletonGameObjectBase<PartyNetManager>.Instance.SetMatchingInfo(
                               Constants.StagePlayingInfo.StartMatchingType.Random, 0, 0);
                       }
                   });

                UIPartyRandomWaitCountdown.Create(LocalizationUtil.GetMent(920202402),
                    ()=> 
                    {
                        SingletonGameObjectBase<PartyNetManager>.ReleaseInstance(); 
                    }
                );
            });
        }
    }

    private void RefreshNewQuestCount()
    {
        // The quest badge shows only while the new quest count is above zero.
        _imgDefaultBadge.gameObject.SetActive(SingletonGameObjectBase<QuestManager>.Instance._NewQuestCount > 0);
    }

    #region 파티 관련
    public void EnterSingleStagePrepare()
    {
        // In hard mode the hero's first level must reach the stage manager's hard mode limit;
        // otherwise a warning shows that limit.
        if (!_isHardMode || (_isHardMode && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value 
            >= SingletonGameObjectBase<StageManager>.Instance._HardModeLevelLimit))
        {
            // Entry also requires a valid area and stage, an area marked usable and a passing
            // stage play check. Any preparation screen already in the back-step stack is closed
            // before a new single one opens.
            if (_selectedAreaCode > 0 && _selectedStageCode > 0
                && GetEnableArea(_selectedAreaCode)
                && SingletonGameObjectBase<StageManager>.Instance.CheckStagePlay(_selectedStageCode, true))
            {
                if (SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UIStagePrepare.GetDefaultName()))
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIStagePrepare.GetDefaultName());
                }
                UIStagePrepare.Create(UIStagePrepare.StageType.Single, _selectedAreaCode, _selectedStageCode, _isHardMode, true);
            }
        }
        else
        {
            UISystemFadeOutPopUp.Warning(920818013,
                null,
                SingletonGameObjectBase<StageManager>.Instance._HardModeLevelLimit.ToString());
        }
    }
    /// <summary>
    /// A party value above 0 switches to the party text and enables the button, and that is then
    /// ANDed with StageManager's entry check. The lock overlay is hidden only when the value is
    /// exactly 1. For example, 1 with a valid entry gives an enabled button and no lock, while 0
    /// gives a disabled button with the lock shown.
    /// </summary>
    private void SetPartyAble(int StageCode)
    {
        int nParty = Constants.StageTable.GetPartyAble(StageCode);

        int nTextCode = 920202118;
        bool bIsEnable = false;

        // 파티 가능.
        if (nParty > 0)
        {
            nTextCode = 920202106;
            bIsEnable = true;
        }
        
        // 도전 기록 보고 가능여부 판단
        bIsEnable &= SingletonGameObjectBase<StageManager>.Instance.IsEnterStage(StageCode, false);

        _btnMulti.controlIsEnabled = bIsEnable;
        _txtMulti.Text = LocalizationUtil.GetMent(nTextCode);

        bool bIsLock = (nParty == 1) ? false : true;
        _btnMultiLock.gameObject.SetActive(bIsLock);
        
    }

    private void OnClickSingle(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            EnterSingleStagePrepare();
        }
    }

    /// <summary>
    /// Checks run in order: content gate, then the hard mode level limit, then the same stage
    /// checks as single play. It opens the preparation screen with the Multi type.
    /// </summary>
    private void OnClickMulti(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            if (!SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PartyPlayDungeon))
            {
                return;
            }

            if ( _isHardMode )
            {
                if ( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value 
                    < SingletonGameObjectBase<StageManager>.Instance._HardModeLevelLimit)
                {
                    UISystemFadeOutPopUp.Warning(920818013,
                        null,
                        SingletonGameObjectBase<StageManager>.Instance._HardModeLevelLimit.ToString());
                    return;
                }
            }
           
            if (_selectedAreaCode > 0 && _selectedStageCode > 0
                && GetEnableArea(_selectedAreaCode)
                && SingletonGameObjectBase<StageManager>.Instance.CheckStagePlay(_selectedStageCode, true))
            {
                if (SingletonGameObjectBase<UIControlManager>.Instance.RemoveBackStepUI(UIStagePrepare.GetDefaultName()))
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIStagePrepare.GetDefaultName());
                }
                UIStagePrepare.Create(UIStagePrepare.StageType.Multi, _selectedAreaCode, _selectedStageCode, _isHardMode, true);
            }
        }
    }

    /// <summary>
    /// The lock overlay only shows an information popup with an OK button.
    /// </summary>
    private void OnClickMultiLock(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            // 도전 기록이 없는 스테이지에 멀티플레이를 진행 할 수 없뉩니다. 
            UISystemPopUp.Show(
                new SystemPopupInfo(920802018,null, UISystemPopUp.ButtonTextCode.OK));
           
        }
    }
    #endregion

    public void RequestFriendshipToParty(int guestSeq)
    {
        // The friendship request is sent from the popup's callback, not immediately.
        UISystemPopUp.Show(
            new SystemPopupInfo(920821401,() =>
            {
                SingletonGameObjectBase<FriendManager>.Instance.RequestFriendship(guestSeq); }));
    }

    /// <summary>
    /// Builds a table column name from the 1-based box number and a currency suffix; for example,
    /// box 1 and item 2 give "reward2_herocoin". A positive amount there becomes a currency reward
    /// with a fixed icon per item index and grade 1. Otherwise the item reward comes from AreaTable
    /// using the 1-based box and item numbers.
    /// </summary>
    private AreaAchieveRewardItem GetMissionRewardItem(int BoxIndex , int ItemIndex )
    {
        AreaAchieveRewardItem data;
        data = new AreaAchieveRewardItem();

        string[] keyName = new string[3];
        keyName[0] = "_gem";
        keyName[1] = "_gold";
        keyName[2] = "_herocoin";

        int boxCount = (int)BoxIndex + 1;

        StringBuilder builder = new StringBuilder();
        builder.Append("reward" + (boxCount).ToString() + keyName[(int)ItemIndex]);

        data.itemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_selectedAreaCode, builder.ToString());
        builder.Length = 0;

        //reward1_gem
        if (data.itemCount <= 0)
        {
            int nItemIndex = ItemIndex + 1;
            int nItemCode = Constants.AreaTable.GetRewardItemCode(_selectedAreaCode, boxCount, nItemIndex);
            data.itemPathkey = ItemTableInfo.GetItemInfo(nItemCode).IconPathKey;
            data.itemGrade = ItemTableInfo.GetItemInfo(nItemCode).GradeInt;
            data.itemCount = Constants.AreaTable.GetRewardItemCount(_selectedAreaCode, boxCount, nItemIndex);
        }
        else
        {
            int[] itemPathey = new int[3];
            itemPathey[0] = 150212;
            itemPathey[1] = 150213;
            itemPathey[2] = 150214;

            data.itemPathkey = itemPathey[(int)ItemIndex];
            data.itemGrade = 1;      
        }      
        return data;
    }

    void SetAreaAchieves()
    {
        if( _URCtn != null )
            _URCtn.gameObject.SetActive(true);

        // Recomputes the area code from the selected stage. The maximum count is three per stage,
        // so ten stages give 30.
        _selectedAreaCode = SingletonGameObjectBase<StageManager>.Instance.GetAreaCode(_curSelectStage);
        AreaInfo Areainfo = SingletonGameObjectBase<StageManager>.Instance.GetAreaInfo(_selectedAreaCode);

        int ClearStageCount = 0;
        int AreaMaxAchievStageCount = Constants.AreaTable.GetStageCount(_selectedAreaCode) * 3;

        if( Areainfo != null )
        ClearStageCount = Areainfo._AchiveClearCount;

        // Existing chest effects are released before new ones are created, because CreateEffect
        // overwrites its slot.
        ReleaseBoxObject();

        for (int i = 0; i < (int)AchieveBoxUI.Max; i++)
        {
            DeleteParticle(i);
        }

        for (int i = 0; i < (int)RewardUI.Max; i++)
        {
            int RewardState = 0;
            switch ((RewardUI)i)
            {
                case RewardUI.Slot1: if (Areainfo != null ) RewardState = Areainfo._AreaReward1; break;
                case RewardUI.Slot2: if (Areainfo != null) RewardState = Areainfo._AreaReward2; break;
                case RewardUI.Slot3: if (Areainfo != null) RewardState = Areainfo._AreaReward3; break;
            }
            // Box thresholds are 10, 20 and 30 clears. For example, 23 clears give effects on the
            // first two boxes, unless their reward state equals 1.
            if (ClearStageCount >= (i + 1) * 10 && RewardState != 1)
            {
                CreateEffect(_imgAchiveBox[(int)i].gameObject, i);
            }
        }

        if (_txtAchiveClearTotal != null)
        {
            _txtAchiveClearTotal.Text = ClearStageCount.ToString() + "/" + AreaMaxAchievStageCount.ToString();
            GameUtil.AutoChangeSpriteText(_txtAchiveClearTotal, 60, 24, 15);
        }

        // Converting to float avoids integer division: 23 / 30 gives about 0.77 instead of 0.
        float progressValue = System.Convert.ToSingle(ClearStageCount) / System.Convert.ToSingle(AreaMaxAchievStageCount);

        if (_imgAreaAchiveProgressBar != null)
        {
            _imgAreaAchiveProgressBar.Value = progressValue;
        }

        int debugtext = 0;
        for (int i = 0; i < _txtAchiveBoxValue.Length; i++)
        {
            if (_txtAchiveBoxValue[i] == null)
            {
                continue;
            }
            // Each box shows the count that AreaTable gives for its 1-based box number.
            debugtext = Constants.AreaTable.GetMissionRewardBoxCount(_selectedAreaCode, (int)(i + 1));
            _txtAchiveBoxValue[i].Text = debugtext.ToString();
            GameUtil.AutoChangeSpriteText(_txtAchiveBoxValue[i], 19, 19, 14);
		}

        RefeshRewardBox();
    }

    /// <summary>
    /// Shows and animates the popup. The title is "&lt;area name&gt; &lt;text&gt; - n", with n
    /// counted from 1.
    /// </summary>
    public void ShowAreaAchieveRewardPopupInfo(int BoxIndex)
    {
        if (_imgAreaStageAchieveBg != null)
        {
            _imgAreaStageAchieveBg.gameObject.SetActive(true);
            
        }

        TransformEffect(_imgAreaStageAchieveBg.transform);

        if (_txtAreaAchieveTitle != null)
        {
            _txtAreaAchieveTitle.Text = LocalizationUtil.GetMent(920288001); 
        }

        if (_txtAreaStageName != null)
        {

            StringBuilder builder = new StringBuilder();
            builder.Append(LocalizationUtil.FindName(_selectedAreaCode));
            builder.Append(" ");

            builder.Append(LocalizationUtil.GetMent(920288002));
            builder.Append(" - ");
            builder.Append(BoxIndex + 1);
            _txtAreaStageName.Text = builder.ToString();
            builder.Length = 0;
        }

        if (_txtAreaAchieveRewardMent2 != null)
        {
            _txtAreaAchieveRewardMent2.Text = LocalizationUtil.GetMent(920288006);
        }
         
        // Fills the three slots. The grade animation index is grade minus 1, so a grade 1 item
        // plays index 0.
        for (int i = 0; i < (int)RewardUI.Max; i++)
        {
            AreaAchieveRewardItem rewardItem = GetMissionRewardItem(BoxIndex, i);

            if (_RewardItem[i] != null)
            {
                ChangeSimpleSprite(_RewardItem[i], rewardItem.itemPathkey, 80, 80, false, null, false);                
            }

            if (_txtRewardItemCount[i] != null)
            {
                _txtRewardItemCount[i].Text = "X " + rewardItem.itemCount.ToString();
            }

            if (_AchieveSlotGrade[i] != null)
            {
                _AchieveSlotGrade[i].PlayAnim(rewardItem.itemGrade - 1);
            }
        }


        if (_txtRewardMent != null)
        {
           _txtRewardMent.Text = LocalizationUtil.GetMent(920288007);
        }
        int remmentcode = 920288004;
        bool isCanReward = false;
                        
        // Starts with a default message and a disabled button. Rewarded selects a different
        // message. UnLock makes the box claimable, enables the button and binds a RewardBtnCmd for
        // this box index. Missing data or an index past the list keeps the default.
        List<MissionRewardData> rewardData = SingletonGameObjectBase<StageMissionManager>.Instance.GetRewardData(_selectedAreaCode);
        if (rewardData != null && (BoxIndex < rewardData.Count) )
        {
            StageMission.Reward.eState rewardstate = rewardData[BoxIndex].GetState();
            switch (rewardstate)
            {
                case StageMission.Reward.eState.Rewarded: remmentcode = 920288005; break;
                case StageMission.Reward.eState.UnLock: remmentcode = 920288003; isCanReward = true; break;
            }
        }

        if (_btnAreaAchieveReward != null)
        {
            _btnAreaAchieveReward.controlIsEnabled = isCanReward;
            if (isCanReward == true)
            {
                RewardBtnCmd rewardBtnCmd = new RewardBtnCmd(BoxIndex, this);
                _btnAreaAchieveReward.SetInputDelegate(rewardBtnCmd.execute);
            }            
        }


        if (_txtAreaAchieveRewardMent1 != null)
        {
            _txtAreaAchieveRewardMent1.Text = LocalizationUtil.GetMent(remmentcode);
        }
    }

    public void OnAreaAchieveRewardPopupCloseClick(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);

            if (_imgAreaStageAchieveBg != null)
                _imgAreaStageAchieveBg.gameObject.SetActive(false);             
        }
    }
    /// <summary>
    /// Reached through RewardBtnCmd. It requests the reward only on tap events.
    /// </summary>
    void OnAreaAchieveRequestRewardSlot(ref POINTER_INFO ptr, int Boxidx)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);            
            SendTakeReward(Boxidx);
        }
    }
	/// <summary>
	/// Reached through ShowRewardBtnCmd. It opens the popup for the tapped box.
	/// </summary>
	void OnAreaAchiveRewardBoxSlotClick(ref POINTER_INFO ptr, int Boxidx)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			ShowAreaAchieveRewardPopupInfo(Boxidx);
		}
	}
	 
    /// <summary>
    /// Uses each reward state's integer value as an index into "disable", "normal" and "opened".
    /// States past the third box are skipped. Missing data leaves 0, which means "disable". A value
    /// of 3 or more leaves the box's current animation unchanged.
    /// </summary>
    void RefeshRewardBox()
    {   
        string[] stateanim = new string[3];
        stateanim[0] = "disable";
        stateanim[1] = "normal";
        stateanim[2] = "opened";

        int[] bRewardUI = new int[3];
        int index = 0;
        List<MissionRewardData> rewardData = SingletonGameObjectBase<StageMissionManager>.Instance.GetRewardData(_selectedAreaCode);
        if (rewardData != null)
        {
            for (index = 0; index < rewardData.Count; index++)
            {
                if (index >= bRewardUI.Length)
                    continue;

                bRewardUI[index] = (int)rewardData[index].GetState();
            }
        }
        index = 0;
        
        for( ;index <  _imgAchiveBox.Length; index ++ )
        {
            if (_imgAchiveBox[index] == null)
                continue;

            if (bRewardUI[index] >= stateanim.Length)
                continue;

            _imgAchiveBox[index].PlayAnim(stateanim[bRewardUI[index]]);
        }
    }

    /// <summary>
    /// 보상 요청
    /// </summary>
    /// <param name="boxIndex">몇번째 보상상자인가 (0~2)</param>
    void SendTakeReward(int boxIndex)
    {        
        // When the mission manager calls back, it plays a sound, hides the popup, rereads every
        // box state, removes this box's chest effect and shows a confirmation.
        SingletonGameObjectBase<StageMissionManager>.Instance.SendTakeReward(_selectedAreaCode, boxIndex
            , (isSucess) 
            =>
            {
                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_questcomplete);
                if (_imgAreaStageAchieveBg != null)
                    _imgAreaStageAchieveBg.gameObject.SetActive(false);  
                RefeshRewardBox();
                DeleteParticle(boxIndex);
                UISystemFadeOutPopUp.Confirm(920802017);
            }
        );
    }

    /// <summary>
    /// Releases and clears the effect so CreateEffect can fill the slot again. It does nothing when
    /// the slot is already null.
    /// </summary>
    void DeleteParticle(int index)
    {
        if (_particleBox[index] != null)
        {
            _particleBox[index].Release();
            _particleBox[index] = null;
        }
    }
    /// <summary>
    /// Nulls only the public _imgBox entries; the private box images stay referenced.
    /// </summary>
    void ReleaseBoxObject()
    {
        for (int i = 0; i < (int)AchieveBoxUI.Max; i++)
        {
            if (_imgBox[i] != null)
            {
                _imgBox[i] = null;    
            }               
        }
    }
    
    /// <summary>
    /// Binds a box index to the POINTER_INFO delegate signature, which cannot carry it, so the
    /// claim button knows which box to request.
    /// </summary>
    public class RewardBtnCmd
    {
        int _idx;
        UIWorldmap _parent;

        public RewardBtnCmd(int idx, UIWorldmap parent)
        {
            _idx = idx;
            _parent = parent;
        }

        public void execute(ref POINTER_INFO ptr)
        {
            if (_parent != null)
            {
                _parent.OnAreaAchieveRequestRewardSlot(ref ptr, _idx);
            }
        }
    }
    /// <summary>
    /// Same binding as RewardBtnCmd, but it routes a box tap to opening the reward popup.
    /// </summary>
    public class ShowRewardBtnCmd
	{
		int _idx;
		UIWorldmap _parent;

		public ShowRewardBtnCmd(int idx, UIWorldmap parent)
		{
			_idx = idx;
			_parent = parent;
		}

		public void execute (ref POINTER_INFO ptr)
		{
			if (_parent != null)
			{
				_parent.OnAreaAchiveRewardBoxSlotClick (ref ptr, _idx);
			}
		}
	}
}
