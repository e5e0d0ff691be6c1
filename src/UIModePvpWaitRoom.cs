/*
 * Runs a PvP waiting screen with two player panels. It fills the local hero's panel from
 * character, item and PvP reward data, loops an animated "finding" text, and connects to the PvP
 * server. Static Call* helpers find the open instance through UIControlManager and pass on the
 * server address, the expected remote character sequence, the remote user info and its rank score.
 * SetRemote fills the second panel only for the sequence stored by SetRemoteSeq, and
 * SetOtherRankScore adds comparison markers and restarts the countdown. Update counts time while
 * PVPNetManager reports all info ready, and past WaitTime it moves to the PvP scene. Closing the
 * screen before then sends a cancel or leave request.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Modes;
using StringConstants;
using Errors;
using OBTARIX;

public class UIModePvpWaitRoom : UIContainerBase
{
    #region parameters
    /// <summary>
    /// Defaults to Random. It chooses the cancel request in CloseProccess, the texts shown in
    /// Setup, whether Update asks the server to confirm the match, and whether RetryMatch reopens a
    /// room.
    /// </summary>
    private PVPNetManager.PlayType _playType = PVPNetManager.PlayType.Random;
    /// <summary>
    /// Set only through SetWaitTarget, and sent as the target of the cancel request when a
    /// Target-mode room closes before the match starts.
    /// </summary>
    private string _waitTargetName;
    /// <summary>
    /// Set in Update when the countdown expires and before Close runs on the way into the match, so
    /// CloseProccess then skips the cancel or leave request.
    /// </summary>
    private bool _isStart;
    /// <summary>
    /// Keeps the start from firing twice, because Update keeps running and _curTime stays above
    /// WaitTime on every later tick.
    /// </summary>
    private bool _isRequestStart;

    /// <summary>
    /// Seconds counted by Update before the match starts. The same value is also the WaitForInfo
    /// delay and the preview camera's fieldOfView.
    /// </summary>
    private const float WaitTime = 10.0f;

    protected PackedSprite _imgBg;
    protected PackedSprite _imgPlayerBg;
    protected PackedSprite _imgVs;
    protected PackedSprite _imgOtherBg;
    protected PackedSprite _imgOther;

    protected Transform _lowerCenterContainer;
    protected BTButton _btnInfoBg;
    protected SpriteText _txtInfo;

    protected SpriteText _txtFinding;
    protected PackedSprite _imgGsState;
    protected PackedSprite _imgScoreState;

    protected UICommonBase _uiTitle;
    protected GameObject _previewContainer;
    protected Camera _previewCamera;
    protected Camera _uiCamera;

    protected float _curTime;

    protected float _delay;

    protected int _serchLevelRange = 10;

    /// <summary>
    /// Set by OnOtherJoin. While it is true, OnInputBack ignores the back key.
    /// </summary>
    protected bool _isMatch;
    /// <summary>
    /// While true, Update does not advance the countdown at all.
    /// </summary>
    protected bool _isPopup;

    /// <summary>
    /// Base position of the first state badge on the hero panel. Each further badge sits 60 units
    /// lower, and the opponent panel uses the negated X.
    /// </summary>
    protected float _stateStartPosX = -150;
    protected float _stateStartPoxY = -95;

    /// <summary>
    /// Sequence that SetRemote and SetOtherRankScore compare against, so data for any other
    /// character is dropped.
    /// </summary>
    protected int _remoteCharSeq;

    /// <summary>
    /// Widgets and comparison values for one side: index 0 is the local hero and index 1 the
    /// opponent. _Gs and _Score feed the up and down arrows in SetRemoteState.
    /// </summary>
    public class PlayerInfo
    {
        public Transform _info;
        public PackedSprite _imgPoint;
        public SpriteText _txtScore;
        public SpriteText _txtName;
        public SimpleSprite _imgThumbnail;
        public PackedSprite _imgGs;
        public SpriteText _txtGs;

        public HeroActorPreviewModel _hero;

        public int _Gs;
        public int _Score;
    }
    /// <summary>
    /// Both entries are created in SetChild, so every later use of index 0 or 1 depends on SetChild
    /// having run.
    /// </summary>
    public PlayerInfo[] _playerInfo = new PlayerInfo[2];

    /// <summary>
    /// Number of badges already placed on the hero panel. It sets the vertical offset of the next
    /// one, for example 1 gives -95 - 60 = -155.
    /// </summary>
    protected int _playerStateCount;


    protected string _findingString;
    /// <summary>
    /// HOTween animates this field by its name "_dotCount", so it must stay an accessible field
    /// with that exact name. FindingUpdate reads it on each tween update.
    /// </summary>
    public int _dotCount;

    /// <summary>
    /// Set to true by SetOtherRankScore once the opponent's score has been shown.
    /// </summary>
    public bool _SetOther
    {
        get;
        protected set;
    }

    #endregion

    #region BasicMethod

    public static string GetDefaultName()
    {
        return "UIModePvpWaitRoom";
    }

    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = true;
    }

    /// <summary>
    /// Back input quits only before an opponent has joined. After OnOtherJoin it is ignored.
    /// </summary>
    public override void OnInputBack()
    {
        if (this._isMatch == false)
        {
            this.Quit(null);
        }
    }

    protected override void _Awake()
    {
        this.BackStepUI();
    }

    /// <summary>
    /// Runs its teardown in order: close and destroy the container, destroy both preview models,
    /// the title and the preview container that holds the camera. In Target mode it also closes the
    /// common mode UI. If the match has not started, it cancels the invite by target and hero name
    /// in Target mode, or leaves the queue in Random mode.
    /// </summary>
    protected override void CloseProccess()
    {
        UIControlManager.Instance.CloseUIContainer(GetDefaultName());

        for(int ii = 0; ii<this._playerInfo.Length; ++ii)
        {
            if(this._playerInfo[ii]!= null && this._playerInfo[ii]._hero!=null)
            {
                this._playerInfo[ii]._hero.Destroy();
            }
        }

        if (this._uiTitle != null)
        {
            this._uiTitle.Close();
        }

        ResourceManager.Instance.DestroyObject(this._previewContainer);

        UIControlManager.Instance.DestroyUIContainer(this._name);

        if(this._playType == PVPNetManager.PlayType.Target)
        {
            string commonModeName = UICommonMode.GetDefaultName();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(commonModeName))
                SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(commonModeName).Close();
        }

        if (!this._isStart)
        {
            if (this._playType == PVPNetManager.PlayType.Target)
            {
                ChannelNetClient.Instance.RequestCancelPVP(this._waitTargetName, CharacterManager.Instance._Hero._Info._Name);
            }
            else if(this._playType == PVPNetManager.PlayType.Random)
            {
                ProtocolManager.Instance.modeProtocol.RequestPVPLeave(null);
            }
        }
    }

    protected override void SetChild()
    {
        base.SetChild();

        // Reused to build the child names "_info1" and "_info2" for indices 0 and 1.
        StringBuilder temp = new StringBuilder();

        this._imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");

        this._imgPlayerBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgBg.transform, "_imgPlayerBg");
        this._imgVs = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgBg.transform, "_imgVs");

        for (int ii = 0; ii < this._playerInfo.Length; ++ii)
        {
            this._playerInfo[ii] = new PlayerInfo();

            temp.Append("_info");
            temp.Append(ii + 1);
            this._playerInfo[ii]._info = this._imgBg.transform.FindChild(temp.ToString());
            // Clearing Length empties the builder so the next index does not produce
            // "_info1_info2".
            temp.Length = 0;

            this._playerInfo[ii]._imgPoint = UIContainerRoot.FindChildComponent<PackedSprite>(this._playerInfo[ii]._info.transform, "_imgPoint");
            this._playerInfo[ii]._txtScore = UIContainerRoot.FindChildComponent<SpriteText>(this._playerInfo[ii]._imgPoint.transform, "_txtScore");
            this._playerInfo[ii]._txtName = UIContainerRoot.FindChildComponent<SpriteText>(this._playerInfo[ii]._info.transform, "_txtName");
            this._playerInfo[ii]._imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite>(this._playerInfo[ii]._info.transform, "_imgThumbnail");
            this._playerInfo[ii]._imgGs = UIContainerRoot.FindChildComponent<PackedSprite>(this._playerInfo[ii]._info.transform, "_imgGs");
            this._playerInfo[ii]._txtGs = UIContainerRoot.FindChildComponent<SpriteText>(this._playerInfo[ii]._imgGs.transform, "_txtGs");
        }

        // The GS and score arrows sit under the opponent's widgets (index 1), so they always
        // describe the second panel relative to the first.
        this._imgGsState = UIContainerRoot.FindChildComponent<PackedSprite>(this._playerInfo[1]._imgGs.transform, "_imgGsState");
        this._imgScoreState = UIContainerRoot.FindChildComponent<PackedSprite>(this._playerInfo[1]._txtScore.transform, "_imgScoreState");

        this._imgOtherBg = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgBg.transform, "_imgOtherBg");
        this._imgOther = UIContainerRoot.FindChildComponent<PackedSprite>(this._imgOtherBg.transform, "_imgOther");

        this._lowerCenterContainer = transform.FindChild("_lowerCenterContainer");
        this._btnInfoBg = UIContainerRoot.FindChildComponent<BTButton>(this._lowerCenterContainer, "_btnInfoBg");
        this._txtInfo = UIContainerRoot.FindChildComponent<SpriteText>(this._btnInfoBg.transform, "_txtInfo");

        this._txtFinding = UIContainerRoot.FindChildComponent<SpriteText>(this._imgBg.transform, "_txtFinding");

        this._uiCamera = this.transform.FindChild("_uiCamera").GetComponent<Camera>();
    }

    /// <summary>
    /// Creates the container under the default name, then calls Setup, which also opens it. Leaving
    /// out the argument gives a Random room.
    /// </summary>
    public static UIModePvpWaitRoom Create(PVPNetManager.PlayType playType = PVPNetManager.PlayType.Random)
    {
        UIModePvpWaitRoom newUI = UIContainerBase.Create<UIModePvpWaitRoom>(
            GetDefaultName(),
            351136,
            false,
            null
        );

        newUI.Setup(playType);

        return newUI;
    }


    /// <summary>
    /// The title is built first with Quit as its back action, and Setup then records the play type.
    /// If the hero has no PvP reward info, it returns before SetInfo, so panel 0, the tween, the
    /// connection and Open never happen.
    /// </summary>
    public void Setup(PVPNetManager.PlayType playType)
    {
        this._uiTitle = UICommonBase.Create(
                            UIConstants.TitleUI.UIModePvpWaitRoom,
                            UIConstants.Property.None,
                            UIConstants.Property.None,
                            UIConstants.Property.None,
                            UIConstants.Property.None,
                            () =>
                            {
                                this.Quit(null);
                            }
                        );
        this._uiTitle.SetLayer("UICONCOM2");

        this._playType = playType;

        this._imgBg.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");
        this._imgPlayerBg.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");
        this._imgOtherBg.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");
        this._imgOther.gameObject.layer = LayerMask.NameToLayer("UICONCOM2");

        this._imgGsState.gameObject.SetActive(false);
        this._imgScoreState.gameObject.SetActive(false);

        UIContainerBase.SetAnchorPosition(this._lowerCenterContainer, UIConstants.Anchor.Lower_Center);
        // Maps item code to enchant level for display items that are really equipped, skipping
        // Unequip and VillageStorage. For a repeated code the first entry found wins.
        Dictionary<int, int> equips = new Dictionary<int, int>();
        Dictionary<Constants.EquipmentParts, EquipmentItem> tempEquipItemList = ItemManager.Instance.GetCharacterDisplayEquips(CharacterManager.Instance._HeroSeq);
        if (tempEquipItemList != null)
        {
            using (var em = tempEquipItemList.GetEnumerator())
            {
                while (em.MoveNext())
                {
                    var equipment = em.Current.Value;
                    if (equipment != null && (equipment._EquipedParts != Constants.EquipmentParts.Unequip && equipment._EquipedParts != Constants.EquipmentParts.VillageStorage))
                    {
                        if (!equips.ContainsKey(equipment._ItemCode))
                        {
                            equips.Add(equipment._ItemCode, equipment._EnchantLevel);
                        }
                    }
                }
            }
        }

        int rank = 0;
        int score = 0;
        var heroRankValue = GetHeroPvpRewardInfo();
        if (heroRankValue == null)
        {
            return;
        }
        else
        {
            rank = heroRankValue._Rank;
            score = heroRankValue._Score;
        }

        // Copies the level values into a plain array. SetInfo reads index 0 as the main level and
        // index 1 as the second level once the limit is reached.
        int[] charLevels = new int[CharacterManager.Instance._Hero._Info._Levels.Length];
        for (int ii = 0; ii < charLevels.Length; ++ii)
        {
            charLevels[ii] = CharacterManager.Instance._Hero._Info._Levels[ii]._Value;
        }

        this.SetInfo(0,
                     CharacterManager.Instance._HeroSeq,
                     CharacterManager.Instance._Hero._Info._CharacterClassCode,
                     VipBenefitInfo.Instance._VipLevel,
                     CharacterManager.Instance._Hero._Info._Gs._Value,
                     charLevels,
                     CharacterManager.Instance._Hero._Info._Name,
                     rank,
                     score,
                     equips
        );

        //UI카메라
        this._uiCamera.orthographicSize = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;
        // With orthographicSize set just above to half the screen height, one world unit on this
        // camera matches one screen pixel.
        this._uiCamera.farClipPlane = 11000;

        // The opponent panel stays hidden until SetRemote accepts matching remote data.
        this._playerInfo[1]._info.gameObject.SetActive(false);

        // For any other play type _findingString stays null, so the finding text shows only dots.
        if(playType == PVPNetManager.PlayType.Random)
        {
            this._findingString = LocalizationUtil.GetMent(920236104);
            this._txtInfo.Text = LocalizationUtil.GetMent(920236105);
        }
        else if(playType == PVPNetManager.PlayType.Target)
        {
            this._findingString = LocalizationUtil.GetMent(920236107);
            this._txtInfo.Text = LocalizationUtil.GetMent(920236108);
        }
        // Tweens _dotCount toward 3 over one second and restarts forever, calling FindingUpdate on
        // each step. The tweener is kept in _hotweenList, and SetRemote stops it with
        // HOTween.Kill(this).
        var tweener = HOTween.To(this, 1f, new TweenParms().
            Prop("_dotCount", 3).Loops(-1, LoopType.Restart).OnUpdate(this.FindingUpdate));
        this._hotweenList.Add(tweener);

        // CallSetOther looks this room up by its default name and connects only when the address
        // is non-empty and the port is not 0.
        CallSetOther(PVPSystem.Server._ip, PVPSystem.Server._port);
        this.Open();
    }

    /// <summary>
    /// Closes under a loading indicator and then flags PVPNetManager to destroy itself if it still
    /// exists. afterAction runs last, after this room is gone.
    /// </summary>
    public void Quit(Action afterAction)
    {
        UILoadingIndicator.Show(0f);
        Close();
        UILoadingIndicator.Hide();

        if (SingletonGameObjectBase<PVPNetManager>.IsRelease() == false)
        {
            PVPNetManager.Instance._reserveSelfDestroy = true;
        }

        if (afterAction != null)
        {
            afterAction();
        }
    }
    #endregion

    /// <summary>
    /// Rebuilds the text on each tween step: the finding string followed by _dotCount dots, so a
    /// count of 2 adds "..".
    /// </summary>
    public void FindingUpdate()
    {
        StringBuilder temp = new StringBuilder();
        temp.Append(this._findingString);
        for (int ii = 0; ii < this._dotCount; ++ii)
        {
            temp.Append(".");
        }
        this._txtFinding.Text = temp.ToString();
        temp.Length = 0;
    }

    private void Update()
    {
        // The countdown advances only while no popup is flagged and PVPNetManager has all info
        // ready. It then resumes from where it stopped.
        if (this._isPopup == false && PVPNetManager.Instance.AllInfoReady())
        {
            // _delay gathers the per-frame delta, so it passes 0.1 about ten times a second, and
            // each pass adds a 0.1 step to _curTime, which so counts seconds.
            this._delay += Time.deltaTime;
            if (this._delay > 0.1f)
            {
                this._curTime += 0.1f;
                this._delay = 0.0f;

                // Fires once the stepped total passes 10, roughly ten seconds of ready time after
                // the last reset of _curTime in SetOtherRankScore.
                if (this._curTime > WaitTime && _isRequestStart == false)
                {
                    // _isStart is set before any Close, so CloseProccess does not send a leave or
                    // cancel for a match that is starting.
                    this._isStart = true;
                    _isRequestStart = true;

                    if (this._playType == PVPNetManager.PlayType.Random)
                    {
                        // In Random mode the server must confirm the match for the remote
                        // character sequence. On success the room closes and the match starts. On
                        // failure a network error popup appears, and confirming it destroys any
                        // UICtnLoadingScene3 and forces the Intro scene.
                        ProtocolManager.Instance.modeProtocol.RequestPVPMatched(PVPNetManager.Instance.RemotePvpUserInfo._userInfo._CharInfo._Sequence, delegate(bool isSuccess)
                        {
                            if(isSuccess)
                            {
                                this.Close();
                                this.StartPvp();
                            }
                            else
                            {
                                UISystemPopUp.Show(
                                            new SystemPopupInfo(
                                                StringConst.NetworkError,
                                                StringConst.NetworkError,
                                                () =>
                                                {
                                                    UICtnLoadingScene3 uiLoading = FindObjectOfType<UICtnLoadingScene3>();
                                                    if (uiLoading != null)
                                                    {
                                                        ResourceManager.Instance.DestroyObject(uiLoading.gameObject);
                                                    }
                                                    SceneManager.Instance.AbsoluteChangeState(SceneType.Intro);
                                                }
                                            )
                                );
                            }
                        });
                    }
                    else
                    {
                        // In Target mode the match starts without a server confirmation.
                        this.Close();
                        this.StartPvp();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the scene directly, without closing this room or setting _isStart.
    /// </summary>
    public void ForceStartPVP()
    {
        this.StartPvp();
    }

    /// <summary>
    /// When already in the PvP field scene, the current state is re-entered instead of changing
    /// scene.
    /// </summary>
    protected void StartPvp()
    {
        if (SceneManager.Instance._CurrentSceneType == SceneType.PvpField)
        {
            SceneManager.Instance.CurrentStateToCurrentState();

        }
        else
        {
            SceneManager.Instance.ChangeState(SceneType.PvpField);
        }
    }

    /// <summary>
    /// Quits this room. Only in Random mode does it then open a fresh room; in Target mode it just
    /// leaves.
    /// </summary>
    public void RetryMatch()
    {
        this.Quit(() =>
                {
                    if(this._playType == PVPNetManager.PlayType.Random)
                        UIModePvpWaitRoom.Create();
                }
        );
    }

    /// <summary>
    /// Hides the title's back button and sets _isMatch, so neither the button nor the back key can
    /// quit once an opponent has joined.
    /// </summary>
    public void OnOtherJoin()
    {
        this._uiTitle._btnPre.gameObject.SetActive(false);
        this._isMatch = true;
        StartCoroutine(WaitForInfo());
    }

    IEnumerator WaitForInfo()
    {
        yield return new WaitForSeconds(WaitTime);
    }

    /// <summary>
    /// Fills panel index (0 hero, 1 opponent) with GS, the name line, score, rank icon, thumbnail
    /// and 3D preview. lv must hold two entries whenever lv[0] reaches the level limit.
    /// </summary>
    public void SetInfo(int index, int seq, int heroCode, int vip, int gs, int[] lv, string name, int rank, int score, Dictionary<int, int> forgeLevelList = null)
    {       
        this._playerInfo[index]._Gs = gs;
        this._playerInfo[index]._Score = score;

        // "00" pads to at least two digits, so 7 shows as "07". Text longer than 8 characters,
        // such as 123456789, drops to size 20.
        this._playerInfo[index]._txtGs.Text = gs.ToString("00");

        if (this._playerInfo[index]._txtGs.Text.Length > 8)
        {
            this._playerInfo[index]._txtGs.SetCharacterSize(20);
        }
        else
        {
            this._playerInfo[index]._txtGs.SetCharacterSize(24);
        }

        StringBuilder temp = new StringBuilder();
        // The name line is colored markup: the level label and main level, then, at or above the
        // table limit, the second level in another color in parentheses, and then the name.
        temp.Append("[#FFD146]");
        temp.Append(LocalizationUtil.GetMent(920250011));
        temp.Append(lv[0].ToString("N0"));
        int limitLevel = Convert.ToInt32(LocalizationUtil.GetValue(800204011));
        if (lv[0] >= limitLevel)
        {
            temp.Append("[#DE62F4](");
            temp.Append(lv[1].ToString("N0"));
            temp.Append(") [#FFD146]");
        }

        temp.Append("  ");
        temp.Append(name);
        this._playerInfo[index]._txtName.Text = temp.ToString();
        temp.Length = 0;

        temp.Append(score);
        temp.Append(LocalizationUtil.GetMent(920236103));
        this._playerInfo[index]._txtScore.Text = temp.ToString();
        temp.Length = 0;

        // The point icon plays the animation named by the score's ELO index.
        this._playerInfo[index]._imgPoint.PlayAnim(GameUtil.ELOIndex(score).ToString());

        // Only in Random mode, and only for index 0: if the hero is on a winning streak, a badge
        // is placed at the next free slot. With no reward info the method returns here, so no
        // thumbnail or preview model is made.
        if (this._playType == PVPNetManager.PlayType.Random)
        {
            switch (index)
            {
                case 0:
                    {
                        var heroRankValue = GetHeroPvpRewardInfo();
                        if (heroRankValue == null)
                        {
                            return;
                        }

                        if (heroRankValue._Winning > 0)
                        {
                            temp.Append(heroRankValue._Winning);
                            temp.Append(" ");
                            temp.Append(LocalizationUtil.GetMent(920236109));
                            UIBtnModePvpWaitRoom.Create(_playerInfo[0]._info, new Vector3(_stateStartPosX, _stateStartPoxY - _playerStateCount * 60, -10), temp.ToString(), true);
                            temp.Length = 0;
                            _playerStateCount++;
                        }
                    }
                    break;
            }
        }

        // The thumbnail key comes from the data table row of the hero code and is drawn at 88 by
        // 88.
        ChangeSimpleSprite(_playerInfo[index]._imgThumbnail, (int)DataTable.Instance.GetData(heroCode, "thumbnail_key"), 88, 88);

        CreatePreviewModel(index, seq, heroCode, vip, forgeLevelList);
    }

    public void SetWaitTarget(string targetName)
    {
        this._waitTargetName = targetName;
    }

    /// <summary>
    /// Lazily creates one shared container and one preview camera, then a model per index only
    /// once. Later calls for an index that already has a model change nothing, including its
    /// equipment.
    /// </summary>
    public void CreatePreviewModel(int index, int heroSequence, int heroCode, int heroVip, Dictionary<int, int> forgeLevelList)
    {
        StringBuilder temp = new StringBuilder();

        if (this._previewContainer == null)
        {
            this._previewContainer = new GameObject("HeroActorPreviewModel");
        }

        if (this._previewCamera == null)
        {
            //카메라는 하나로.
            GameObject heroCamera = new GameObject("heroCamera");
            heroCamera.transform.parent = this._previewContainer.transform;
            heroCamera.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            heroCamera.transform.localPosition = Vector3.zero;
            this._previewCamera = heroCamera.AddComponent<Camera>();
            // Clearing only depth draws the models over the UI already rendered, and the culling
            // mask limits this camera to the UI3D layer used by Spawn below.
            this._previewCamera.clearFlags = CameraClearFlags.Depth;
            this._previewCamera.cullingMask = 1 << LayerMask.NameToLayer("UI3D");
            this._previewCamera.depth = 2;
            this._previewCamera.fieldOfView = WaitTime;
            this._previewCamera.nearClipPlane = 0.01f;
            // The near and far planes bracket the 0.45 depth at which the models are placed, so
            // each model must fit inside this thin slice.
            this._previewCamera.farClipPlane = 0.5f;
        }

        if (this._playerInfo[index]._hero == null)
        {
            //hero
            temp.Append("heroObject");
            temp.Append(index);
            GameObject heroObject = new GameObject(temp.ToString());
            temp.Length = 0;
            heroObject.transform.parent = this._previewContainer.transform;
            // Scaling by the camera aspect makes the model's size follow the screen shape.
            heroObject.transform.localScale = Vector3.one * this._previewCamera.aspect;
            this._playerInfo[index]._hero = heroObject.AddComponent<HeroActorPreviewModel>();
            this._playerInfo[index]._hero.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            this._playerInfo[index]._hero.Init(heroSequence, heroCode, heroVip, false);

            Transform ruler = null;
            // Each index has its own "_characterSlot" anchor. For an index other than 0 or 1,
            // ruler stays null and the model sits at the container origin.
            switch (index)
            {
                case 0:
                    {
                        ruler = _imgPlayerBg.transform.FindChild("_characterSlot");
                    }
                    break;
                case 1:
                    {
                        ruler = this._imgOtherBg.transform.FindChild("_characterSlot");
                    }
                    break;
            }
            Vector3 tempScreenPos = Vector3.zero;
            Vector3 attachPos = Vector3.zero;
            if (ruler != null)
            {
                // Projects the 2D slot to screen space through the UI manager's camera, then back
                // into the preview camera's world at depth 0.45, so the 3D model lines up over its
                // slot.
                tempScreenPos = SingletonGameObjectBase<UIControlManager>.Instance._uiCamera.WorldToScreenPoint(ruler.position);
                tempScreenPos.z = 0.45f;
                attachPos = this._previewCamera.ScreenToWorldPoint(tempScreenPos);
            }
            heroObject.transform.localPosition = attachPos;

            // The equipment list is set before Spawn, which puts the model on the UI3D layer that
            // the preview camera renders.
            this._playerInfo[index]._hero.SetEquipItemList(forgeLevelList);
            this._playerInfo[index]._hero.Spawn("UI3D");
        }
    }

    #region Set other
    public static void CallSetOther(string ip, ushort port)
    {
        if (UIControlManager.Instance.IsExistUIContainer(GetDefaultName()))
        {
            var tempUI = UIControlManager.Instance.GetUIContainerBase(GetDefaultName()) as UIModePvpWaitRoom;
            if (tempUI != null)
            {
                tempUI.SetOther(ip, port);
            }
        }
    }

    /// <summary>
    /// Ignores an empty address or port 0. The play type is copied to PVPNetManager before Connect.
    /// </summary>
    public void SetOther(string ip, ushort port)
    {
        if (string.IsNullOrEmpty(ip) || port == 0)
        {
            return;
        }

        PVPNetManager.Instance.playType = this._playType;

        PVPNetManager.Instance.Connect(ip, port);
    }
    #endregion

    #region Set Remote
    /// <summary>
    /// Returns true only when an open room took the sequence, and false when no room of this type
    /// exists.
    /// </summary>
    public static bool CallSetRemoteSeq(int remoteCharSeq)
    {
        if (UIControlManager.Instance.IsExistUIContainer(GetDefaultName()))
        {
            var tempUI = UIControlManager.Instance.GetUIContainerBase(GetDefaultName()) as UIModePvpWaitRoom;
            if (tempUI != null)
            {
                tempUI.SetRemoteSeq(remoteCharSeq);
                return true;
            }
        }
        return false;
    }

    public static void CallSetRemote(PVPNetManager.PVPUserInfo remoteInfo)
    {
        if (UIControlManager.Instance.IsExistUIContainer(GetDefaultName()))
        {
            var tempUI = UIControlManager.Instance.GetUIContainerBase(GetDefaultName()) as UIModePvpWaitRoom;
            if (tempUI != null)
            {
                tempUI.SetRemote(remoteInfo);
            }
        }
    }

    public void SetRemoteSeq(int remoteCharSeq)
    {
        this._remoteCharSeq = remoteCharSeq;
    }

    /// <summary>
    /// Accepts only the character whose sequence matches _remoteCharSeq. If ItemManager has no
    /// display equipment for it, the method returns before the panel is shown.
    /// </summary>
    public void SetRemote(PVPNetManager.PVPUserInfo remoteInfo)
    {
        if (remoteInfo == null)
        {
            Debug.LogError("remoteInfo is null");
            return;
        }

        var target = remoteInfo._userInfo._CharInfo;
        if (target._Sequence != _remoteCharSeq)
        {
            return;
        }

        Dictionary<int, int> equips = new Dictionary<int, int>();
        Dictionary<Constants.EquipmentParts, EquipmentItem> tempEquipItemList = ItemManager.Instance.GetCharacterDisplayEquips(target._Sequence);
        if (tempEquipItemList == null)
        {
            return;
        }

        using (var em = tempEquipItemList.GetEnumerator())
        {
            while (em.MoveNext())
            {
                var equipment = em.Current.Value;
                if (equipment != null && (equipment._EquipedParts != Constants.EquipmentParts.Unequip && equipment._EquipedParts != Constants.EquipmentParts.VillageStorage))
                {
                    if (!equips.ContainsKey(equipment._ItemCode))
                    {
                        equips.Add(equipment._ItemCode, equipment._EnchantLevel);
                    }
                }
            }
        }

        // Stopping the tweens ends FindingUpdate calls before the finding text is hidden.
        HOTween.Kill(this);

        this._txtFinding.gameObject.SetActive(false);
        this._imgOther.gameObject.SetActive(false);

        this._playerInfo[1]._info.gameObject.SetActive(true);

        this._txtInfo.Text = LocalizationUtil.GetMent(920236106);
        this._txtInfo.SetColor(new Color(0, 1, 0));

        // Rank and score start at 0 because SetOtherRankScore fills in the score later. Index 1
        // never gets the winning-streak badge in SetInfo.
        SetInfo(1, target._Sequence, target._CharacterClassCode, remoteInfo._userInfo._VipLevel, target._Gs._Value, target.GetLevels(), target._Name, 0, 0, equips);
    }
    #endregion

    #region Rank Score
    /// <summary>
    /// Needs remote info and a matching sequence. It shows the score, adds comparison markers and
    /// then resets _curTime, so the countdown restarts from zero after the opponent's score
    /// appears.
    /// </summary>
    public void SetOtherRankScore(int charSeq, int score)
    {
        var remoteInfo = GetRemoteInfo();
        if (remoteInfo == null)
        {
            return;
        }

        if (charSeq != _remoteCharSeq)
        {
            return;
        }

        this._playerInfo[1]._Score = score;

        StringBuilder temp = new StringBuilder();
        temp.Append(score);
        temp.Append(LocalizationUtil.GetMent(920236103));
        this._playerInfo[1]._txtScore.Text = temp.ToString();
        temp.Length = 0;

        SetRemoteState();
        _SetOther = true;
        this._curTime = 0.0f;
    }

    /// <summary>
    /// Needs both users' info and reward info and logs an error otherwise. Opponent badges stack
    /// from slot 0 with a local counter, while the hero badge uses _playerStateCount without
    /// raising it.
    /// </summary>
    public void SetRemoteState()
    {
        StringBuilder temp = new StringBuilder();

        int remoteCount = 0;
        var heroRankValue = GetHeroPvpRewardInfo();
        var remoteRankValue = GetRemotePvpRewardInfo();
        if (GetHeroInfo() == null || heroRankValue == null)
        {
            Debug.LogError("heroInfo is null");
            return;
        }
        if (GetRemoteInfo() == null || remoteRankValue == null)
        {
            Debug.LogError("remoteInfo is null");
            return;
        }

        if (remoteRankValue._Winning > 0)
        {
            temp.Append(remoteRankValue._Winning);
            temp.Append(" ");
            temp.Append(LocalizationUtil.GetMent(920236109));
            UIBtnModePvpWaitRoom.Create(this._playerInfo[1]._info, new Vector3(-_stateStartPosX, _stateStartPoxY - remoteCount * 60, -10), temp.ToString(), false);
            temp.Length = 0;
            remoteCount++;
        }

        int remoteElo = GameUtil.ELOIndex(remoteRankValue._Score);
        // An extra warning badge is shown when the ELO index of ELOValue for this pairing is
        // higher than the side's current ELO index. The same test is then run for the hero.
        int remoteEloValue = GameUtil.ELOValue(remoteRankValue, heroRankValue);
        int remoteLess = GameUtil.ELOIndex(remoteEloValue);
        if (remoteLess > remoteElo)
        {
            temp.Append(LocalizationUtil.GetMent(920236110));
            UIBtnModePvpWaitRoom.Create(this._playerInfo[1]._info, new Vector3(-_stateStartPosX, _stateStartPoxY - remoteCount * 60, -10), temp.ToString(), false);
            temp.Length = 0;
        }

        int heroElo = GameUtil.ELOIndex(heroRankValue._Score);
        int heroEloValue = GameUtil.ELOValue(heroRankValue, remoteRankValue);
        int heroLess = GameUtil.ELOIndex(heroEloValue);
        if (heroLess > heroElo)
        {
            temp.Append(LocalizationUtil.GetMent(920236110));
            UIBtnModePvpWaitRoom.Create(this._playerInfo[0]._info, new Vector3(_stateStartPosX, _stateStartPoxY - _playerStateCount * 60, -10), temp.ToString(), true);
            temp.Length = 0;
        }


        if (this._playerInfo[0]._Score == this._playerInfo[1]._Score)
        {
            this._imgScoreState.gameObject.SetActive(false);
        }
        else
        {
            // The score arrow is placed 10 units right of the opponent's score text. "down" means
            // the hero's value is higher; for example, hero 1200 against opponent 1100 plays
            // "down".
            this._imgScoreState.transform.localPosition = new Vector3(this._playerInfo[1]._txtScore.TotalWidth + 10.0f, 0f, -10f);
            this._imgScoreState.gameObject.SetActive(true);
            if (this._playerInfo[0]._Score > this._playerInfo[1]._Score)
            {
                this._imgScoreState.PlayAnim("down");
            }
            else
            {
                this._imgScoreState.PlayAnim("up");
            }
        }

        if (this._playerInfo[0]._Gs == this._playerInfo[1]._Gs)
        {
            this._imgGsState.gameObject.SetActive(false);
        }
        else
        {
            this._imgGsState.gameObject.SetActive(true);
            if (this._playerInfo[0]._Gs > this._playerInfo[1]._Gs)
            {
                this._imgGsState.PlayAnim("down");
            }
            else
            {
                this._imgGsState.PlayAnim("up");
            }
        }

        // The opponent's point icon is taken from the ELO index of its reward info score.
        this._playerInfo[1]._imgPoint.PlayAnim(remoteElo.ToString());
    }
    #endregion

    #region get info
    private PVPNetManager.PVPUserInfo GetRemoteInfo()
    {
        return PVPNetManager.Instance.RemotePvpUserInfo;
    }

    /// <summary>
    /// Logs and returns null when PVPNetManager has no hero user info.
    /// </summary>
    private PVPNetManager.PVPUserInfo GetHeroInfo()
    {
        var heroInfo = PVPNetManager.Instance.HeroPvpUserInfo;
        if (heroInfo == null)
        {
            Debug.LogError("heroInfo is null");
            return null;
        }
        else
        {
            return heroInfo;
        }
    }

    private PvpRewardInfo GetHeroPvpRewardInfo()
    {
        return PVPNetManager.Instance._HeroPvpRewardInfo;
    }

    private PvpRewardInfo GetRemotePvpRewardInfo()
    {
        return PVPNetManager.Instance._RemotePvpRewardInfo;
    }
    #endregion
}
