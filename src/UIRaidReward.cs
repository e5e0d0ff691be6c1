/*
 * Fills one row of a raid reward list: the row owns a pooled UIRaidRewardSlot child and shows
 * reward items, their names and counts, and a rank or damage line read from OBTARIX.DataTable by
 * the row's reward code. InsertItem stores the code and tab state and enables the child.
 * SetChildObject binds the child's widgets, and Initialize or Refresh draw them through
 * SetBtnState, which picks the rank, damage or season layout. UIRaidRewardSlotRoot wraps one such
 * row for a UIScrollList and passes enable, release and update calls on to it.
 */
using UnityEngine;
using static UIContainerRoot;
using OBTARIX;

public class UIRaidRewardSlotBase : UILItemChildContainerBase
{
    /// <summary>
    /// Pairs one reward button with the UIItem shown inside it.
    /// </summary>
    public class RewardSlot
    {
        public UIButton   _btnRewardSlot;
        public UIItem     _uiItem;
    }

    protected UIRaidRewardSlot    _uiRoot;

    protected UIButton            _btnSlotBg;
    /// <summary>
    /// Sized to _rewardCount in SetChildObject. The set-reward methods index 0 and 1 directly, so
    /// _rewardCount must stay at least 2.
    /// </summary>
    protected RewardSlot[]        _rewardSlot;
    protected PackedSprite        _imgMyRank;
    protected SpriteText          _txtMyRank;
    protected PackedSprite        _imgRank;
    protected SpriteText          _txtRank;
    protected SpriteText          _txtReward;
    protected SpriteText          _txtDamage;
    protected SpriteText          _txtDamageValue;
    protected int                 _rewardCount = 2;
    protected UIRaidRewardPopup.TabState      _curState;
    /// <summary>
    /// InsertItem clears this flag, so SetMyRanking has to be called after InsertItem for the row
    /// to keep its highlight.
    /// </summary>
    protected bool                _isMyRanking = false;
    protected int                 _itemCode;
    /// <summary>
    /// Key for every OBTARIX.DataTable lookup in this row. It is -1 until InsertItem, and
    /// SetBtnState only draws rewards when it is above zero.
    /// </summary>
    public int                    _rewardCode = -1;

    public UIRaidRewardSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
    {
    }

