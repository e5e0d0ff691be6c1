/*
 * Fills one row of a mode ranking list from an inserted ranking record, using a slot prefab
 * borrowed from PrefabPoolManager. Each InsertItem or InsertPVPRankerItem call stores a record,
 * the mode and sometimes a rank state, sets _isInit and calls EnableChildObject. The overrides
 * then take part: GetChildResource hands out the pooled prefab, SetChildObject caches its
 * components and hides the optional markers, and Initialize routes to SetGuildRankUI or SetRankUI.
 * DetachChildObject returns the prefab to the pool. OnClickInfo reads the same stored record, mode
 * and rank state to choose which other-player request to send.
 */
using System.Text;
using OBTARIX;
using Holoville.HOTween.Core;
using UnityEngine;

public class UICommonModeSlotBase : UILItemChildContainerBase
{
    /// <summary>
    /// Guild rows use a smaller name font and a larger score font than the normal 30/30 sizes.
    /// SetRankUI and SetGuildRankUI each set both sizes, because a pooled prefab may have shown the
    /// other kind of row before.
    /// </summary>
    private const float GuildNameTextSize = 27f;
    private const float GuildScoreTextSize = 34f;
    private const float NormalNameTextSize = 30f;
    private const float NormalScoreTextSize = 30f;
    protected PackedSprite _imgCandidate;
    protected PackedSprite _imgLeague;
    protected PackedSprite _imgPoint;
    protected PackedSprite _imgRank;
    protected PackedSprite _imgSpecialRank;
    protected PackedSprite _imgThumbnailBg;
    protected PackedSprite _imgVip;
    protected SimpleSprite _imgThumbnail;
    /// <summary>
    /// Only InsertPVPRankerItem sets this field. In the Special rank state, SetRankUI reads it as a
    /// SpecialRanker.
    /// </summary>
    protected PVPSystem.Info.Ranker _pvpRankerInfo;
    protected SpriteText _txtCandidate;
    protected SpriteText _txtInfo;
    protected SpriteText _txtLeague;
    protected SpriteText _txtName;
    protected SpriteText _txtRank;
    protected SpriteText _txtScore;
    protected SpriteText _txtSpecialRank;
    protected SpriteText _txtVip;
    protected UICommonMode _uiParent;
    protected UICommonModeSlot _uiRoot;
    protected UIButton _btnInfo;
    protected UIButton _btnSlotBg;
    /// <summary>
    /// Read by the Infinity and BossRelay layouts and by the default branch of OnClickInfo.
    /// </summary>
    public ModeRankInfo _curRankInfo;
    /// <summary>
    /// When this is non-null, SetBtnState and OnClickInfo treat the row as a guild row whatever
    /// _modeType says.
    /// </summary>
    public ModeGuildRankInfo _curGuildRankInfo;
    /// <summary>
    /// OnClickInfo uses only the last decimal digit of this code, as the special-ranker type. For
    /// example, 1234 gives type 4.
    /// </summary>
    public int _rewardCode;
    public ModeInfoManager.ModeType _modeType;
    public UICommonMode.RankState _curRankState;

