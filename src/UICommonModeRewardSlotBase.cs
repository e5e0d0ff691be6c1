/*
 * Drives one reward row in a mode reward popup list. It binds the widgets of a pooled slot prefab,
 * then fills them from data-table rows keyed by _rewardCode. InsertItem stores the popup, mode,
 * tab and code, then enables the child. Initialize and Refresh both end in SetBtnState, which
 * hides the optional images and picks SetRankReward, SetSpecialReward or SetBattleGradeInfo by
 * mode and, for Pvp, by tab. SetMyRanking sets a flag that only SetRankReward applies, and
 * InsertItem clears that flag, so SetMyRanking must be called after InsertItem.
 */
using UnityEngine;

public class UICommonModeRewardSlotBase : UILItemChildContainerBase
{
    public class RewardSlot
    {
        public UIButton _btnRewardSlot;
        public UIItem _uiItem;
    }

    protected UICommonModeRewardSlot _uiRoot = null;

    protected UIButton _btnSlotBg;
    protected RewardSlot[] _rewardSlot;
    protected PackedSprite _imgGotReward;
    protected PackedSprite _imgBattlePoint;
    protected BTButton _imgExplainBg;
    protected SpriteText _txtExplain2;
    protected PackedSprite _imgMyRank;
    protected SpriteText _txtMyRank;
    protected PackedSprite _imgRank;
    protected PackedSprite _imgSpecialRank;
    protected SpriteText _txtSpecialRank;
    protected SpriteText _txtExplain1;
    protected SpriteText _txtRank;
    protected SpriteText _txtReward1;
    protected SpriteText _txtReward2;

    /// <summary>
    /// Number of RewardSlot entries bound in SetChildObject; the setters index slots 0 and 1
    /// directly, so this must stay at least 2.
    /// </summary>
    protected int _rewardCount = 2;

    protected bool _isMyRanking = false;

    protected int _itemCode = 0;

    /// <summary>
    /// Data-table row key for this entry; the initial -1, like any value of 0 or less, makes
    /// SetBtnState skip all content setup.
    /// </summary>
    public int _rewardCode = -1;

    protected ModeInfoManager.ModeType _curMode;

    protected UICommonModeRewardPopup.TabIndex _curTab;

    protected UICommonModeRewardPopup _parentUI = null;

	public UICommonModeRewardSlotBase(string name, UILItemRoot itemRoot, Vector3 position)  : 
			base(name, itemRoot, position)
	{
	}

	/// <summary>
	/// Returns the instance to the pool under the same type-name key that GetChildResource reads
	/// from, resolving _uiRoot first if it was not set yet.
	/// </summary>
	protected override void DetachChildObject()
	{
        if(_uiRoot == null)
        {
            _uiRoot = _child.GetComponent<UICommonModeRewardSlot>();
        }

        if(_uiRoot != null)
        {
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UICommonModeRewardSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

	protected override int GetChildObjectPathKey()
	{
        return UICommonModeRewardSlot.GetPrefabPathKey();
    }

    /// <summary>
    /// Returns null when the pool yields nothing or an object that is not a UICommonModeRewardSlot,
    /// because the as-cast gives null in that case.
    /// </summary>
    protected override GameObject GetChildResource()
    {
        UICommonModeRewardSlot res = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UICommonModeRewardSlot).ToString()) as UICommonModeRewardSlot;
        if(res == null)
        {
            return null;
        }
        return res.gameObject;
    }