    protected override void DetachChildObject()
    {
        // Reads the component from _child when _uiRoot was never set, so the slot can still be
        // pooled.
        if ( null == _uiRoot )
            _uiRoot = _child.GetComponent<UIRaidRewardSlot>();

        if( null != _uiRoot )
        {
            // Returns the slot to the pool under its type name, which is the same key
            // GetChildResource reads, so other rows can reuse detached slots.
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRaidRewardSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
		return UIRaidRewardSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        // The as cast gives null when the pool returns something other than a UIRaidRewardSlot,
        // and null is then passed back as with nothing pooled.
        UIRaidRewardSlot uiRoot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRaidRewardSlot).ToString()) as UIRaidRewardSlot;
        if (uiRoot == null)
            return null;
        return uiRoot.gameObject;
    }

    protected override void SetChildObject()
    {
        if ( null == _child )
            return;

        _uiRoot = _child.GetComponent<UIRaidRewardSlot>();
        System.Text.StringBuilder slotName = new System.Text.StringBuilder();

        _btnSlotBg = FindChildComponent<UIButton>(_child.transform, "_btnSlotBg");

        _rewardSlot = new RewardSlot[_rewardCount];
        for(int i = 0; i < _rewardCount; ++i)
        {
            _rewardSlot[i] = new RewardSlot();

            // Builds _btnRewardSlot1 and _btnRewardSlot2 from i + 1. Resetting Length after the
            // lookup lets one builder serve each pass.
            slotName.Append("_btnRewardSlot");
            slotName.Append(i + 1);
            _rewardSlot[i]._btnRewardSlot = FindChildComponent<UIButton>(_btnSlotBg.transform, slotName.ToString());
            slotName.Length = 0;
            _rewardSlot[i]._uiItem        = FindChildComponent<UIItem>(_rewardSlot[i]._btnRewardSlot.transform, "UIItem");
            // When the prefab has no UIItem under the button, one is created at scale 0.9 and
            // registered with the list root.
            if (null == _rewardSlot[i]._uiItem)
            {
                _rewardSlot[i]._uiItem = UIItem.Create(_rewardSlot[i]._btnRewardSlot.transform, Vector2.zero, 0.9f);
                _uiLitemRoot.AddChildren(_rewardSlot[i]._uiItem.gameObject);
            }
        }
        // _txtMyRank is searched under _imgMyRank, while the other widgets are searched directly
        // under _btnSlotBg.
        _imgMyRank             = FindChildComponent<PackedSprite>     (_btnSlotBg.transform, "_imgMyRank");
        _txtMyRank             = FindChildComponent<SpriteText>       (_imgMyRank.transform, "_txtMyRank");
        _imgRank               = FindChildComponent<PackedSprite>     (_btnSlotBg.transform, "_imgRank");
        _txtRank               = FindChildComponent<SpriteText>       (_btnSlotBg.transform, "_txtRank");
        _txtReward             = FindChildComponent<SpriteText>       (_btnSlotBg.transform, "_txtReward");
        _txtDamage             = FindChildComponent<SpriteText>       (_btnSlotBg.transform, "_txtDamage");
        _txtDamageValue        = FindChildComponent<SpriteText>       (_btnSlotBg.transform, "_txtDamageValue");
    }

    protected override void Initialize()
    {
        // Draws without clearing first, unlike Refresh.
        SetBtnState();
    }

    public void InsertItem(int rewardCode, UIRaidRewardPopup.TabState curState)
    {
        _isMyRanking = false;
        _rewardCode  = rewardCode;
        _curState    = curState;
        _isInit      = true;

        EnableChildObject();

        _uiLitemRoot.RefreshClipedRect();
    }

    void SetBtnState()
    {
        if ( null == _child )
            return;

        // Codes of zero or less, including the default -1, clear the row instead of reading the
        // table.
        if (0 < _rewardCode)
        {
            switch (_curState)
            {
                case UIRaidRewardPopup.TabState.Rank:
                    SetRankReward();
                    break;

                case UIRaidRewardPopup.TabState.Damage:
                    SetDamageReward();
                    break;

                case UIRaidRewardPopup.TabState.Season:
                    SetSeasonReward();
                    break;
            }

            // Applied after the tab setter, so the highlight always follows _isMyRanking.
            _imgMyRank.gameObject.SetActive(_isMyRanking);
        }
        else
        {
            ResetBtnState();
        }

        _uiLitemRoot.RefreshClipedRect();
    }

    public override void Refresh()
    {
        // Clearing first matters because the setters leave widgets untouched in branches they
        // skip, for example SetRankReward with no item code.
        ResetBtnState();

        SetBtnState();
    }

    /// <summary>
    /// Blanks every text, hides both rank images and each reward button. The active state of
    /// _txtRank itself is left as it was.
    /// </summary>
    public void ResetBtnState()
    {
        if (_child == null)
            return;

        _imgRank.gameObject.SetActive(false);
        _imgMyRank.gameObject.SetActive(false);
        _txtDamage.Text      = string.Empty;
        _txtDamageValue.Text = string.Empty;
        _txtRank.Text        = string.Empty;
        _txtReward.Text      = string.Empty;

        for (int i = 0; i < _rewardCount; ++i)
        {
            _rewardSlot[i]._btnRewardSlot.gameObject.SetActive(false);
        }
    }

    public void SetMyRanking(bool isMyRanking)
    {
        // The flag is stored even without a child, so the next SetBtnState applies it.
        _isMyRanking = isMyRanking;

        if (_child != null)
        {
            _imgMyRank.gameObject.SetActive(_isMyRanking);
        }
    }

    public void SetRankReward()
    {
        _txtDamage.Text      = string.Empty;
        _txtDamageValue.Text = string.Empty;
        int RewardItemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_code");
        // Only reward_item1 is used: slot 0 shows the item and slot 1 is hidden. When the code is
        // zero or less, nothing below runs and the widgets keep their earlier state.
        if(0 < RewardItemCode)
        {
            ItemTableInfo rewardItemInfo = new ItemTableInfo(RewardItemCode);
            System.Text.StringBuilder rewardItemName = new System.Text.StringBuilder();
            rewardItemName.Append(rewardItemInfo.ItemName);
            rewardItemName.Append(" ");
            int itemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_count");
            // N0 adds group separators and drops decimals, so 1500 reads 1,500 in an English
            // culture. The GetMent(920278305) text follows the count directly.
            rewardItemName.Append(itemCount.ToString("N0"));
            rewardItemName.Append(LocalizationUtil.GetMent(920278305));
            _txtReward.Text = rewardItemName.ToString();
            rewardItemName.Length = 0;
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);
            _rewardSlot[0]._uiItem.SetData(RewardItemCode);
            _txtDamage.Text      = string.Empty;
            _txtDamageValue.Text = string.Empty;

            int imgRank = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "rank_grade");
            int textRank = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "rank_percent");

            // The grade doubles as the animation name, so grade 2 plays "2". Rank text is used
            // only when there is no grade and rank_percent is above zero.
            if (0 < imgRank)
            {
                _imgRank.gameObject.SetActive(true);
                _imgRank.PlayAnim(imgRank.ToString());

                _txtRank.gameObject.SetActive(false);
            }
            else if (0 < textRank)
            {
                _txtRank.gameObject.SetActive(true);
                _imgRank.gameObject.SetActive(false);
                // Reuses the builder that was emptied above. A rank_percent of 10 gives "~10%".
                rewardItemName.Append("~");
                rewardItemName.Append(textRank);
                rewardItemName.Append("%");
                _txtRank.Text = rewardItemName.ToString();
                rewardItemName.Length = 0;
            }
        }
    }

    public void SetDamageReward()
    {
        System.Text.StringBuilder rewardItemName = new System.Text.StringBuilder();

        int RewardItemCode1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_code");
        if(0 < RewardItemCode1)
        {
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            ItemTableInfo rewardItemInfo1 = new ItemTableInfo(RewardItemCode1);
            rewardItemName.Append(rewardItemInfo1.ItemName);
            rewardItemName.Append(" ");
            int itemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_count");
            rewardItemName.Append(itemCount.ToString("N0"));
            rewardItemName.Append(LocalizationUtil.GetMent(920278305));
            _txtReward.Text = rewardItemName.ToString();
            rewardItemName.Length = 0;
            _rewardSlot[0]._uiItem.SetData(RewardItemCode1);
        }
        else
        {
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(false);
            _txtReward.Text = string.Empty;
        }

        int RewardItemCode2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item2_code");
        if(0 < RewardItemCode2)
        {
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(true);
            ItemTableInfo rewardItemInfo2 = new ItemTableInfo(RewardItemCode2);
            rewardItemName.Append(_txtReward.Text);
            rewardItemName.Append("\n");
            rewardItemName.Append(rewardItemInfo2.ItemName);
            rewardItemName.Append(" ");
            int itemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item2_count");
            rewardItemName.Append(itemCount.ToString("N0"));
            rewardItemName.Append(LocalizationUtil.GetMent(920278305));
            _txtReward.Text = rewardItemName.ToString();
            rewardItemName.Length = 0;
            _rewardSlot[1]._uiItem.SetData(RewardItemCode2);
        }
        else
        {
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);
        }

        // Damage rows never show a rank image, and the rank text is emptied.
        _imgRank.gameObject.SetActive(false);
        _txtRank.Text = string.Empty;

        _txtDamage.Text = LocalizationUtil.GetMent(920278306);
        // rank_damage is read as a string and split by GameUtil.GetClassifyDamageString into a
        // number and a trailing string. The number gets N0 grouping, then the trailing string, a
        // space and GetMent(920278307).
        string strDamage = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "rank_damage").ToString();
        int damageValue;
        string lastString;
        GameUtil.GetClassifyDamageString(strDamage, out damageValue, out lastString);
        rewardItemName.Append(damageValue.ToString("N0"));
        rewardItemName.Append(lastString);
        rewardItemName.Append(" ");
        rewardItemName.Append(LocalizationUtil.GetMent(920278307));
        _txtDamageValue.Text = rewardItemName.ToString();
        rewardItemName.Length = 0;
    }

    public void SetSeasonReward()
    {
        _txtDamage.Text      = string.Empty;
        _txtDamageValue.Text = string.Empty;

        System.Text.StringBuilder rewardItemName = new System.Text.StringBuilder();

        // Five layouts are checked in order: two items, item1 with gem, item1 alone, gem alone,
        // nothing. An item2 without an item1 falls through to the gem or empty case and is not
        // shown.
        int rewardGem = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_gem");
        int RewardItemCode1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_code");
        int RewardItemCode2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item2_code");

        if (0 < RewardItemCode1 && 0 < RewardItemCode2)
        {
            int itemCount1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_count");
            int itemCount2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item2_count");
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(true);
            ItemTableInfo rewardItemInfo1 = new ItemTableInfo(RewardItemCode1);
            ItemTableInfo rewardItemInfo2 = new ItemTableInfo(RewardItemCode2);
            rewardItemName.Append(rewardItemInfo1.ItemName);
            rewardItemName.Append(" ");
            // Counts here are appended without N0, so 1500 stays 1500, unlike the rank and damage
            // tabs.
            rewardItemName.Append(itemCount1);
            rewardItemName.Append(LocalizationUtil.GetMent(920239002));
            rewardItemName.Append("\n");
            rewardItemName.Append(rewardItemInfo2.ItemName);
            rewardItemName.Append(" ");
            rewardItemName.Append(itemCount2);
            rewardItemName.Append(LocalizationUtil.GetMent(920239002));
            _txtReward.Text = rewardItemName.ToString();
            rewardItemName.Length = 0;
            _rewardSlot[0]._uiItem.SetData(RewardItemCode1);
            _rewardSlot[1]._uiItem.SetData(RewardItemCode2);
        }
        else if (0 < RewardItemCode1 && 0 < rewardGem)
        {
            int itemCount1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_count");
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(true);
            rewardItemName.Append(LocalizationUtil.GetMent(920239203));
            rewardItemName.Append(" ");
            rewardItemName.Append(rewardGem);
            rewardItemName.Append(LocalizationUtil.GetMent(920239002));
            rewardItemName.Append("\n");
            rewardItemName.Append(ItemTableInfo.GetItemInfo(RewardItemCode1).ItemName);
            rewardItemName.Append(" ");
            rewardItemName.Append(itemCount1);
            rewardItemName.Append(LocalizationUtil.GetMent(920239002));
            _txtReward.Text = rewardItemName.ToString();
            rewardItemName.Length = 0;
            // The gem takes slot 0 as the fixed item code 150022 and item1 moves to slot 1, so the
            // slots follow the text order of gem, then item.
            _rewardSlot[0]._uiItem.SetData(150022, 0, 1, null);
            _rewardSlot[1]._uiItem.SetData(RewardItemCode1);
        }
        else if (0 < RewardItemCode1)
        {
            int itemCount1 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "reward_item1_count");
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);
            rewardItemName.Append(ItemTableInfo.GetItemInfo(RewardItemCode1).ItemName);
            rewardItemName.Append(" ");
            rewardItemName.Append(itemCount1);
            rewardItemName.Append(LocalizationUtil.GetMent(920239002));
            _txtReward.Text = rewardItemName.ToString();
            rewardItemName.Length = 0;
            _rewardSlot[0]._uiItem.SetData(RewardItemCode1);
        }
        else if (0 < rewardGem)
        {
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(true);
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);
            rewardItemName.Append(LocalizationUtil.GetMent(920239203));
            rewardItemName.Append(" ");
            rewardItemName.Append(rewardGem);
            rewardItemName.Append(LocalizationUtil.GetMent(920239002));
            _txtReward.Text = rewardItemName.ToString();
            rewardItemName.Length = 0;
            _rewardSlot[0]._uiItem.SetData(150022, 0, 1, null);
        }
        else
        {
            _rewardSlot[0]._btnRewardSlot.gameObject.SetActive(false);
            _rewardSlot[1]._btnRewardSlot.gameObject.SetActive(false);
            _txtReward.Text = string.Empty;
        }

        int imgRank = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "rank_grade");

        if (0 < imgRank)
        {
            // Grades 1 to 5 play the animation named by the number. Grade 6 and up show the number
            // followed by GetMent(920235006) as text, so 7 gives "7" plus that text.
            if (6 <= imgRank)
            {
                _imgRank.gameObject.SetActive(false);
                _txtRank.gameObject.SetActive(true);
                _txtRank.Text = imgRank + LocalizationUtil.GetMent(920235006);
            }
            else
            {
                _imgRank.gameObject.SetActive(true);
                _txtRank.gameObject.SetActive(false);

                _imgRank.PlayAnim(imgRank.ToString());
            }
        }
        else
        {
            // A grade of zero or less labels the row with the text for its name_code column.
            _imgRank.gameObject.SetActive(false);
            _txtRank.gameObject.SetActive(true);

            int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_rewardCode, "name_code");
            _txtRank.Text = LocalizationUtil.GetMent(nameCode);
        }
    }
}

/// <summary>
/// List row container that holds a single UIRaidRewardSlotBase. The overrides below pass lifecycle
/// calls on to it.
/// </summary>
public class UIRaidRewardSlotRoot : UILItemRoot
{
    public UIRaidRewardSlotBase    _itemSlot;

    public static UIRaidRewardSlotRoot Create(UIScrollList targetScroll)
    {
        // Passes the default name, the target list and the fixed values 750 and 100 to the generic
        // Create.
        UIRaidRewardSlotRoot newRoot = Create<UIRaidRewardSlotRoot>(GetDefaultName(), targetScroll, 750f, 100f);
        return newRoot;
    }
    override protected void _Awake()
    {
        // The slot is created here in _Awake, so _itemSlot is null before that.
        _itemSlot = new UIRaidRewardSlotBase("slot", this, new Vector3(0f, 0f, -10f));
    }
    protected override void EnableChildObject()
    {
        _itemSlot.EnableChildObject();
    }

    protected override void ReleaseChildObject()
    {
        _itemSlot.ReleaseChildObject();
    }
    
    protected override void _Upate()
    {
        _itemSlot.Update();
    }

    public static string GetDefaultName()
    {
        return "UIRaidRewardSlotRoot";
    }
}