    public UICommonModeSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position) { }

    /// <summary>
    /// If SetChildObject never cached the slot component, it is looked up here. The prefab is then
    /// pooled under its type name, the same key GetChildResource reads, and asked to unload its
    /// path key.
    /// </summary>
    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UICommonModeSlot>();
        }

        if (_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof (UICommonModeSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UICommonModeSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Returns null when the pooled resource is missing or is not a UICommonModeSlot.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        var uiRoot =
            SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof (UICommonModeSlot).ToString()) as
            UICommonModeSlot;

        if (uiRoot == null)
        {
            return null;
        }

        return uiRoot.gameObject;
    }

    /// <summary>
    /// The component lookups are nested. _imgThumbnail, _txtVip, _txtInfo, _txtSpecialRank,
    /// _txtLeague and _txtCandidate are searched under their parent sprite or button, not under
    /// _btnSlotBg, so renaming or moving a parent in the prefab breaks every lookup below it.
    /// </summary>
    protected override void SetChildObject()
    {
        if (_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UICommonModeSlot>();

        _btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
        _imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgRank");
        _imgThumbnailBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgThumbnailBg");
        _imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgThumbnailBg.transform, "_imgThumbnail");
        _imgVip = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgVip");
        _txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");
        _txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtRank");
        _btnInfo = UIContainerRoot.FindChildComponent<UIButton>(_btnSlotBg.transform, "_btnInfo");
        // The tap handler is bound each time a child object is attached.
        _btnInfo.SetInputDelegate(OnClickInfo);
        _txtInfo = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfo.transform, "_txtInfo");
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtName");
        _txtScore = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtScore");
        _imgPoint = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgPoint");
        _imgCandidate = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgCandidate");
        _imgSpecialRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgSpecialRank");
        _txtSpecialRank = UIContainerRoot.FindChildComponent<SpriteText>(_imgSpecialRank.transform, "_txtSpecialRank");
        _imgLeague = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgLeague");
        _txtLeague = UIContainerRoot.FindChildComponent<SpriteText>(_imgLeague.transform, "_txtLeague");
        _txtCandidate = UIContainerRoot.FindChildComponent<SpriteText>(_imgCandidate.transform, "_txtCandidate");
        // The candidate label does not depend on the record, so it is set once per attach.
        _txtCandidate.Text = LocalizationUtil.GetMent(920239213);
        // A reused prefab may still show the markers of its previous row, so they are hidden
        // before any record is applied.
        ResetBtnState();
    }

    /// <summary>
    /// The row is filled only if at least one record was inserted. The overload that takes only a
    /// parent and a reward code sets no record itself.
    /// </summary>
    protected override void Initialize()
    {
        if (_curRankInfo != null || _curGuildRankInfo != null || _pvpRankerInfo != null)
        {
            SetBtnState();
        }
    }

    /// <summary>
    /// Each insert overload stores its data, marks the slot initialized, enables the child object
    /// and then refreshes the owning root's clip rect.
    /// </summary>
    public void InsertItem(ModeRankInfo rankInfo, ModeInfoManager.ModeType modeType)
    {
        _curRankInfo = rankInfo;
        _modeType = modeType;
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// This overload forces Pvp mode and stores the parent screen, rank state and reward code but
    /// no ranker record. A click on such a row is resolved through the parent's special-ranker
    /// table.
    /// </summary>
    public void InsertItem(UICommonMode uiParent, UICommonMode.RankState rankState, int rewardCode)
    {
        _uiParent = uiParent;
        _modeType = ModeInfoManager.ModeType.Pvp;
        _curRankState = rankState;
        _rewardCode = rewardCode;

        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    public void InsertItem(ModeGuildRankInfo guildRankInfo, ModeInfoManager.ModeType modeType)
    {
        _curGuildRankInfo = guildRankInfo;
        _modeType = modeType;
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// This overload forces Pvp mode whatever mode the list is showing.
    /// </summary>
    public void InsertPVPRankerItem(PVPSystem.Info.Ranker pvpRankerInfo, UICommonMode.RankState rankState)
    {
        _pvpRankerInfo = pvpRankerInfo;
        _curRankState = rankState;
        _modeType = ModeInfoManager.ModeType.Pvp;
        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    /// <summary>
    /// A guild record wins over any ranker record, so a slot holding both gets the guild layout.
    /// </summary>
    private void SetBtnState()
    {
        if (_child == null)
        {
            return;
        }

        if (_curGuildRankInfo != null)
        {
            SetGuildRankUI();
        }
        else
        {
            SetRankUI();
        }

        _uiLitemRoot.RefreshClipedRect();
    }


    /// <summary>
    /// Each mode branch sets the thumbnail, name, info button text, score text and position, VIP
    /// level and rank marker. The shared builder is reset after each use, and SetRank resets it
    /// again before building the rank text.
    /// </summary>
    private void SetRankUI()
    {
        _imgVip.gameObject.SetActive(true);
        _txtScore.gameObject.SetActive(true);
        var sb = new StringBuilder();
        _txtName.SetCharacterSize(NormalNameTextSize);
        _txtScore.SetCharacterSize(NormalScoreTextSize);

        switch (_modeType)
        {
            case ModeInfoManager.ModeType.Infinity:
                if (_curRankInfo != null && _curRankInfo._charCode > 0)
                {
                    ChangeThumbnail(
                        (int) SingletonGameObjectBase<DataTable>.Instance.GetData(_curRankInfo._charCode, "thumbnail_key"));
                }

                _txtName.Text = _curRankInfo._name;
                _txtInfo.Text = LocalizationUtil.GetMent(920234005);
                _imgPoint.gameObject.SetActive(false);
                _txtScore.transform.localPosition = new Vector3(-200f, -20f, -10f);
                sb.Append(_curRankInfo._score);
                sb.Append(LocalizationUtil.GetMent(920234007));
                _txtScore.Text = sb.ToString();
                sb.Length = 0;
                // The info button is disabled on the local user's own row, matched by user
                // sequence.
                _btnInfo.controlIsEnabled = !(SingletonBase<GameInfo>.Instance._userInfo._Sequence == _curRankInfo._userSeq);
                _txtVip.Text = _curRankInfo._vip.ToString();

                // In the Special state SetRank is skipped, so neither the rank image nor the rank
                // text is updated here.
                if (_curRankState != UICommonMode.RankState.Special)
                {
                    SetRank(sb, _curRankInfo._rank);
                }
                break;
            case ModeInfoManager.ModeType.BossRelay:
                if (_curRankInfo != null && _curRankInfo._charCode > 0)
                {
                    ChangeThumbnail(
                        (int) SingletonGameObjectBase<DataTable>.Instance.GetData(_curRankInfo._charCode, "thumbnail_key"));
                }

                _txtName.Text = _curRankInfo._name;
                _txtInfo.Text = LocalizationUtil.GetMent(920235005);
                _imgPoint.gameObject.SetActive(false);
                _btnInfo.controlIsEnabled = !(SingletonBase<GameInfo>.Instance._userInfo._Sequence == _curRankInfo._userSeq);
                _txtVip.Text = _curRankInfo._vip.ToString();
                int leagueType = _curRankInfo._leagueType;
                // The league label code is a base plus the league type. For example, league 3
                // gives 920233703.
                int leagueCode = 920233700 + leagueType;

                // Leagues 1 to 5 show the league badge, whose animation is named by the number,
                // move the score right to x -80 and shrink it to size 28. Any other league value
                // hides the badge and keeps the score at x -200.
                switch (leagueType)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        _imgLeague.gameObject.SetActive(true);
                        _imgLeague.PlayAnim(leagueType.ToString());
                        _txtLeague.Text = LocalizationUtil.GetMent(leagueCode);
                        _txtLeague.transform.localPosition = new Vector3(105f, 1f, -10f);
                        _txtScore.SetCharacterSize(28f);
                        _txtScore.transform.localPosition = new Vector3(-80f, -20f, -10f);
                        // N0 formats with group separators and no decimals, for example 12345
                        // becomes 12,345 under an en-US culture.
                        sb.Append(_curRankInfo._score.ToString("N0"));
                        sb.Append(LocalizationUtil.GetMent(920235007));
                        _txtScore.Text = sb.ToString();
                        sb.Length = 0;
                        break;
                    default:
                        _imgLeague.gameObject.SetActive(false);
                        _txtScore.transform.localPosition = new Vector3(-200f, -20f, -10f);
                        sb.Append(_curRankInfo._score.ToString("N0"));
                        sb.Append(LocalizationUtil.GetMent(920235007));
                        _txtScore.Text = sb.ToString();
                        sb.Length = 0;
                        break;
                }

                if (_curRankState != UICommonMode.RankState.Special)
                {
                    SetRank(sb, _curRankInfo._rank);
                }
                break;
            case ModeInfoManager.ModeType.Pvp:
                // The info button text is the same for special and normal Pvp rows.
                _txtInfo.Text = LocalizationUtil.GetMent(920236005);

                if (_curRankState != UICommonMode.RankState.Special)
                {
                    if (_pvpRankerInfo != null && _pvpRankerInfo._charCode > 0)
                    {
                        ChangeThumbnail(
                            (int) SingletonGameObjectBase<DataTable>.Instance.GetData(_pvpRankerInfo._charCode, "thumbnail_key"));
                    }

                    _txtName.Text = _pvpRankerInfo._name;
                    _imgPoint.gameObject.SetActive(true);
                    // The point image plays the animation named by GameUtil.ELOIndex of the score.
                    _imgPoint.PlayAnim(GameUtil.ELOIndex(_pvpRankerInfo._score).ToString());
                    _txtScore.transform.localPosition = new Vector3(-160f, -16f, -10f);
                    // The builder is not reset after this score text. SetRank clears it before
                    // building the rank text.
                    sb.Append(_pvpRankerInfo._score);
                    sb.Append(LocalizationUtil.GetMent(920236007));
                    _txtScore.Text = sb.ToString();
                    _txtVip.Text = GameUtil.VipCode2Level(_pvpRankerInfo._vipCode).ToString();
                    SetRank(sb, _pvpRankerInfo._rank);
                }
                else
                {
                    // A special row whose _charSeq is 0 takes the else branch. That branch fills
                    // the row from the local hero, the local VIP benefit level and a score of 0.
                    var specialRankInfo = _pvpRankerInfo as PVPSystem.Info.SpecialRanker;

                    if (specialRankInfo._charSeq != 0)
                    {
                        if (specialRankInfo._charCode > 0)
                        {
                            ChangeThumbnail(
                                (int) SingletonGameObjectBase<DataTable>.Instance.GetData(specialRankInfo._charCode, "thumbnail_key"));
                        }

                        _imgSpecialRank.gameObject.SetActive(true);
                        // The label is the name of the ranking reward code, and the score suffix
                        // is the text of that reward's description2_code.
                        _txtSpecialRank.Text = LocalizationUtil.FindName(specialRankInfo._rankingRewardCode);
                        _txtName.Text = specialRankInfo._name;
                        _txtScore.transform.localPosition = new Vector3(-200f, -20f, -10f);
                        sb.Append(specialRankInfo._score);
                        int infoCode =
                            (int)
                            SingletonGameObjectBase<DataTable>.Instance.GetData(specialRankInfo._rankingRewardCode, "description2_code");
                        sb.Append(LocalizationUtil.GetMent(infoCode));
                        _txtScore.Text = sb.ToString();
                        sb.Length = 0;
                        _imgCandidate.gameObject.SetActive(true);
                        _txtVip.Text = GameUtil.VipCode2Level(specialRankInfo._vipCode).ToString();
                    }
                    else
                    {
                        // The hero's thumbnail is set only when a hero exists and has a positive
                        // class code.
                        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
                        {
                            if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode > 0)
                            {
                                ChangeThumbnail(
                                    (int) SingletonGameObjectBase<DataTable>.Instance.GetData(
                                        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.
                                            _CharacterClassCode, "thumbnail_key"));
                            }
                        }

                        _imgSpecialRank.gameObject.SetActive(true);
                        _txtSpecialRank.Text = LocalizationUtil.FindName(specialRankInfo._rankingRewardCode);
                        _txtName.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name;
                        _txtScore.transform.localPosition = new Vector3(-200f, -20f, -10f);
                        sb.Append(0);
                        int infoCode =
                            (int)
                            SingletonGameObjectBase<DataTable>.Instance.GetData(specialRankInfo._rankingRewardCode, "description2_code");
                        sb.Append(LocalizationUtil.GetMent(infoCode));
                        _txtScore.Text = sb.ToString();
                        sb.Length = 0;
                        _imgCandidate.gameObject.SetActive(true);
                        _txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Hides the point and VIP images and aligns the score with the name. It then picks a score
    /// suffix code and an info text code for the mode. If the mode is unknown or either code is
    /// missing from the DataTable, it logs an error and returns before setting the name, score or
    /// info text.
    /// </summary>
    private void SetGuildRankUI()
    {
        if (_curGuildRankInfo == null)
        {
            Debug.LogError("_curGuildRankInfo is null");
            return;
        }

        _imgPoint.gameObject.SetActive(false);
        _imgVip.gameObject.SetActive(false);
        _txtName.gameObject.SetActive(true);
        _txtScore.gameObject.SetActive(true);

        var sb = new StringBuilder();

        // Only x is copied, so the score keeps its own y and z. For example, a name at x -200 and
        // a score at (-80,-20,-10) give a score at (-200,-20,-10).
        Vector3 scorePos = _txtScore.transform.localPosition;
        scorePos.x = _txtName.transform.localPosition.x;
        _txtScore.transform.localPosition = scorePos;

        int scoreCode = 0;
        int scoreInfoCode = 0;

        switch (_modeType)
        {
            case ModeInfoManager.ModeType.Infinity:
                scoreCode = 920234021;
                scoreInfoCode = 920234022;
                break;
            case ModeInfoManager.ModeType.BossRelay:
                scoreCode = 920235017;
                scoreInfoCode = 920235018;
                break;
            case ModeInfoManager.ModeType.Pvp:
                scoreCode = 920236028;
                scoreInfoCode = 920236029;
                break;
            default:
                Debug.LogError("unknown case! modeType is " + _modeType);
                return;
        }

        string score = string.Empty;
        if (SingletonGameObjectBase<DataTable>.Instance.HasCode(scoreCode) == true)
        {
            score = LocalizationUtil.GetMent(scoreCode);
        }
        else
        {
            Debug.LogError("not has code or not has data. scoreCode : " + scoreCode);
            return;
        }
        string scoreInfo = string.Empty;

        if (SingletonGameObjectBase<DataTable>.Instance.HasCode(scoreInfoCode) == true)
        {
            scoreInfo = LocalizationUtil.GetMent(scoreInfoCode);
        }
        else
        {
            Debug.LogError("not has code or not has data. infoCode : " + scoreInfoCode);
            return;
        }

        _txtName.SetCharacterSize(GuildNameTextSize);
        _txtScore.SetCharacterSize(GuildScoreTextSize);
        _txtName.Text = _curGuildRankInfo._Name;
        _txtScore.Text = _curGuildRankInfo._Score.ToString("N0") + score;
        _txtInfo.Text = scoreInfo;

        SetRank(sb, _curGuildRankInfo._Rank);

        // When the emblem code is not in the table, the thumbnail keeps whatever it last showed.
        if (SingletonGameObjectBase<DataTable>.Instance.HasCode(_curGuildRankInfo._EmblemCode) == true)
        {
            int pathKey =
                (int) SingletonGameObjectBase<DataTable>.Instance.GetData(_curGuildRankInfo._EmblemCode, "icon_img_key");
            ChangeThumbnail(pathKey);
        }
    }

    /// <summary>
    /// Ranks 1 to 5 show the rank image, with the animation named by the rank, and hide the rank
    /// text. Any other rank, including 0 or a negative value, shows the number followed by a
    /// localized suffix. For example, 12 becomes "12" plus the text of 920235006.
    /// </summary>
    private void SetRank(StringBuilder sb, int rank)
    {
        sb.Length = 0;

        switch (rank)
        {
            case 1:
            case 2:
            case 3:
            case 4:
            case 5:
                _imgRank.gameObject.SetActive(true);
                _imgRank.PlayAnim(rank.ToString());
                _txtRank.gameObject.SetActive(false);
                break;
            default:
                _imgRank.gameObject.SetActive(false);
                _txtRank.gameObject.SetActive(true);
                sb.Append(rank);
                sb.Append(LocalizationUtil.GetMent(920235006));
                _txtRank.Text = sb.ToString();
                sb.Length = 0;
                break;
        }
    }

    /// <summary>
    /// A key of 0 or less is ignored and the previous sprite stays. The sprite is loaded at 70 by
    /// 70, and the callback refreshes the clip rect only when it reports the sprite active.
    /// </summary>
    public void ChangeThumbnail(int pathKey)
    {
        if (pathKey > 0)
        {
            _uiRoot.ChangeSimpleSprite(_imgThumbnail, pathKey, 70, 70, false, isActive =>
            {
                if (isActive)
                {
                    _uiLitemRoot.RefreshClipedRect();
                }
            });
        }
    }

    /// <summary>
    /// Hides the optional markers and clears the thumbnail. The rank text, the VIP image and the
    /// league text are not touched here, so each layout must set them itself.
    /// </summary>
    public void ResetBtnState()
    {
        if (_child == null)
        {
            return;
        }

        _imgCandidate.gameObject.SetActive(false);
        _imgPoint.gameObject.SetActive(false);
        _imgRank.gameObject.SetActive(false);
        _imgSpecialRank.gameObject.SetActive(false);
        _imgLeague.gameObject.SetActive(false);
        _uiRoot.ClearSimpleSprite(_imgThumbnail);
    }

    /// <summary>
    /// Only taps act; every other pointer event is ignored.
    /// </summary>
    protected void OnClickInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIContainerRoot.PlayClickAction(ptr.targetObj.transform, (TweenDelegate.TweenCallback) null);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);

            switch (_modeType)
            {
                case ModeInfoManager.ModeType.Pvp:
                    // A Pvp row that has a guild record, or has no ranker record, falls through to
                    // the default branch by goto.
                    if (_curGuildRankInfo != null || _pvpRankerInfo == null)
                    {
                        goto default;
                    }
                    // Searches for the ranker by nickname. On success it registers that player's
                    // puppet if the channel has one, then requests the character list for the
                    // _charSeq held in OtherPlayerManager's search info.
                    ProtocolManager.Instance.characterProtocol.RequestSearchNick(_pvpRankerInfo._name, isResult =>
                    {
                        if (isResult)
                        {
                            Puppet puppet =
                                SingletonGameObjectBase<ChannelActManager>.Instance.GetPuppet(_pvpRankerInfo._name);
                            if (puppet != null)
                            {                                
                                SingletonBase<OtherPlayerManager>.Instance.SetOtherPlayer(puppet._ActorRoot);
                            }

                            ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(
                                SingletonBase<OtherPlayerManager>.Instance._SearchNickInfo._charSeq,
                                null);
                        }
                    });
                    break;
                default:
                    // Clicks on guild rows do nothing. Special Pvp rows open the character info
                    // for the parent's special ranker. Other rows store the ranker as search info
                    // and then request that ranker's character list.
                    if (_curGuildRankInfo == null)
                    {
                        // The Pvp part of this check matters only when execution arrives here
                        // through the goto above.
                        if (_curRankState == UICommonMode.RankState.Special && _modeType == ModeInfoManager.ModeType.Pvp)
                        {
                            // For example, a reward code of 1233 selects special rank type 3 in
                            // the parent's _specailRanker table.
                            var type = (SpecialRankType) (_rewardCode % 10);

                            UIOtherPlayerCharactersInfo.Create(_uiParent._specailRanker[type]._UserSeq, _uiParent._specailRanker[type]._CharSeq);
                        }
                        else
                        {
                            SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(
                                new OtherPlayerManager.SearchNickInfo(_curRankInfo._userSeq, _curRankInfo._charSeq,
                                    _curRankInfo._charCode, _curRankInfo._name));

                            ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(_curRankInfo._charSeq, null);
                        }
                    }
                    break;
            }
        }
    }
}