	protected override void SetChildObject()
    {
        if(_child == null)
        {
            return;
        }

        _uiRoot = _child.GetComponent<UICommonModeRewardSlot>();

        System.Text.StringBuilder tempSB = new System.Text.StringBuilder();
        _btnSlotBg = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");
        _rewardSlot = new RewardSlot[_rewardCount];
        for(int i = 0; i < _rewardCount; ++i)
        {
            _rewardSlot[i] = new RewardSlot();

            // Builds the child names _btnRewardSlot1 and _btnRewardSlot2 (i + 1 makes them
            // 1-based), and clears the builder after each lookup so the names don't accumulate.
            tempSB.Append("_btnRewardSlot");
            tempSB.Append(i + 1);
            _rewardSlot[i]._btnRewardSlot = UIContainerRoot.FindChildComponent<UIButton>(_btnSlotBg.transform, tempSB.ToString());
            tempSB.Length = 0;

            _rewardSlot[i]._uiItem = UIContainerRoot.FindChildComponent<UIItem>(_rewardSlot[i]._btnRewardSlot.transform, "UIItem");
            // When the prefab has no UIItem under the button, one is created under it at scale 0.8
            // and added to the list root's children.
            if(_rewardSlot[i]._uiItem == null)
            {
                _rewardSlot[i]._uiItem = UIItem.Create(_rewardSlot[i]._btnRewardSlot.transform, Vector2.zero, 0.8f);
                _uiLitemRoot.AddChildren(_rewardSlot[i]._uiItem.gameObject);
            }
        }
        // The got-reward marker is searched under the first reward button, not the slot
        // background, so hiding that button also hides the marker.
        _imgGotReward = UIContainerRoot.FindChildComponent<PackedSprite>(_rewardSlot[0]._btnRewardSlot.transform, "_imgGotReward");
        _imgBattlePoint = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgBattlePoint");
        _imgExplainBg = UIContainerRoot.FindChildComponent<BTButton>(_btnSlotBg.transform, "_imgExplainBg");
        // These lookups chain through parents: _txtExplain2, _txtMyRank and _txtSpecialRank are
        // searched under their image objects, so those images must be found first.
        _txtExplain2 = UIContainerRoot.FindChildComponent<SpriteText>(_imgExplainBg.transform, "_txtExplain2");
        _imgMyRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgMyRank");
        _txtMyRank = UIContainerRoot.FindChildComponent<SpriteText>(_imgMyRank.transform, "_txtMyRank");
        _imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgRank");
        _imgSpecialRank = UIContainerRoot.FindChildComponent<PackedSprite>(_btnSlotBg.transform, "_imgSpecialRank");
        _txtSpecialRank = UIContainerRoot.FindChildComponent<SpriteText>(_imgSpecialRank.transform, "_txtSpecialRank");
        _txtExplain1 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtExplain1");
        _txtRank = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtRank");
        _txtReward1 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtReward1");
        _txtReward2 = UIContainerRoot.FindChildComponent<SpriteText>(_btnSlotBg.transform, "_txtReward2");
    }

    protected override void Initialize()
    {
        SetBtnState();
    }

