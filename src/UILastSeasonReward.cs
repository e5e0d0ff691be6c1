/*
 * Shows a popup summarising the player's result and rewards for a finished season or week: a
 * title, rank and score texts, the player's profile, up to two reward slots and up to five ranker
 * rows. A factory (Create or AsyncPvpCreate) builds the container, and SetChild resolves every
 * child widget by name. The caller then fills it in a fixed order: SetAttend if needed, SetMyInfo
 * or SetRaidMyInfo, then SetReward or SetRaidReward, then a ranker setter, which opens the panel
 * and passes false to the owning manager's last-season setter. The shared state _curRewardType,
 * _curModeType, _curReward and _isAttend carries choices between these calls, so each value must
 * be set before the step that reads it. On close the container is destroyed, and for some modes
 * control goes back to that mode's reward handling.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using OBTARIX;

/// <summary>
/// Overrides the base container hooks SetChild, OpenProccess, CloseProccess and
/// SetActivatedInputBack to wire the children, hold the panel hidden during a tutorial, and route
/// post-close reward handling by mode.
/// </summary>
public class UILastSeasonReward : UIContainerBase
{
    /// <summary>
    /// Normal shows the local hero's profile and personal rank label. Guild swaps the rank label
    /// and hides the VIP and HS badges. Setup stores it in _curRewardType, and SetMyInfo reads it.
    /// </summary>
    public enum RewardType
    {
        Normal,
        Guild
    }

    /// <summary>
    /// Selects which AsyncPvpManager period record AsyncPvpSetup reads: Season uses _SeasonReward
    /// and Week uses _WeekReward.
    /// </summary>
    public enum AsyncPvpRewardType
    {
        Season,
        Week
    }

    /// <summary>
    /// Plain data holder that the caller fills and passes to SetReward or SetRaidReward. The
    /// currency amounts feed SetMoneySlot, and the item list feeds SetItemSlot.
    /// </summary>
    public class SeasonReward
    {
        public int _Gem;
        public int _Gold;
        public int _HeroCoin;
        public int _Powder;

        /// <summary>
        /// Created with the object, so a new instance starts empty rather than null. At most the
        /// first two entries are ever displayed by the reward setters.
        /// </summary>
        public List<SeasonRewardItem> _RewardItemList = new List<SeasonRewardItem>();

        public class SeasonRewardItem
        {
            public int _ItemCode;
            public int _Amount;
        }

        /// <summary>
        /// Overwrites all four amounts at once. SetMoneySlot shows only the first positive one,
        /// checked in the order gem, gold, hero coin, powder.
        /// </summary>
        public void SetMoney(int gem, int gold, int heroCoin, int powder)
        {
            _Gem = gem;
            _Gold = gold;
            _HeroCoin = heroCoin;
            _Powder = powder;
        }

        /// <summary>
        /// Appends without merging, so the same item code added twice gives two entries. SetReward
        /// reads only index 0, and SetRaidReward reads only indexes 0 and 1.
        /// </summary>
        public void AddItem(int itemCode, int amount)
        {
            SeasonRewardItem rewardItem = new SeasonRewardItem();

            rewardItem._ItemCode = itemCode;
            rewardItem._Amount = amount;

            _RewardItemList.Add(rewardItem);
        }
    }   

    /// <summary>
    /// Pairs a runtime-created item icon with its caption text. SetChild builds both instances held
    /// in _rewardSlots.
    /// </summary>
    public class UIRewardSlot
    {
        public UIItem _uiItem;
        public SpriteText _txtRewardValue;
    }

    protected UIButton _btnOutRange;
    protected BTButton _btnOutBg;
    protected BTButton _btnInBg;
    protected BTButton _btnInfoBg;
    
    protected PackedSprite _imgThumbnailBg;
    protected SimpleSprite _imgThumbnail;
    protected PackedSprite _imgVip;
    protected SpriteText _txtVip;

    protected PackedSprite _imgHs;
    protected SpriteText _txtHs;
    
    protected BTButton _btnRewardBg;
    protected SpriteText _txtReward;
    protected SpriteText _txtRewardNotice;
    /// <summary>
    /// Fixed at two slots, so every index passed to SetItemSlot and SetMoneySlot must be 0 or 1.
    /// </summary>
    protected UIRewardSlot[] _rewardSlots = new UIRewardSlot[2];

    protected BTButton _btnRankBg;
    protected SpriteText _txtMyRank;
    protected SimpleSprite _imgGrade;
    protected SpriteText _txtGradeName;
    protected SpriteText _txtMyRankPercent;
    protected SpriteText _txtMyRankValue;
    protected SpriteText _txtScore;
    protected SpriteText _txtScoreValue;
    protected PackedSprite _imgBattleGrade;

    protected SpriteText _txtTip;
    protected SpriteText _txtName;
    protected SpriteText _txtTitle;

    /// <summary>
    /// Ranker rows placed under _btnInBg. Each ranker setter empties the list before adding at most
    /// five new rows.
    /// </summary>
    protected List<UIBtnLastSeasonReward> _btnList = new List<UIBtnLastSeasonReward>();

    protected UIButton _btnClose;

    /// <summary>
    /// Must be set through Setup before SetMyInfo runs, because both switch blocks in SetMyInfo
    /// branch on it.
    /// </summary>
    protected RewardType _curRewardType;
    protected SeasonReward _curReward;

    /// <summary>
    /// Set by SetMyInfo, SetRaidMyInfo or AsyncPvpSetup. SetRanker and SetGuildRanker pass it to
    /// each row, and CloseProccess chooses its follow-up call from it.
    /// </summary>
    protected ModeInfoManager.ModeType _curModeType;

    /// <summary>
    /// Starts true, so the guild "not eligible" notice is written only if SetAttend(false) is
    /// called before SetMyInfo.
    /// </summary>
    private bool _isAttend = true;

    /// <summary>
    /// The container name that both factory methods pass to UIContainerBase.Create.
    /// </summary>
    public static string GetDefaultName()
    {
        return "UILastSeasonReward";
    }

    /// <summary>
    /// Hides the base Create with new and applies the reward type right away. The panel is not
    /// opened here; Open is reached only through SetRanker, SetRaidRanker or SetGuildRanker.
    /// </summary>
    public static new UILastSeasonReward Create(RewardType rewardType)
    {
        UILastSeasonReward ui = UIContainerBase.Create<UILastSeasonReward>(GetDefaultName());
        ui.Setup(rewardType);

        return ui;
    }

    /// <summary>
    /// Turns on the base back-input flag. OnInputBack then closes the panel the same way the close
    /// button does.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }
    
    public override void OnInputBack()
    {
        OnClickClose();
    }

    /// <summary>
    /// Each lookup after the first few searches under a transform found earlier, so the order of
    /// these calls follows the child hierarchy, and a widget cannot be looked up before its parent.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        // One builder is reused to form the numbered caption names, and Length = 0 empties it
        // after each pass.
        StringBuilder log = new StringBuilder();

        _btnOutRange = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnOutRange");
        _btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnOutBg");

        _btnInBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInBg");
        _btnInfoBg = UIContainerRoot.FindChildComponent<BTButton>(_btnOutBg.transform, "_btnInfoBg");
        
        _imgThumbnailBg = UIContainerRoot.FindChildComponent<PackedSprite>(_btnInfoBg.transform, "_imgThumbnailBg");
        _imgThumbnail = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgThumbnailBg.transform, "_imgThumbnail");
        _imgVip = UIContainerRoot.FindChildComponent<PackedSprite>(_btnInfoBg.transform, "_imgVip");
        _txtVip = UIContainerRoot.FindChildComponent<SpriteText>(_imgVip.transform, "_txtVip");

        _imgHs = UIContainerRoot.FindChildComponent<PackedSprite>(_btnInfoBg.transform, "_imgHs");
        _txtHs = UIContainerRoot.FindChildComponent<SpriteText>(_imgHs.transform, "_txtHs");

        _btnRewardBg = UIContainerRoot.FindChildComponent<BTButton>(_btnInfoBg.transform, "_btnRewardBg");
        _txtReward = UIContainerRoot.FindChildComponent<SpriteText>(_btnRewardBg.transform, "_txtReward");
        _txtRewardNotice = UIContainerRoot.FindChildComponent<SpriteText>(_btnRewardBg.transform, "_txtRewardNotice");

        for (int i = 0; i < _rewardSlots.Length; i++)
        {
            _rewardSlots[i] = new UIRewardSlot();
            // The icons are created here rather than found: both at x -110, slot 0 at y 26 and
            // slot 1 at y 26 - 81 = -55, with 0.8 passed as the last argument.
            _rewardSlots[i]._uiItem = UIItem.Create(_btnRewardBg.transform, new Vector2(-110.0f, 26.0f - (81.0f * i)), 0.8f);

            // Caption names are 1-based, so index 0 finds "_txtRewardValue1" and index 1 finds
            // "_txtRewardValue2".
            log.Append("_txtRewardValue");
            log.Append(i + 1);
            _rewardSlots[i]._txtRewardValue = UIContainerRoot.FindChildComponent<SpriteText>(_btnRewardBg.transform, log.ToString());

            log.Length = 0;
        }

        _btnRankBg = UIContainerRoot.FindChildComponent<BTButton>(_btnInfoBg.transform, "_btnRankBg");
        _txtMyRank = UIContainerRoot.FindChildComponent<SpriteText>(_btnRankBg.transform, "_txtMyRank");
        _imgGrade = UIContainerRoot.FindChildComponent<SimpleSprite>(_txtMyRank.transform, "_imgGrade");
        _txtGradeName = UIContainerRoot.FindChildComponent<SpriteText>(_imgGrade.transform, "_txtGradeName");
        _txtMyRankPercent = UIContainerRoot.FindChildComponent<SpriteText>(_btnRankBg.transform, "_txtMyRankPercent");
        _txtMyRankValue = UIContainerRoot.FindChildComponent<SpriteText>(_txtMyRankPercent.transform, "_txtMyRankValue");
        _txtScore = UIContainerRoot.FindChildComponent<SpriteText>(_btnRankBg.transform, "_txtScore");
        _txtScoreValue = UIContainerRoot.FindChildComponent<SpriteText>(_btnRankBg.transform, "_txtScoreValue");
        _imgBattleGrade = UIContainerRoot.FindChildComponent<PackedSprite>(_txtScoreValue.transform, "_imgBattleGrade");

        _txtTip = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfoBg.transform, "_txtTip");
        _txtName = UIContainerRoot.FindChildComponent<SpriteText>(_btnInfoBg.transform, "_txtName");

        _txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(_btnOutBg.transform, "_txtTitle");
        // Registers the tap handler on the close button as well as finding it. The ref
        // POINTER_INFO overload filters the events before closing.
        _btnClose = UIContainerRoot.AddInputDelegate<UIButton>(_btnOutBg.transform, "_btnClose", OnClickClose);
    }

    /// <summary>
    /// Stores the type before any SetMyInfo call reads it, then runs the container transform effect
    /// on the root with no callback.
    /// </summary>
    public void Setup(RewardType rewardType)
    {
        _curRewardType = rewardType;

        UIContainerRoot.TransformEffect(transform, null);
    }

    /// <summary>
    /// Must be called before SetMyInfo, the only place that reads this flag.
    /// </summary>
    public void SetAttend(bool isAttend)
    {
        _isAttend = isAttend;
    }

    /// <summary>
    /// First switches on the mode to set the title and the rank and score texts, then switches on
    /// the reward type to fill or hide the profile area. Modes outside Infinity, Pvp, BossRelay and
    /// Raid skip the first block entirely, and Raid writes texts only for RewardType.Normal.
    /// </summary>
    public void SetMyInfo(ModeInfoManager.ModeType modeType, int rank, int score)
    {
        _curModeType = modeType;

        StringBuilder log = new StringBuilder();        

        switch (_curModeType)
        {
            case ModeInfoManager.ModeType.Infinity:
                switch (_curRewardType)
                {
                    case RewardType.Normal:
                        _txtTitle.Text = LocalizationUtil.GetMent(920233307); // 지난 시즌 개인 보상
                        break;
                    case RewardType.Guild:
                        _txtTitle.Text = LocalizationUtil.GetMent(920233315); // 지난 시즌 길드 보상
                        break;
                }

                // The rank text is the number followed by a localized suffix, for example rank 12
                // becomes "12" plus that suffix. The score texts below are built the same way.
                log.Append(rank);
                log.Append(LocalizationUtil.GetMent(920233303));
                _txtMyRankValue.Text = log.ToString();
                log.Length = 0;

                _txtScore.Text = LocalizationUtil.GetMent(920233308); // 최고 단계
                log.Append(score);
                log.Append(LocalizationUtil.GetMent(920233304));
                _txtScoreValue.Text = log.ToString();
                log.Length = 0;

                _imgBattleGrade.gameObject.SetActive(false);
                break;
            case ModeInfoManager.ModeType.Pvp:
                // Pvp empties the percent label. That label is the parent of _txtMyRankValue,
                // which is filled right after.
                _txtMyRankPercent.Text = string.Empty;

                log.Append(rank);
                log.Append(LocalizationUtil.GetMent(920233303));
                _txtMyRankValue.Text = log.ToString();
                log.Length = 0;

                log.Append(score);
                log.Append(LocalizationUtil.GetMent(920233304));
                _txtScoreValue.Text = log.ToString();
                log.Length = 0;

                switch (_curRewardType)
                {
                    case RewardType.Normal:                        
                        _txtScore.Text = string.Empty;
                        _txtTitle.Text = LocalizationUtil.GetMent(920233301); //지난 시즌 결투 의뢰 보상
                        _imgBattleGrade.gameObject.SetActive(true);
                        // Moves the badge left by the full width of the score text, so a score
                        // text 60 units wide puts the badge at x -60, with z -10.
                        _imgBattleGrade.transform.localPosition = new Vector3(-_txtScoreValue.TotalWidth, 0.0f, -10.0f);
                        // The badge animation is chosen by name: the ELOIndex result for the
                        // score, with 1 as the second argument, converted to a string.
                        _imgBattleGrade.PlayAnim(GameUtil.ELOIndex(score, 1).ToString()); // pvp elo Mass
                        break;
                    case RewardType.Guild:
                        _txtScore.Text = LocalizationUtil.GetMent(920233308); // 최고 단계
                        _txtTitle.Text = LocalizationUtil.GetMent(920233316); // 지난 시즌 결투 길드 보상
                        _imgBattleGrade.gameObject.SetActive(false);
                        break;
                }                
                break;
            case ModeInfoManager.ModeType.BossRelay:
                switch (_curRewardType)
                {
                    case RewardType.Normal:
                        // The title comes from the hero's current league, read from
                        // CharacterManager when this runs, not from the parameters. League values
                        // outside the five listed give an empty title.
                        LeagueType leagueType = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLeagueType();
                        switch (leagueType)
                        {
                            case LeagueType.Junior:
                                _txtTitle.Text = LocalizationUtil.GetMent(920233309); // 지난 시즌 보상(결투장 초보)
                                break;
                            case LeagueType.Veteran:
                                _txtTitle.Text = LocalizationUtil.GetMent(920233310); // 지난 시즌 보상(결투장 숙련)
                                break;
                            case LeagueType.Hero:
                                _txtTitle.Text = LocalizationUtil.GetMent(920233311); // 지난 시즌 보상(결투장 영웅)
                                break;
                            case LeagueType.Grand:
                                _txtTitle.Text = LocalizationUtil.GetMent(920233313); // 지난 시즌 보상(결투장 그랜드)
                                break;
                            case LeagueType.Master:
                                _txtTitle.Text = LocalizationUtil.GetMent(920233314); // 지난 시즌 보상(결투장 레전더리)
                                break;
                            default:
                                _txtTitle.Text = string.Empty;
                                break;
                        }
                        break;
                    case RewardType.Guild:
                        _txtTitle.Text = LocalizationUtil.GetMent(920233317); // 지난 시즌 길드 보상
                        break;
                }

                log.Append(rank);
                log.Append(LocalizationUtil.GetMent(920233303));
                _txtMyRankValue.Text = log.ToString();
                log.Length = 0;

                _txtScore.Text = LocalizationUtil.GetMent(920233308); // 최고 단계
                log.Append(score);
                log.Append(LocalizationUtil.GetMent(920233304));
                _txtScoreValue.Text = log.ToString();
                log.Length = 0;

                _imgBattleGrade.gameObject.SetActive(false);
                break;

            case ModeInfoManager.ModeType.Raid :
                switch (_curRewardType)
                {
                    case RewardType.Normal:
                        _txtTitle.Text = LocalizationUtil.GetMent(920278501); // 지난 시즌 보스 보상

                        log.Append(rank);
                        log.Append(LocalizationUtil.GetMent(920278503));
                        _txtMyRankValue.Text = log.ToString();
                        log.Length = 0;

                        _txtScore.Text = string.Empty;
                        log.Append(LocalizationUtil.GetMent(920278504)); // 입힌 데미지
                        log.Append(" ");

                        // SplitScore turns the score's decimal string into an int and a string.
                        // The int is printed with N0 grouping (12345 becomes "12,345" in a
                        // comma-grouping culture) and the string is appended directly after it.
                        int scoreFirst = 0;
                        string scoreSecond = string.Empty;
                        GameUtil.SplitScore(score.ToString(), out scoreFirst, out scoreSecond);

                        log.Append(scoreFirst.ToString("N0"));
                        log.Append(scoreSecond);

                        _txtScoreValue.Text = log.ToString();
                        log.Length = 0;

                        _imgBattleGrade.gameObject.SetActive(false);
                        break;
                }
                break;
        }

        // Normal fills the hero's VIP level, HS value, name and class thumbnail. Guild hides the
        // VIP and HS badges and leaves the name and thumbnail unchanged.
        switch (_curRewardType)
        {
            case RewardType.Normal:
                _txtMyRank.Text =  LocalizationUtil.GetMent(920233302); // 나의 순위
                _txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
                _txtHs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
                // The length test counts the grouping separators too. "1,234,567" has 9 characters
                // and gets size 20, while "123,456" has 7 and gets size 24.
                if (_txtHs.Text.Length > 8)
                {
                    _txtHs.SetCharacterSize(20.0f);
                }
                else
                {
                    _txtHs.SetCharacterSize(24.0f);
                }
                _txtName.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name; // 닉네임
                
                // Looks up the hero's class code in the "thumbnail_key" column, casts the result
                // to int, and draws it at 88 by 88.
                int thumbnailKey = (int)(SingletonGameObjectBase<DataTable>.Instance.GetData(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, "thumbnail_key"));
                ChangeSimpleSprite(_imgThumbnail, thumbnailKey, 88, 88);
                break;
            case RewardType.Guild:
                _txtMyRank.Text =  LocalizationUtil.GetMent(920233318); // 이전 길드 순위
                _imgVip.gameObject.SetActive(false);
                _imgHs.gameObject.SetActive(false);
                break;
        }

        _txtReward.Text = LocalizationUtil.GetMent(920233305); // 획득한 보상
        _txtTip.Text = LocalizationUtil.GetMent(920233306);

        //길드 보상
        if (_curRewardType == RewardType.Guild && _isAttend == false)
        {
            // Written only for the Guild type with _isAttend false. In every other case this label
            // keeps whatever text it already had.
            _txtRewardNotice.Text = LocalizationUtil.GetMent(920233401); // 보상 지급 기준 미달
        }

        // The grade icon is hidden here because only AsyncPvpSetup fills and positions it.
        _imgGrade.gameObject.SetActive(false);
    }

    /// <summary>
    /// Raid variant that ignores _curRewardType and always shows the hero's profile. The caller
    /// supplies the score unit instead of it being split out, so score 5000 becomes the localized
    /// label, a space, "5,000" and then scoreUnit.
    /// </summary>
    public void SetRaidMyInfo(int rank, int score, string scoreUnit)
    {
        _curModeType = ModeInfoManager.ModeType.Raid;

        StringBuilder log = new StringBuilder();

        _txtTitle.Text = LocalizationUtil.GetMent(920278501); // 지난 시즌 보상

        log.Append(rank);
        log.Append(LocalizationUtil.GetMent(920278503));
        _txtMyRankValue.Text = log.ToString();
        log.Length = 0;

        _txtScore.Text = string.Empty;
        log.Append(LocalizationUtil.GetMent(920278504));
        log.Append(" ");
        log.Append(score.ToString("N0"));
        log.Append(scoreUnit);
        _txtScoreValue.Text = log.ToString();
        log.Length = 0;

        _imgBattleGrade.gameObject.SetActive(false);
        _txtMyRank.Text = LocalizationUtil.GetMent(920233302); // 나의 순위
        _txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
        _txtHs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
        if (_txtHs.Text.Length > 8)
        {
            _txtHs.SetCharacterSize(20.0f);
        }
        else
        {
            _txtHs.SetCharacterSize(24.0f);
        }
        _txtName.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name; // 닉네임

        int thumbnailKey = (int)(SingletonGameObjectBase<DataTable>.Instance.GetData(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, "thumbnail_key"));
        ChangeSimpleSprite(_imgThumbnail, thumbnailKey, 88, 88);

        _txtReward.Text = LocalizationUtil.GetMent(920233305); // 획득한 보상
        _txtTip.Text = LocalizationUtil.GetMent(920233306);

        _imgGrade.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opening only starts the coroutine, so the panel's visible parts stay hidden until it
    /// finishes.
    /// </summary>
    protected override void OpenProccess()
    {
        StartCoroutine(WaitForCompulsionTutorial());
    }

    /// <summary>
    /// Hides the background and the outside-range button, then waits one frame at a time while
    /// QuestManager still returns a tutorial for this ID. If that tutorial never ends, the panel
    /// stays hidden.
    /// </summary>
    IEnumerator WaitForCompulsionTutorial()
    {
        _btnOutBg.gameObject.SetActive(false);
        _btnOutRange.gameObject.SetActive(false);
        while (null != SingletonGameObjectBase<QuestManager>.Instance.FindTutorial(500116001))
        {
            yield return 0;
        }

        _btnOutBg.gameObject.SetActive(true);
        _btnOutRange.gameObject.SetActive(true);
    }

    /// <summary>
    /// A non-empty list whose first entry has a positive code and amount puts that item in slot 0
    /// and one currency in slot 1. A null or empty list puts the currency in slot 0 and hides slot
    /// 1. A non-empty list whose first entry fails the check leaves both slots as they were.
    /// </summary>
    public void SetReward(SeasonReward seasonReward)
    {
        _curReward = seasonReward;

        if (null != _curReward._RewardItemList &&
            _curReward._RewardItemList.Count > 0)
        {
            if (_curReward._RewardItemList[0]._ItemCode > 0 && _curReward._RewardItemList[0]._Amount > 0)
            {
                SetItemSlot(0, _curReward._RewardItemList[0]._ItemCode, _curReward._RewardItemList[0]._Amount); //아이템                
                SetMoneySlot(1); //재화
            }               
        }
        else
        {
            SetMoneySlot(0); //재화
            _rewardSlots[1]._uiItem.gameObject.SetActive(false);
        }
    }

    
    /// <summary>
    /// Shows only items and never reads the currency fields. One entry fills slot 0 and hides slot
    /// 1, two entries fill both slots, and three or more hide both. A null or empty list leaves
    /// both slots unchanged.
    /// </summary>
    public void SetRaidReward(SeasonReward raidReward)
    {
        _curReward = raidReward;

        if (null != _curReward._RewardItemList &&
            _curReward._RewardItemList.Count > 0)
        {
            int rewardCount = _curReward._RewardItemList.Count;
            
            switch (rewardCount)
            {
                case 1:
                    SetItemSlot(0, _curReward._RewardItemList[0]._ItemCode, _curReward._RewardItemList[0]._Amount); //아이템
                    _rewardSlots[1]._uiItem.gameObject.SetActive(false);
                    break;
                case 2:
                    SetItemSlot(0, _curReward._RewardItemList[0]._ItemCode, _curReward._RewardItemList[0]._Amount); //아이템
                    SetItemSlot(1, _curReward._RewardItemList[1]._ItemCode, _curReward._RewardItemList[1]._Amount); //아이템
                    break;
                default :
                    _rewardSlots[0]._uiItem.gameObject.SetActive(false);
                    _rewardSlots[1]._uiItem.gameObject.SetActive(false);
                    break;

            }  
        }      
    }

    /// <summary>
    /// Builds up to five rows from the top of the list and then opens the panel, even when the list
    /// is null or empty. _curModeType must already be set by SetMyInfo, because it is passed to
    /// each row and to the manager call.
    /// </summary>
    public void SetRanker(List<ModeRankInfo> rankingList)
    {
        if (null != rankingList &&
            rankingList.Count > 0)
        {
            if (_btnList.Count > 0)
            {
                _btnList.Clear();
            }

            // Caps the row count at five, so 8 entries give 5 rows and 3 entries give 3.
            int count = rankingList.Count > 5 ? 5 : rankingList.Count;

            for (int i = 0; i < count; i++)
            {
                // Rows step down 95 units from y 190, so rows 0 to 4 sit at 190, 95, 0, -95 and
                // -190, each at z -10.
                _btnList.Add(UIBtnLastSeasonReward.Create(_btnInBg.transform, new Vector3(0.0f, 190.0f - (95.0f * i), -10.0f), rankingList[i], _curModeType));
            }
        }

        Open();

        SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonReward(_curModeType, false);
    }

    /// <summary>
    /// Same layout as SetRanker but uses the Raid row factory, plays the VIP sound after opening,
    /// and passes false to BossRaidManager instead of ModeInfoManager.
    /// </summary>
    public void SetRaidRanker(List<RaidRankerInfo> rankingList)
    {
        if (null != rankingList &&
            rankingList.Count > 0)
        {
            if (_btnList.Count > 0)
            {
                _btnList.Clear();
            }

            int count = rankingList.Count > 5 ? 5 : rankingList.Count;

            for (int i = 0; i < count; i++)
            {
                _btnList.Add(UIBtnLastSeasonReward.Raid(_btnInBg.transform, new Vector3(0.0f, 190.0f - (95.0f * i), -10.0f), rankingList[i]));
            }
        }

        Open();

        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_vip);
        SingletonGameObjectBase<BossRaidManager>.Instance.SetLastSeasonReward(false);
    }

    /// <summary>
    /// Same flow as SetRanker with guild rank entries, ending in the guild variant of the manager's
    /// last-season setter.
    /// </summary>
    public void SetGuildRanker(List<ModeGuildRankInfo> rankingList)
    {
        if (null != rankingList &&
            rankingList.Count > 0)
        {
            if (_btnList.Count > 0)
            {
                _btnList.Clear();
            }

            int count = rankingList.Count > 5 ? 5 : rankingList.Count;

            for (int i = 0; i < count; i++)
            {
                _btnList.Add(UIBtnLastSeasonReward.Create(_btnInBg.transform, new Vector3(0.0f, 190.0f - (95.0f * i), -10.0f), rankingList[i], _curModeType));
            }
        }

        Open();

        SingletonGameObjectBase<ModeInfoManager>.Instance.SetLastSeasonGuildReward(_curModeType, false);
    }

    /// <summary>
    /// Builds the rows only and neither opens the panel nor touches a manager flag. AsyncPvpSetup
    /// calls Open after it.
    /// </summary>
    public void SetAsyncPvpRanker(List<AsyncPvpInfo> rankerList)
    {
        if (null != rankerList && 0 < rankerList.Count)
        {
            if (_btnList.Count > 0)
            {
                _btnList.Clear();
            }

            int count = rankerList.Count > 5 ? 5 : rankerList.Count;

            for (int i = 0; i < count; i++)
            {
                _btnList.Add(UIBtnLastSeasonReward.AsyncRanker(_btnInBg.transform, new Vector3(0.0f, 190.0f - (95.0f * i), -10.0f), rankerList[i]));
            }
        }
    }

    /// <summary>
    /// Activates the icon first and fills it only if the _curReward entry at the same index has a
    /// positive code and amount. _curReward must therefore be set and hold at least index + 1
    /// entries. The caption is the item name, a space, the N0 amount (1500 becomes "1,500") and a
    /// localized suffix.
    /// </summary>
    private void SetItemSlot(int index, int itemCode, int amount)
    {
        _rewardSlots[index]._uiItem.gameObject.SetActive(true);

        if (0 < _curReward._RewardItemList[index]._ItemCode && 0 < _curReward._RewardItemList[index]._Amount)
        {            
            ItemTableInfo itemTableInfo = new ItemTableInfo(itemCode);

            _rewardSlots[index]._uiItem.SetData(itemTableInfo.IconPathKey, amount, itemTableInfo.GradeInt, null);

            StringBuilder log = new StringBuilder();

            log.Append(itemTableInfo.ItemName);
            log.Append(" ");
            log.Append(_curReward._RewardItemList[index]._Amount.ToString("N0"));
            log.Append(LocalizationUtil.GetMent(920233312));

            _rewardSlots[index]._txtRewardValue.Text = log.ToString();
            log.Length = 0;
        }
    }

    /// <summary>
    /// Shows only one currency, checked in the order gem, gold, hero coin, powder. For example, gem
    /// 0 and gold 3000 gives the gold icon and the caption "&lt;gold item name&gt;
    /// 3,000&lt;suffix&gt;". If all four are zero or less, the slot is hidden.
    /// </summary>
    private void SetMoneySlot(int index)
    {
        _rewardSlots[index]._uiItem.gameObject.SetActive(true);

        StringBuilder log = new StringBuilder();

        if (0 < _curReward._Gem)
        {
            // The fixed first argument selects the icon. Amount 0 and grade 1 are passed with it.
            _rewardSlots[index]._uiItem.SetData(150022, 0, 1, null); //보석
            log.Append(LocalizationUtil.GetMent(920239203)); // 보석 
            log.Append(" ");
            log.Append(_curReward._Gem.ToString("N0"));
            log.Append(LocalizationUtil.GetMent(920233312));
            _rewardSlots[index]._txtRewardValue.Text = log.ToString();
            log.Length = 0;
        }
        else if (0 < _curReward._Gold)
        {
            _rewardSlots[index]._uiItem.SetData(150021, 0, 1, null); //소지금
            _rewardSlots[index]._txtRewardValue.Text = ItemTableInfo.GetItemInfo(100210001).ItemName + " " + _curReward._Gold.ToString("N0") + LocalizationUtil.GetMent(920233312);
        }
        else if (0 < _curReward._HeroCoin)
        {
            _rewardSlots[index]._uiItem.SetData(150026, 0, 1, null); //영웅주화
            _rewardSlots[index]._txtRewardValue.Text = ItemTableInfo.GetItemInfo(100210003).ItemName + " " + _curReward._HeroCoin.ToString("N0") + LocalizationUtil.GetMent(920233312);
        }
        else if (0 < _curReward._Powder)
        {
            _rewardSlots[index]._uiItem.SetData(160004, 0, 1, null); //가루
            _rewardSlots[index]._txtRewardValue.Text = ItemTableInfo.GetItemInfo(100210020).ItemName + " " + _curReward._Powder.ToString("N0") + LocalizationUtil.GetMent(920233312);
        }
        else
        {            
            _rewardSlots[index]._uiItem.gameObject.SetActive(false);
        }        
    }

    /// <summary>
    /// Only TAP events close the panel. Other pointer events on the button are ignored.
    /// </summary>
    protected void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            OnClickClose();
        }
    }

    /// <summary>
    /// Plays the click animation on the close button and the return sound before Close. The
    /// back-key path uses this same method.
    /// </summary>
    private void OnClickClose()
    {
        UIContainerRoot.PlayClickAction(_btnClose.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);
        Close();
    }
    
    /// <summary>
    /// Destroys the container by _name first, then continues the owning mode's flow. Infinity and
    /// BossRelay call their controller's RewardProcess, AsyncPvp calls CheckReward, and every other
    /// mode does nothing.
    /// </summary>
    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

        switch (_curModeType)
        {
            case ModeInfoManager.ModeType.Infinity :
                {
                    SingletonGameObjectBase<ModeInfinityManager>.Instance._UIInfinityController.RewardProcess();
                }
                break;
            case ModeInfoManager.ModeType.AsyncPvp :
                {
                    SingletonGameObjectBase<AsyncPvpManager>.Instance.CheckReward();
                }
                break;
            case ModeInfoManager.ModeType.BossRelay :
                {                    
                    SingletonGameObjectBase<ModeBossRelayManager>.Instance._UIBossRelayController.RewardProcess();
                }
                break;
            default :
                break;
        }
    }

    /// <summary>
    /// Alternative factory that skips Setup, so _curRewardType keeps its default value, Normal.
    /// AsyncPvpSetup never reads that field.
    /// </summary>
    public static UILastSeasonReward AsyncPvpCreate(AsyncPvpRewardType asyncPvpReward)
    {
        UILastSeasonReward ui = UIContainerBase.Create<UILastSeasonReward>(GetDefaultName());
        ui.AsyncPvpSetup(asyncPvpReward);

        return ui;
    }

    /// <summary>
    /// Fills and opens the whole panel by itself: labels, grade, rank, points, profile, reward
    /// slots and ranker rows, with Open called last. If the chosen period record is null, it opens
    /// and closes at once and returns without filling anything.
    /// </summary>
    public void AsyncPvpSetup(AsyncPvpRewardType asyncPvpReward)
    {
        _curModeType = ModeInfoManager.ModeType.AsyncPvp;

        AsyncPvpPeriodReward periodReward = null;

        switch (asyncPvpReward)
        {
            case AsyncPvpRewardType.Week :
                periodReward = SingletonGameObjectBase<AsyncPvpManager>.Instance._WeekReward;
                break;
            case AsyncPvpRewardType.Season :
                periodReward = SingletonGameObjectBase<AsyncPvpManager>.Instance._SeasonReward;
                break;
        }

        if (null == periodReward)
        {
            Open();
            Close();
            return;
        }

        switch (asyncPvpReward)
        {
            case AsyncPvpRewardType.Week :
                _txtTitle.Text = LocalizationUtil.GetMent(920291043); // 지난 주간 보상
                break;
            case AsyncPvpRewardType.Season :
                _txtTitle.Text = LocalizationUtil.GetMent(920291044); // 지난 시즌 보상
                break;
        }
        
        _txtMyRank.Text = LocalizationUtil.GetMent(920291045); // 달성 등급
        _txtReward.Text = LocalizationUtil.GetMent(920291047); // 획득한 보상
        _txtTip.Text = LocalizationUtil.GetMent(920291048); // 결투장 랭킹과 보상 정보 참고
        _imgBattleGrade.gameObject.SetActive(false);

        // The grade code is computed from the period's points and rank. A positive code shows the
        // grade icon and name; zero or less shows fallback text with the icon cleared.
        int gradeCode = SingletonGameObjectBase<AsyncPvpManager>.Instance.GetAsyncGradeCode(periodReward._Point, periodReward._Rank);

        if (0 < gradeCode)
        {
            int gradeImgKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(gradeCode, "tier_img_key");

            if (0 < gradeImgKey)
            {
                ChangeSimpleSprite(_imgGrade, gradeImgKey, 80, 80);
            }
            else
            {
                ClearSimpleSprite(_imgGrade);
            }

            int gradeNameCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(gradeCode, "name_code");

            _txtGradeName.transform.localPosition = new Vector3(0.0f, -50.0f, -10.0f);
            _txtGradeName.Text = LocalizationUtil.GetName(gradeNameCode);
            // The grade name is a child of the icon, so it sits 50 units below the icon's center.
            // The icon sits 50 units past the rank label, so a label 120 wide puts it at x 170, y
            // -15.
            _imgGrade.transform.localPosition = new Vector3((_txtMyRank.TotalWidth + 50.0f), -15.0f, -10.0f);
        }
        else
        {
            ClearSimpleSprite(_imgGrade);
            _txtGradeName.Text = LocalizationUtil.GetMent(920291013);
            _imgGrade.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            // With the icon at the origin, the name is centered just after the rank label. A label
            // width of 120 and a name width of 80 give x = 120 + 40 = 160.
            _txtGradeName.transform.localPosition = new Vector3(_txtMyRank.TotalWidth + (_txtGradeName.TotalWidth * 0.5f), 0.0f, -10.0f);
        }

        StringBuilder log = new StringBuilder();

        log.Append(periodReward._Rank);
        log.Append(LocalizationUtil.GetMent(920291046));
        _txtMyRankValue.Text = log.ToString();
        log.Length = 0;

        _txtScore.Text = string.Empty;
        log.Append(periodReward._Point.ToString("N0"));
        log.Append(" ");
        log.Append(LocalizationUtil.GetMent(920291017));
        _txtScoreValue.Text = log.ToString();
        log.Length = 0;

        // Both value texts share the width left from 300. A label 120 wide and a name 80 wide
        // leave 100. The rank text is given 40 and the score text 34, each with 1 as the last
        // argument.
        float maxRankWidth = 300f - _txtMyRank.TotalWidth - _txtGradeName.TotalWidth;
        GameUtil.AutoChangeSpriteText(_txtMyRankValue, maxRankWidth, 40f, 1f);
        GameUtil.AutoChangeSpriteText(_txtScoreValue, maxRankWidth, 34f, 1f);

        _txtVip.Text = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel.ToString();
        _txtHs.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gs._Value.ToString("N0");
        if (_txtHs.Text.Length > 8)
        {
            _txtHs.SetCharacterSize(20.0f);
        }
        else
        {
            _txtHs.SetCharacterSize(24.0f);
        }
        _txtName.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name; // 닉네임

        int thumbnailKey = (int)(SingletonGameObjectBase<DataTable>.Instance.GetData(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode, "thumbnail_key"));
        ChangeSimpleSprite(_imgThumbnail, thumbnailKey, 88, 88);

        // Reuses the item-only raid layout, so the period reward shows one or two items and never
        // a currency slot.
        SetRaidReward(periodReward._SeasonReward);

        SetAsyncPvpRanker(periodReward._RankerList);

        Open();
    }
}