    /// <summary>
    /// Stores the values that SetBtnState reads and clears _isMyRanking so a reused row drops its
    /// previous mark, then sets _isInit and enables the child.
    /// </summary>
    public void InsertItem(UICommonModeRewardPopup parentUI, int rewardCode, ModeInfoManager.ModeType curMode, UICommonModeRewardPopup.TabIndex curTab)
    {
        _parentUI = parentUI;
        _curTab = curTab;
        _curMode = curMode;
        _isMyRanking = false;

        _rewardCode = rewardCode;

        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    private void SetBtnState()
    {
        if(_child == null)
        {
            return;
        }

        // Rows with a code of 0 or less leave every widget as it was, and only the clip rect is
        // refreshed. Otherwise the five optional images are hidden first, so each setter only has
        // to show what it uses.
        if(_rewardCode > 0)
        {
            _imgGotReward.gameObject.SetActive(false);
            _imgBattlePoint.gameObject.SetActive(false);
            _imgSpecialRank.gameObject.SetActive(false);
            _imgExplainBg.gameObject.SetActive(false);
            _imgRank.gameObject.SetActive(false);

            // Each listed mode sets its own my-rank caption; any other mode gets no content beyond
            // the hidden images.
            switch(_curMode)
            {
                case ModeInfoManager.ModeType.Infinity:
                    _txtMyRank.Text = LocalizationUtil.GetMent(920234008);
                    SetRankReward();
                    break;

                case ModeInfoManager.ModeType.BossRelay:
                    _txtMyRank.Text = LocalizationUtil.GetMent(920235008);
                    SetRankReward();
                    break;

                case ModeInfoManager.ModeType.Pvp:
                    _txtMyRank.Text = LocalizationUtil.GetMent(920236008);
                    switch(_curTab)
                    {
                        case UICommonModeRewardPopup.TabIndex.Reward:
                            SetRankReward();
                            break;
                        case UICommonModeRewardPopup.TabIndex.Special:
                            SetSpecialReward();
                            break;
                        case UICommonModeRewardPopup.TabIndex.Grade:
                            SetBattleGradeInfo();
                            break;
                        // Guild tab rows read the same table columns as Reward tab rows.
                        case UICommonModeRewardPopup.TabIndex.Guild:
                            SetRankReward();
                            break;
                    }
                    break;
            }
        }

        _uiLitemRoot.RefreshClipedRect();
    }

    public override void Refresh()
    {
        ResetBtnState();
        SetBtnState();
    }

    public void ResetBtnState()
    {
        if(_child == null)
        {
            return;
        }
    }

    public void SetMyRanking()
    {
        _isMyRanking = true;
        if(_child != null)
        {
            _imgMyRank.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Reads reward_gem and reward_item1_code from the row. With an item code above 0, both reward
    /// buttons show, _txtReward2 gets the gem line and _txtReward1 the item line. Otherwise only
    /// the first button shows and _txtReward1 carries the gem line. Example: an item code above 0
    /// with count 3 puts the item's name, a space, 3 and ment 920239002 into _txtReward1.
    /// </summary>
    public void SetRankReward()
    {
        _txtExplain1.gameObject.SetActive(false);

        _txtReward1.gameObject.SetActive(true);
        _txtReward2.gameObject.SetActive(false);

        System.Text.StringBuilder tempSB = new System.Text.StringBuilder();
        int reward_gem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_gem");
        int item_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_code");
        if(item_code > 0)
        {
            int item_count = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_count");

            _txtReward2.gameObject.SetActive(true);
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(true);

            tempSB.Append(LocalizationUtil.GetMent(920239203));
            tempSB.Append(" ");
            tempSB.Append(reward_gem);
            tempSB.Append(LocalizationUtil.GetMent(920239002));
            _txtReward2.Text = tempSB.ToString();

            tempSB.Length = 0;
            tempSB.Append(ItemTableInfo.GetItemInfo(item_code).ItemName);
            tempSB.Append(" ");
            tempSB.Append(item_count);
            tempSB.Append(LocalizationUtil.GetMent(920239002));
            _txtReward1.Text = tempSB.ToString();
            tempSB.Length = 0;

            // Slot 0 shows the fixed item code 150022 with a third argument of 1, and slot 1 shows
            // the item from the table.
            _rewardSlot[0]._uiItem.SetData(150022, 0, 1);
            _rewardSlot[1]._uiItem.SetData(item_code, 0);
        }
        else
        {
            _txtReward2.gameObject.SetActive(false);
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);

            tempSB.Append(LocalizationUtil.GetMent(920239203));
            tempSB.Append(" ");
            tempSB.Append(reward_gem);
            tempSB.Append(LocalizationUtil.GetMent(920239002));
            _txtReward1.Text = tempSB.ToString();

            tempSB.Length = 0;
            _rewardSlot[0]._uiItem.SetData(150022, 0, 1);
        }

        int rank_grade = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "rank_grade");
        // Grades 1 to 5 play the _imgRank animation named by the number, so 3 plays "3". Grade 6
        // and above show as text, so 7 becomes "7" followed by ment 920235006. A grade of 0 or
        // less shows the localized text for the row's name_code instead.
        if(rank_grade > 0)
        {
            if(6 <= rank_grade)
            {
                _imgRank.gameObject.SetActive(false);
                _txtRank.gameObject.SetActive(true);
                _txtRank.Text = rank_grade + LocalizationUtil.GetMent(920235006);
            }
            else
            {
                _imgRank.gameObject.SetActive(true);
                _txtRank.gameObject.SetActive(false);
                _imgRank.PlayAnim(rank_grade.ToString());
            }
        }
        else
        {
            _imgRank.gameObject.SetActive(false);
            _txtRank.gameObject.SetActive(true);
            int name_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "name_code");
            _txtRank.Text = LocalizationUtil.GetMent(name_code);
        }

        // Only this setter applies the SetMyRanking flag; the special and grade setters always
        // hide the mark.
        _imgMyRank.gameObject.SetActive(_isMyRanking);
	}

    /// <summary>
    /// Shows the special-rank image and the explain panel. The name and description come from
    /// localization keyed directly by _rewardCode. _txtExplain2 gets ment 920239211 with the gem
    /// count substituted, using N0 formatting, so 12000 becomes 12,000 under comma grouping. Only
    /// the first reward button stays visible.
    /// </summary>
    public void SetSpecialReward()
    {
        _txtRank.gameObject.SetActive(false);
        _imgSpecialRank.gameObject.SetActive(true);
        _imgExplainBg.gameObject.SetActive(true);
        _txtExplain1.gameObject.SetActive(true);

        _txtReward1.gameObject.SetActive(false);
        _txtReward2.gameObject.SetActive(false);

        _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);

        _txtSpecialRank.Text = LocalizationUtil.FindName(_rewardCode);
        _txtExplain1.Text = LocalizationUtil.FindDescription(_rewardCode);

        {
            string value = LocalizationUtil.GetMent(920239211);
            int reward_gem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_gem");
            Constants.StringReplace result = new Constants.StringReplace(value, reward_gem.ToString("N0"));
            _txtExplain2.Text = result._NewText;
        }

        _rewardSlot[0]._uiItem.SetData(150022, 0, 1);
        _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);

        _imgMyRank.gameObject.SetActive(false);
    }

    public void SetBattleGradeInfo()
    {
        _txtRank.gameObject.SetActive(false);

        _imgBattlePoint.gameObject.SetActive(true);
        // Uses the last decimal digit of the code as the animation name, so a code of 205 plays
        // "5".
        _imgBattlePoint.PlayAnim((_rewardCode % 10).ToString());

        _imgExplainBg.gameObject.SetActive(true);
        _txtExplain1.gameObject.SetActive(true);

        _txtReward1.gameObject.SetActive(false);
        _txtReward2.gameObject.SetActive(false);

        // _rewardCode has to be a key of PVPSystem.Self._gradeRewardDic, or the indexer throws.
        bool isRewardGet = PVPSystem.Self._gradeRewardDic[_rewardCode];

        System.Text.StringBuilder tempSB = new System.Text.StringBuilder();
        tempSB.Append(LocalizationUtil.FindName(_rewardCode));
        _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);
        int reward_gem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_gem");
        // With gems, slot 0 shows and _txtExplain1 gets the name, a space and ment 920239207 with
        // the N0 gem count. Without gems, slot 0 is hidden and the got-reward mark is forced off.
        if(reward_gem > 0)
        {
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            _rewardSlot[0]._uiItem.SetData(150022, 0, 1);
            tempSB.Append(" ");
            Constants.StringReplace reward = new Constants.StringReplace(LocalizationUtil.GetMent(920239207), reward_gem.ToString("N0"));
            tempSB.Append(reward._NewText);
        }
        else
        {
            isRewardGet = false;
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(false);
        }
        _txtExplain1.Text = tempSB.ToString();
        // Character sizes are set only for this grade layout; the other setters in this class
        // don't set them back.
        _txtExplain1.SetCharacterSize(24f);
        _txtExplain2.SetCharacterSize(22f);
        tempSB.Length = 0;

        // _txtExplain2 becomes ment 920239208, two spaces, then the text for the row's ment_code.
        tempSB.Append(LocalizationUtil.GetMent(920239208));
        tempSB.Append("  ");
        int ment_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "ment_code");
        tempSB.Append(LocalizationUtil.GetMent(ment_code));
        _txtExplain2.Text = tempSB.ToString();
        tempSB.Length = 0;

        // The got-reward mark shows only when the dictionary reports the reward as received and
        // the row has gems.
        _imgGotReward.gameObject.SetActive(isRewardGet);

        _imgMyRank.gameObject.SetActive(false);
    }
}
