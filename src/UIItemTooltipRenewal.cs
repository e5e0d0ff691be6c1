/*
 * Shows a detail panel for an inventory item, a rune or a pet, and offers actions on it. A static
 * Create reuses a registered container or makes a new one, stores the display type, and calls a
 * Setup overload; for non-null input each overload ends in Setup(code, amount, parent). That
 * method reparents the panel, fills each section in a fixed order and sizes the background. The
 * fields _item, _isInvenItem, _isEquipmentItem and _isEquipedItem, set at the start of a Setup,
 * steer every later step: items found in the hero's inventory get real option values and
 * bag-dependent buttons, and everything else gets placeholder option text. Bottom buttons are all
 * hidden first and then switched on by the bag or daily-shop step, and their click handlers pass
 * the item to the game's managers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;

using Protocol;

public class UIItemTooltipRenewal : UIContainerBase
{
    // FocusScreen이랑 같이 쓰려면 툴팁이 아래로 숨어야 한다.
    private const float DepthMovement = -500f;

    /// <summary>
    /// Number of set-option text lines per piece-option box; UIPieceOption allocates exactly this
    /// many _txtOption children, so set lists longer than this do not fit.
    /// </summary>
    private const int SetPieceOptionCount = 3;
    /// <summary>
    /// Number of option slots; SetChild looks up children "_option0" through "_option4" under the
    /// option container.
    /// </summary>
    private const int OptionCount = 5;

    // 깜빡임 없으면 0, 있으면 1
    private const int UnEquipedItemAnimKey = 0;
    private const int EquipedItemAnimKey = 1;

    /// <summary>
    /// Indexed by ButtonType in UIBottomButton, so the order here must match that enum (Long,
    /// Equip, Sell, Use).
    /// </summary>
    private static readonly string[] BottomButtonNames = {
		"_btnLong",
        "_btnEquip",
        "_btnSell",
        "_btnUse"
	};

    /// <summary>
    /// Indexed by eBTN_UPGRADE in SetChild, in the same order as the callback array built there.
    /// </summary>
    private static readonly string[] BtnUpgradeNames =
    {
        "_btnEquipLevelUp",     //레벨업
        "_btnEquipEvolve",      //진화
		"_btnEquipEnchant",     //인첸
		"_btnEquipOptionChange" //옵션교환
    };

    public static string GetDefaultName()
    {
        return "UIItemTooltipRenewal";
    }

    /// <summary>
    /// Chooses between the real-value setters (SetItemOptions and the others, plus SetForm) and the
    /// placeholder setters in Setup(code, amount, parent).
    /// </summary>
    private bool _isInvenItem = false;  // 인벤에 있는아이템? true

    public BTButton _imgBg;
    public UIButton _btnClose;

    protected override void SetActivatedInputBack()
    {
        this._IsActivatedInputBack = false;
    }

    public delegate void CmdClose(ItemBase item);
    /// <summary>
    /// Invoked from CloseProccess with the current _item, which is null for rune and pet tooltips.
    /// </summary>
    private CmdClose _cmdClose = null;

    private Transform _topContainer;
    private Transform _itemContainer;
    private UIIconHelper _uiIcon;
    private Transform _txtContainer;
    private UIText _txtItemName;
    private UIText _txtGrade;
    private UIText _txtStatus;
    private PackedSprite _imgStatusCompare;
    private Transform _middleContainer;
    private UIText _txtLevel;
    private PackedSprite _imgExpBg;
    private UIProgressBar _progressExp;
    private UIText _txtExp;
    private UIText _txtMaxEvolve;
    private Transform _optionContainer;
    private UIOption[] _options;
    private UIText _txtDescription;
    private Transform _setContainer;
    private UIPieceOption[] _pieceOptions;
    private UIText _txtClass;
    private UIText _txtSellPrice;
    private Transform _bottomContainer;
    private UIBottomButton[] _bottomBtns;
    private UIButton[] _btnUpgrades;
    private PackedSprite _imgCountBG;
    private UIText _txtCount;
    /// <summary>
    /// Null for rune and pet tooltips; every setter that reads item table data first checks this or
    /// _isEquipmentItem.
    /// </summary>
    private ItemBase _item;
    /// <summary>
    /// Parent transform the panel is moved under; also the starting point for finding UIBag and
    /// UIEquipTransfer.
    /// </summary>
    private Transform _parent;
    private bool _isEquipmentItem;
    private bool _isEquipedItem;
    /// <summary>
    /// Table code used for the icon, name, description and class lookups when there is no ItemBase.
    /// </summary>
    private int _iconCode;
    /// <summary>
    /// Must be set through SetUIType before Setup, because SetSize, SetTempItemCount,
    /// SetDailyShopInfo and the transfer button logic read it during Setup.
    /// </summary>
    private eUI_TYPE _uiType;
    private PackedSprite _imgMaxBg;

    /// <summary>
    /// After the base close, the tooltip manager is told the item tooltip is closed, then the
    /// optional close callback receives the item.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        TooltipManager.Instance.CloseItemTooltip();

        if (_cmdClose != null)
            _cmdClose(_item);
    }

    /// <summary>
    /// Each typed Create follows the same order: get or make the container, set the display type,
    /// then Setup, so the type is already known while sections are filled.
    /// </summary>
    public static UIItemTooltipRenewal Create(string uiname, ItemBase item, Transform parent, eUI_TYPE t)
    {
        UIItemTooltipRenewal item_ui = Create(uiname, parent);
        item_ui.SetUIType(t);
        item_ui.Setup(item, parent);

        return item_ui;
    }

    public static UIItemTooltipRenewal Create(string uiname, Rune rune, Transform parent, eUI_TYPE t)
    {
        UIItemTooltipRenewal item_ui = Create(uiname, parent);
        item_ui.SetUIType(t);
        item_ui.Setup(rune, parent);

        return item_ui;
    }

    public static UIItemTooltipRenewal Create(string uiname, UIPetIcon pet, Transform parent, eUI_TYPE t)
    {
        UIItemTooltipRenewal item_ui = Create(uiname, parent);
        item_ui.SetUIType(t);
        item_ui.Setup(pet, parent);

        return item_ui;
    }

    /// <summary>
    /// A container already registered under uiname is reused and refilled; otherwise a new one is
    /// made at a fixed depth. The cast returns null if the registered container is another type.
    /// </summary>
    public static UIItemTooltipRenewal Create(string uiname, Transform parent)
    {
        UIItemTooltipRenewal item_ui = null;

        if (UIControlManager.Instance.IsExistUIContainer(uiname))
        {
            item_ui = UIControlManager.Instance.GetUIContainerBase(uiname) as UIItemTooltipRenewal;   
        }
        else
        {
            const int DEPTH = 4672;
            item_ui = Create<UIItemTooltipRenewal>(uiname, DEPTH);
        }

        return item_ui;
    }

    /// <summary>
    /// Caches every child widget by name once; all Set* methods depend on these references, so a
    /// renamed child in the prefab breaks the matching lookup.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        this._imgBg = FindChildComponent<BTButton>(transform, "_imgBg");

        // top
        this._topContainer = _imgBg.transform.FindChild("_topContainer");
        this._itemContainer = _topContainer.FindChild("_itemContainer");
        // The shared icon helper lives inside the item container and is refilled by SetIconImage
        // on every Setup.
        this._uiIcon = UIIconHelper.Create(this._itemContainer);
        this._btnClose = FindChildComponent<UIButton>(_imgBg.transform, "_btnClose");

        this._txtContainer = _topContainer.FindChild("_txtContainer");
        this._txtItemName = FindChildComponent<UIText>(this._txtContainer, "_txtItemName");
        this._txtGrade = FindChildComponent<UIText>(this._txtContainer, "_txtGrade");
        this._txtStatus = FindChildComponent<UIText>(this._txtContainer, "_txtStatus");
        this._imgStatusCompare = FindChildComponent<PackedSprite>(this._txtContainer, "_imgStatusCompare");


        //middle
        this._middleContainer = _imgBg.transform.FindChild("_middleContainer");
        this._txtLevel = FindChildComponent<UIText>(this._middleContainer, "_txtLevel");


        this._txtMaxEvolve = FindChildComponent<UIText>(this._middleContainer, "_txtMaxEvolve");

        _optionContainer = _middleContainer.FindChild("_optionContainer");
        // One UIOption per named slot; the struct copies hold widget references, so they stay
        // usable after being stored in the array.
        _options = new UIOption[OptionCount];
        for (int i = 0; i < _options.Length; ++i)
        {
            var trans = _optionContainer.FindChild("_option" + i);
            _options[i] = new UIOption(trans);
        }

        this._txtDescription = FindChildComponent<UIText>(this._middleContainer, "_txtDescription");

        _setContainer = _middleContainer.FindChild("_setContainer");
        // Sized by PieceOptionType.End (two), giving "_type0" for passive set options and "_type1"
        // for active ones.
        _pieceOptions = new UIPieceOption[(int)PieceOptionType.End];
        for (int i = 0; i < _pieceOptions.Length; ++i)
        {
            var trans = _setContainer.FindChild("_type" + i);
            _pieceOptions[i] = new UIPieceOption(trans);
        }

        this._txtClass = FindChildComponent<UIText>(this._middleContainer, "_txtClass");
        this._txtSellPrice = FindChildComponent<UIText>(this._middleContainer, "_txtSellPrice");

        //bottom
        this._bottomContainer = _imgBg.transform.FindChild("_bottomContainer");

        // Walks the enum from Long up to End, so the array index of each button equals its
        // ButtonType value.
        _bottomBtns = new UIBottomButton[(int)ButtonType.End];
        for (ButtonType type = ButtonType.Long; type < ButtonType.End; ++type)
        {
            _bottomBtns[(int)type] = new UIBottomButton(this._bottomContainer, type);
        }

        this._btnUpgrades = new UIButton[(int)eBTN_UPGRADE.Max];
        // Callback order must match eBTN_UPGRADE and BtnUpgradeNames, since entry i is wired to
        // the button named at index i.
        EZInputDelegate[] UpgradeBtnCallback =
        {
            OnClickLevelUp,     //레벨업
            OnClickEvolution,   //진화
            OnClickEnchant,     //인첸
            OnClickOptionChange //옵션변경
        };

        for (int i = 0; i < (int)eBTN_UPGRADE.Max; ++i)
        {
            this._btnUpgrades[i] = SetInputDelegate<UIButton>(_bottomContainer, BtnUpgradeNames[i], UpgradeBtnCallback[i]);
        }

        // The count badge is found under the bottom container and its text under the badge itself.
        this._imgCountBG = FindChildComponent<PackedSprite>(this._bottomContainer, "_imgCountBG");
        this._txtCount = FindChildComponent<UIText>(this._imgCountBG.transform, "_txtCount");
    }

    /// <summary>
    /// Entry point for real items. A null item logs and returns without opening, so the panel keeps
    /// whatever it showed before.
    /// </summary>
    public void Setup(ItemBase item, Transform parent)
    {
        if (item == null)
        {
            Debug.LogError("item is nulll");
            return;
        }

        _isEquipedItem = false;

        this._item = item;

        // Inventory membership is tested by looking the serial code up among the hero's items; a
        // hit selects the real-value branch, a miss the placeholder branch.
        this._isInvenItem = item == null ? false : (ItemManager.instance.GetItem(CharacterManager.Instance._HeroSeq, this._item._ItemSerialCode) != null);

        this.Setup(item._ItemCode, item._Amount, parent);
    }

    /// <summary>
    /// Shared by all Setup overloads; callers must have set _item and _isInvenItem first, because
    /// this method does not reset them.
    /// </summary>
    public void Setup(int code, int amount, Transform parent)
    {
        this._iconCode = code;
        this._parent = parent;

        // The close-event lock is released before opening, so a lock left by an earlier tooltip
        // does not carry over.
        TooltipManager.Instance.SetLockCloseEvent(false);
        this.Open();

        // Must run before the section setters, which read _isEquipmentItem and treat _item as an
        // EquipmentItem when it is true.
        SetEquipedItem();


        SetTransform();
        SetItemSkin();
        // Passing null always hides the compare marks, so a reused panel does not keep marks from
        // an earlier comparison.
        SetItemCompare(null);

        if (_item != null) SetIconImage(_item);
        else SetIconImage(code, amount);

        SetItemName();
        SetItemGrade();
        SetItemStatus();
        SetItemLevel();
        SetItemMaxRank();
        SetItemDescription();

        // Hides every bottom button and the count badge first, so SetForm, SetTempItemCount and
        // SetDailyShopInfo, which run later, only switch on what applies; running this later would
        // hide them again.
        SetItemButton();

        // Inventory items show their actual options, set progress and action buttons; drops, shop
        // entries, runes and pets show placeholders and no bag buttons.
        if (this._isInvenItem)
        {
            SetItemOptions();
            SetItemPassiveOption();
            SetItemActiveOption();

            SetForm();
        }
        else
        {
            SetTempItemOptions();
            SetTempItemPassiveOption();
            SetTempItemActiveOption();
            SetTempItemCount();
        }

        // Class and sell price run for every path and hide themselves for equipment.
        SetItemClass();
        SetItemSellPrice();

        SetDailyShopInfo();

        // Runs after all content is set; only the display type decides the height.
        SetSize();

        // SetTooltipClose is passed to TransformEffect as its callback, so the global close hook
        // is set from there rather than here.
        UIContainerRoot.TransformEffect(transform, new System.Action(this.SetTooltipClose));
    }

    /// <summary>
    /// While a focus screen exists the global close hook is cleared, so outside taps cannot close
    /// the tooltip; otherwise such taps route to OnClickClose.
    /// </summary>
    private void SetTooltipClose()
    {
        if (UIControlManager.Instance.IsExistUIContainer("UIFocusScreen"))
        {
            UIManager.instance._tooltipClose = null;
        }
        else
        {
            UIManager.instance._tooltipClose = new EZInputDelegate(OnClickClose);
        }
    }

    /// <summary>
    /// Fixed heights: 622 by default and 542 for EQUIP_CHANGE; CalcSize then rebuilds the sprite at
    /// the new height.
    /// </summary>
    private void SetSize()
    {
        float height = 622f;

        if (_uiType == eUI_TYPE.EQUIP_CHANGE)
            height = 542f;

        _imgBg.height = height;

        _imgBg.CalcSize();
    }

    /// <summary>
    /// Runes have no ItemBase, so the item is cleared and the placeholder branch is forced with
    /// amount 1.
    /// </summary>
    public void Setup(Rune rune, Transform parent)
    {
        if (rune == null)
            return;

        this._item = null;
        this._isInvenItem = false;
        this.Setup(rune._Code, 1, parent);
    }

    /// <summary>
    /// Pets pass their count as the amount; SetIconImage shows the piece mark when that count is
    /// above zero.
    /// </summary>
    public void Setup(UIPetIcon pet, Transform parent)
    {
        if (pet == null)
            return;

        this._item = null;
        this._isInvenItem = false;
        this.Setup(pet._petCode, pet._count, parent);
    }

    public void SetCmdClose(CmdClose cmd)
    {
        _cmdClose = cmd;
    }

    public void SetUIType(eUI_TYPE t)
    {
        _uiType = t;
    }

    /// <summary>
    /// With no parent the panel stays where it is; otherwise it moves under the parent.
    /// </summary>
    private void SetTransform()
    {
        if (_parent != null)
        {
            Vector3 pos = transform.localPosition;
            // pos was read before reparenting, so the panel keeps its old local x and y under the
            // new parent while z is forced to DepthMovement (-500).
            transform.parent = _parent;
            pos.z = DepthMovement;
            transform.localPosition = pos;
        }
    }

    /// <summary>
    /// Sets both equipment flags from the item; with no item both become false, which makes every
    /// equipment-only section hide itself.
    /// </summary>
    private void SetEquipedItem()
    {
        if (this._item == null)
        {
            this._isEquipmentItem = false;
            this._isEquipedItem = false;

            return;
        }

        // The table flag decides equipment status; the equipped flag is only read when the object
        // really is an EquipmentItem.
        this._isEquipmentItem = this._item._ItemTableInfo.IsEquipmentItem;

        if (this._isEquipmentItem)
        {
            var equipmentItem = this._item as EquipmentItem;
            if (equipmentItem != null)
            {
                this._isEquipedItem = equipmentItem.IsEquiped;
            }
        }
        else
            this._isEquipedItem = false;
    }
    /// <summary>
    /// Picks the background animation: key 1 for an equipped item, key 0 otherwise. Without an item
    /// the background animation is not changed.
    /// </summary>
    private void SetItemSkin()
    {
        if (this._item == null)
            return;

        this._imgBg.PlayAnim(this._isEquipedItem ? EquipedItemAnimKey : UnEquipedItemAnimKey);
    }

    //! 지우진마라. 아이템 옵션비교할때 쓸수도 있으니..
    public void SetItemCompare(EquipmentItem item)
    {
        // Compare marks show only when this tooltip holds an EquipmentItem and a second item is
        // given; the header mark and every option slot mark follow the same flag.
        bool isCompareItem = this._item != null && this._item is EquipmentItem && item != null;


        this._imgStatusCompare.gameObject.SetActive(isCompareItem);
        if (this._options != null)
        {
            for (int i = 0; i < this._options.Length; ++i)
            {
                this._options[i]._imgCompare.gameObject.SetActive(isCompareItem);
            }
        }
    }

    //! 아이템 이미지(아이콘) 세팅
    private void SetIconImage(int code, int cnt)
    {
        // Used for runes and pets, where only a table code and count exist; the icon helper
        // decides the icon type from the code.
        this._itemContainer.gameObject.SetActive(true);

        this._uiIcon.SetData(code, cnt);

        if (this._uiIcon.GetIconType() == eIconType.eItem)
            this._uiIcon._uiItem.SetEquipMarkAble(true);

        // A positive count turns on the pet piece mark; a count of zero or less turns it off.
        if (this._uiIcon.GetIconType() == eIconType.ePet)
            this._uiIcon._uiPet.SetPetPieceMark(cnt > 0 ? true : false);
    }
    private void SetIconImage(ItemBase item)
    {
        // Real items fill the icon straight from the ItemBase, so amount and equip marks come from
        // the item itself.
        this._itemContainer.gameObject.SetActive(true);
        this._uiIcon.SetData(item);
    }

    //! 아이템 이름 세팅
    private void SetItemName()
    {
        // The name is built into a StringBuilder so an enchant suffix can be appended; with
        // neither an item nor a positive code the text ends up empty.
        this._txtItemName.gameObject.SetActive(true);
        StringBuilder sb = new StringBuilder();

        if (this._item != null)
        {
            sb.Append(_item._ItemTableInfo.ItemName);

            if (this._item._ItemTableInfo.SortType == (int)Item.eType.EQUIP)
            {
                EquipmentItem equipItem = this._item as EquipmentItem;
                // Enchant level is appended right after the name, so level 3 turns "Name" into
                // "Name+3"; level 0 adds nothing.
                if (equipItem._EnchantLevel > 0)
                {
                    sb.Append("+");
                    sb.Append(equipItem._EnchantLevel);
                }
            }

            // Only real items get a grade colour; code-only names keep the label's current colour.
            this._txtItemName.SetColor(this._item._ItemTableInfo.GradeColor());
        }
        else if (this._iconCode > 0)
        {
            // Code-only entries look up their name code in the data table and localise it.
            int nameCode = (int)OBTARIX.DataTable.Instance.GetData(_iconCode, "name_code");
            sb.Append(LocalizationUtil.GetName(nameCode));
        }

        this._txtItemName.Text = sb.ToString();
    }

    //! 장비타입, 아이템 등급세팅
    private void SetItemGrade()
    {
        // Grade and part text exist only for real items, and runes and pets hide the label.
        if (this._item == null)
        {
            this._txtGrade.gameObject.SetActive(false);
            return;
        }

        this._txtGrade.gameObject.SetActive(true);
        // Grade name and part name are joined with a single space character.
        this._txtGrade.Text = this._item._ItemTableInfo.GradeName + ' ' + this._item._ItemTableInfo.EquipPartsName;
    }

    //! 아이템 스테이터스 세팅
    private void SetItemStatus()
    {
        // Status text is shown only for equipment and filled from the item's own stats.
        this._txtStatus.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        EquipmentItem item = this._item as EquipmentItem;

        StringBuilder sb = new StringBuilder();
        sb.Append("[#E8E274]");

        string value = string.Empty;
        int nameCode = 0;

        // Weapons show "min~max", for example 10 and 15 give "10~15"; armour shows its defence.
        // Any other status code leaves no label and an empty value after the colour tags.
        switch (item._ItemTableInfo.StatusCode)
        {
            case ObjectStatusType.Weapon_AtkBasic:
                nameCode = 920204101; //공격력
                value = item._OffenseMin + "~" + item._OffenseMax;
                break;

            case ObjectStatusType.Armor_Def:
                nameCode = 920204103; //방어력
                value = item._Defense.ToString();
                break;
        }

        // The label is added only when a case above set a positive text code.
        if (0 < nameCode)
            sb.Append(LocalizationUtil.GetMent(nameCode));

        sb.Append(" [#FFFFFF]");
        sb.Append(value);

        this._txtStatus.Text = sb.ToString();
    }

    //! 레벨 세팅
    private void SetItemLevel()
    {
        // Equipment only; the label text gets the item level put into its placeholder.
        this._txtLevel.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        EquipmentItem item = this._item as EquipmentItem;
        StringBuilder sb = new StringBuilder();
        sb.Append("[#E8E274]");
        sb.Append(LocalizationUtil.GetMent(920204123));
        sb.Append(" [#FFFFFF]");
        this._txtLevel.Text = GameUtil.InsertName(sb.ToString(), new string[] { item._Level.ToString() });

        // Adjusts the level label's sprite text using the two sizes given here.
        GameUtil.AutoChangeSpriteText(this._txtLevel, 56f, 24f);
    }

    //! 경험치 세팅
    private void SetItemExp()
    {
        //경험치관련된건 보이지 않게 해달라는 기획의 요청

        this._txtExp.gameObject.SetActive(_isEquipmentItem);
        this._imgExpBg.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        EquipmentItem item = this._item as EquipmentItem;

        if (item == null)
            return;

        if (item._Level >= item._ItemTableInfo.MaxLevel)
        {
            this._txtExp.Text = LocalizationUtil.GetMent(920201002);
            this._progressExp.Value = 1.0f;
            this._imgMaxBg.gameObject.SetActive(true);
        }
        else
        {
            int current = item.CurrentNeedExp;
            int max = item.NextNeedExp;

            this._txtExp.Text = current + "/" + max;
            float ratio = (float)current / (float)max;
            this._progressExp.Value = ratio;
            this._imgMaxBg.gameObject.SetActive(false);

        }
    }

    //! 진화 최대 세팅
    private void SetItemMaxRank()
    {
        // Equipment only; the shown value is the rank name of the item's final evolution form.
        this._txtMaxEvolve.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        EquipmentItem item = this._item as EquipmentItem;

        // A temporary EquipmentItem is built from the max-rank code only to read that item's rank
        // name from its table info.
        int rankItemCode = item._ItemTableInfo.MaxRankItemCode;
        EquipmentItem rankItem = new EquipmentItem(rankItemCode);

        string goalMent = LocalizationUtil.GetMent(920204116);
        StringBuilder sb = new StringBuilder();
        sb.Append("[#E8E274]");
        sb.Append(goalMent);
        sb.Append(" [#FFFFFF]");
        sb.Append(rankItem._ItemTableInfo.GetRank.Name);

        this._txtMaxEvolve.Text = sb.ToString();
    }

    //! 옵션 세팅
    private void SetItemOptions()
    {
        // Equipment only; each of the five slots falls into one of three zones by index.
        this._optionContainer.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        EquipmentItem item = this._item as EquipmentItem;

        int maxOptionCount = item._ItemTableInfo.MaxOptionCount;
        int openOptionCount = item._ItemTableInfo.OptionCount;
        int hasOptionCount = item.GetOptionCount();

        // Below the open count a slot is active; between open and max it is shown greyed; from max
        // upward it is hidden. Example: max 4, open 2, held 3 gives slots 0–1 active, slot 2
        // greyed with its option, slot 3 greyed and empty, slot 4 hidden.
        for (int i = 0; i < _options.Length; ++i)
        {
            if (i < openOptionCount)
            {
                // Slots from hasOptionCount upward show as empty. With 2 options held, slots 0
                // and 1 call GetOptionCode and slot 2 onward pass code 0.
                if (i >= hasOptionCount)
                {
                    _options[i].Disable(item, 0);
                }
                else
                {
                    int optionCode = item.GetOptionCode(i);
                    _options[i].Enable(item, optionCode);
                }
            }
            else if (i < maxOptionCount)
            {
                if (i >= hasOptionCount)
                {
                    _options[i].Disable(item, 0);
                }
                else
                {
                    int optionCode = item.GetOptionCode(i);
                    _options[i].Disable(item, optionCode);
                }
            }
            else
            {
                _options[i].SetActive(false);
            }
        }
    }

    //! 임시템에 대한 개수 
    private void SetTempItemCount()
    {
        // The held-count badge appears only on DROP_INFO tooltips for real items whose sort type
        // is OTHER; every other case leaves it hidden from SetItemButton.
        if (this._uiType != eUI_TYPE.DROP_INFO)
            return;

        if (this._item == null)
            return;

        if (_item._ItemTableInfo.SortType == (int)Item.eType.EQUIP)
            return;

        if (_item._ItemTableInfo.SortType != (int)Item.eType.OTHER)
            return;

        this._imgCountBG.gameObject.SetActive(true);

        // Looks the item up by table code among the hero's items, so the count is what the hero
        // already holds, or 0 when none is found.
        ItemBase item = ItemManager.instance.FindItem(CharacterManager.Instance._HeroSeq, this._item._ItemCode);

        int cnt = 0;

        if (item != null)
            cnt = item._Amount;

        this._txtCount.Text = GameUtil.InsertName(LocalizationUtil.GetMent(920204127), new string[] { cnt.ToString() });
    }


    //! 임시템에 대한 옵션 정보 
    private void SetTempItemOptions()
    {
        // Placeholder options for items outside the inventory: every slot below the table's
        // maximum shows the same placeholder text and the rest are hidden.
        this._optionContainer.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        EquipmentItem item = this._item as EquipmentItem;

        int maxOptionCount = item._ItemTableInfo.MaxOptionCount;

        for (int i = 0; i < _options.Length; ++i)
        {
            if (i < maxOptionCount)
            {
                _options[i].DisableTempItem();
            }
            else
            {
                _options[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Equipment hides its description; other items use their table description, and code-only
    /// entries use the description code from the data table.
    /// </summary>
    private void SetItemDescription()
    {
        if (this._item != null)
        {
            if (this._item._ItemTableInfo.SortType == (int)Item.eType.EQUIP)
            {
                // Equipment hides its description. Other items re-activate the object and set
                // the text.
                this._txtDescription.gameObject.SetActive(false);
            }
            else
            {
                this._txtDescription.gameObject.SetActive(true);
                this._txtDescription.Text = this._item._ItemTableInfo.Description;
            }
        }
        else if (this._iconCode > 0)
        {
            // With no item and no positive code the description is left as it was.
            this._txtDescription.gameObject.SetActive(true);
            int descCode = (int)OBTARIX.DataTable.Instance.GetData(_iconCode, "description_code");

            // Runes append their display value, with value type 1 shown as an integer ("+5") and
            // any other type as a float percentage ("+2.5%").
            if (_uiIcon.GetIconType() == eIconType.eRune)
            {
                int value_type = _uiIcon._uiRune._Rune.GetTableInfo().GetOptionValueType();

                if (value_type == 1)
                {
                    int value = RuneManager.Instance.GetDisplayOptionValue<int>(_uiIcon._uiRune._Rune);
                    this._txtDescription.Text = LocalizationUtil.GetMent(descCode) + " +" + value;
                }
                else
                {
                    float value = RuneManager.Instance.GetDisplayOptionValue<float>(_uiIcon._uiRune._Rune);
                    this._txtDescription.Text = LocalizationUtil.GetMent(descCode) + " +" + value + '%';
                }
            }
            else
            {
                this._txtDescription.Text = LocalizationUtil.GetMent(descCode);
            }
        }
    }

    //! for문 쓰고 싶은데 uitext의 세팅이 for문으로 돌리기 힘들듯
    private void SetItemPassiveOption()
    {
        // Fills the passive set box (index 0) for inventory equipment, showing each set step with
        // its value and whether the hero currently meets it.
        this._pieceOptions[0]._container.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        var container = _pieceOptions[0];

        EquipmentItem item = this._item as EquipmentItem;
        // Set option codes come from the item table, so every item of the same table entry lists
        // the same codes.
        List<int> optionCodes = this._item._ItemTableInfo.PassivePieceOptionCodes;

        container._txtTitle.SetText( (int)Protocol.Config.TEXT_920204117 );

        // An empty list shows the empty message and hides all option lines, then stops.
        if (optionCodes.Count <= 0)
        {
            container._txtEmptyMent.gameObject.SetActive(true);
            container._txtEmptyMent.SetText((int)Protocol.Config.TEXT_920204119);
            for (int i = 0; i < container._txtOptions.Length; ++i)
            {
                container._txtOptions[i].gameObject.SetActive(false);
            }

            return;
        }

        // Option lines hidden by an earlier empty-set tooltip are re-activated here, because
        // the container is reused.
        container.ShowOptionLines(optionCodes.Count);

        StringBuilder sb = new StringBuilder();
        int setCount;

        // Per-set info for the hero is requested from the item manager; when it is null every line
        // is drawn dim with values from the item.
        List<Constants.PassiveOptionInfo> passiveOptionInfo = ItemManager.instance.GetPassiveOptionInfo(CharacterManager.Instance._HeroSeq, item);
        float option_value = 0;

        if (passiveOptionInfo == null)
        {
            for (int i = 0; i < optionCodes.Count; ++i)
            {
                // Each line stands for a set step of two pieces, so i = 0, 1, 2 give 2, 4 and 6.
                setCount = (i + 1) * 2;

                // RGB 173, 169, 145 is the dim colour for an unmet or unknown set step; met steps
                // use green elsewhere.
                container._txtOptions[i].SetFontColor(173, 169, 145);

                option_value = item.GetOptionValue( optionCodes[i] );

                // Values are scaled by 100 only when positive and the option's buff value type is
                // 2, so 0.05 is shown as 5.
                if ( option_value > 0f )
                {
                    EquipItemOption option = new EquipItemOption( optionCodes[i] );

                    if ( option.GetBuffValueType == 2 )
                        option_value *= 100f;
                }

                // The step count and the option name, with its value filled in, go into the set
                // line template; a second text follows on the same line.
                sb.Append(GameUtil.InsertName(LocalizationUtil.GetMent(920204118),
                    new string[] { setCount.ToString(), GameUtil.InsertName(LocalizationUtil.FindName(optionCodes[i]), new string[] { option_value.ToString() }) }));

                sb.Append(LocalizationUtil.GetMent(921001085));

                container._txtOptions[i].Text = sb.ToString();

                // The builder is reset after each line so lines do not accumulate.
                sb.Length = 0;
            }
        }
        else
        {
            // Here the loop runs over the returned info list rather than the table codes, and
            // _count_lack picks dim or green per step.
            for (int i = 0; i < passiveOptionInfo.Count; ++i)
            {
                setCount = (i + 1) * 2;

                if (passiveOptionInfo[i]._count_lack == true)
                {
                    container._txtOptions[i].SetFontColor(173, 169, 145);
                }
                else
                {
                    container._txtOptions[i].SetFontColor(0, 255, 0);
                }

                option_value = passiveOptionInfo[i]._def_value;


                if ( option_value > 0f )
                {
                    EquipItemOption option = new EquipItemOption(optionCodes[i]);

                    if ( option.GetBuffValueType == 2 )
                        option_value *= 100f;
                }

                sb.Append(GameUtil.InsertName(LocalizationUtil.GetMent(920204118),
                    new string[] { setCount.ToString(), GameUtil.InsertName(LocalizationUtil.FindName(passiveOptionInfo[i]._option_code), new string[] { option_value.ToString() }) }));

                sb.Append(LocalizationUtil.GetMent(921001085));

                container._txtOptions[i].Text = sb.ToString();

                sb.Length = 0;
            }
        }
    }

    private void SetTempItemPassiveOption()
    {
        // Placeholder version for equipment outside the inventory: step counts and names only, no
        // values and always dim.
        this._pieceOptions[0]._container.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        var container = _pieceOptions[0];

        EquipmentItem item = this._item as EquipmentItem;
        List<int> optionCodes = this._item._ItemTableInfo.PassivePieceOptionCodes;

        container._txtTitle.SetText((int)Protocol.Config.TEXT_920204117);

        if (optionCodes.Count <= 0)
        {
            container._txtEmptyMent.gameObject.SetActive(true);
            container._txtEmptyMent.SetText((int)Protocol.Config.TEXT_920204119);
            for (int i = 0; i < container._txtOptions.Length; ++i)
            {
                container._txtOptions[i].gameObject.SetActive(false);
            }

            return;
        }

        container.ShowOptionLines(optionCodes.Count);

        StringBuilder sb = new StringBuilder();
        int setCount;

        for (int i = 0; i < optionCodes.Count; ++i)
        {
            setCount = (i + 1) * 2;
            container._txtOptions[i].SetFontColor(173, 169, 145);
            string name = LocalizationUtil.FindName(optionCodes[i]);

            // The name is cut before its first '+', so "ABC+XYZ" becomes "ABC"; a '+' in position
            // 0 or none at all keeps the whole name.
            int index = name.IndexOf('+');

            if (index > 0)
            {
                name = name.Substring(0, index);
            }

            sb.Append(GameUtil.InsertName(LocalizationUtil.GetMent(920204118), new string[] { setCount.ToString(), name }));
            container._txtOptions[i].Text = sb.ToString();

            sb.Length = 0;
        }
    }


    private void SetItemActiveOption()
    {
        // Active set box (index 1): names only, without step counts or values, coloured by whether
        // each step is met.
        this._pieceOptions[1]._container.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        var container = _pieceOptions[1];

        EquipmentItem item = this._item as EquipmentItem;
        var optionCodes = item._ItemTableInfo.ActivePieceOptionCodes;

        container._txtTitle.SetText(920204120);

        // An empty active list shows its own empty message and hides every option line.
        if (optionCodes.Count <= 0)
        {
            container._txtEmptyMent.gameObject.SetActive(true);
            container._txtEmptyMent.SetText(920204122);

            for (int i = 0; i < container._txtOptions.Length; ++i)
            {
                container._txtOptions[i].gameObject.SetActive(false);
            }

            return;
        }

        container.ShowOptionLines(optionCodes.Count);

        // When the item manager returns null for the hero's active set info, every line is drawn
        // dim from the table codes.
        var activeOptionInfo = ItemManager.instance.GetActiveOptionInfo(CharacterManager.Instance._HeroSeq, item);

        if (activeOptionInfo == null)
        {
            for (int i = 0; i < optionCodes.Count; ++i)
            {
                container._txtOptions[i].SetFontColor(173, 169, 145);
                container._txtOptions[i].Text = LocalizationUtil.FindName(optionCodes[i]);
            }
        }
        else
        {
            // Lines follow the returned list, green when the step is met and dim when _count_lack
            // is set.
            for (int i = 0; i < activeOptionInfo.Count; ++i)
            {
                if (activeOptionInfo[i]._count_lack == true)
                {
                    container._txtOptions[i].SetFontColor(173, 169, 145);
                }
                else
                {
                    container._txtOptions[i].SetFontColor(0, 255, 0);
                }

                container._txtOptions[i].Text = LocalizationUtil.FindName(activeOptionInfo[i]._option_code);
            }
        }
    }

    private void SetTempItemActiveOption()
    {
        // Placeholder active set box: every listed name, always dim.
        this._pieceOptions[1]._container.gameObject.SetActive(_isEquipmentItem);

        if (!this._isEquipmentItem)
            return;

        var container = _pieceOptions[1];

        EquipmentItem item = this._item as EquipmentItem;
        var optionCodes = item._ItemTableInfo.ActivePieceOptionCodes;

        container._txtTitle.SetText(920204120);

        if (optionCodes.Count <= 0)
        {
            container._txtEmptyMent.gameObject.SetActive(true);
            container._txtEmptyMent.SetText(920204122);

            for (int i = 0; i < container._txtOptions.Length; ++i)
            {
                container._txtOptions[i].gameObject.SetActive(false);
            }

            return;
        }

        container.ShowOptionLines(optionCodes.Count);

        for (int i = 0; i < optionCodes.Count; ++i)
        {
            container._txtOptions[i].SetFontColor(173, 169, 145);
            container._txtOptions[i].Text = LocalizationUtil.FindName(optionCodes[i]);
        }
    }

    /// <summary>
    /// Class text is hidden for equipment and shown for other entries only when the data table has
    /// a positive type name code for _iconCode.
    /// </summary>
    private void SetItemClass()
    {
        if (_isEquipmentItem)
        {
            this._txtClass.gameObject.SetActive(false);
            return;
        }

        this._txtClass.gameObject.SetActive(true);

        // Missing data hides the label instead of trying to read an absent field.
        if (!OBTARIX.DataTable.Instance.HasData(_iconCode, "type_name_code"))
        {
            this._txtClass.gameObject.SetActive(false);
            return;
        }

        int typeNameCode = (int)OBTARIX.DataTable.Instance.GetData(_iconCode, "type_name_code");

        if (typeNameCode <= 0)
            this._txtClass.gameObject.SetActive(false);
        else
            this._txtClass.SetText(typeNameCode);
    }

    /// <summary>
    /// Equipment hides the price; other entries show either the sell price or a not-sellable
    /// message.
    /// </summary>
    private void SetItemSellPrice()
    {
        if (_isEquipmentItem)
        {
            this._txtSellPrice.gameObject.SetActive(false);
            return;
        }

        this._txtSellPrice.gameObject.SetActive(true);

        // Runes and pets have no _item and so always fall to the not-sellable message.
        if (this._item != null && this._item._ItemTableInfo.SellAble)
        {
            // The "00" format pads to at least two digits, so 5 shows as "05" and 120 stays "120";
            // the text is drawn gold.
            this._txtSellPrice.Text = string.Format("{0} {1}", LocalizationUtil.GetMent(920204110), this._item._ItemTableInfo.SellPrice.ToString("00"));

            this._txtSellPrice.SetFontColor(245, 205, 109);
        }
        else
        {
            // The not-sellable message is drawn in red (255, 41, 41).
            this._txtSellPrice.Text = LocalizationUtil.GetMent(920204115);

            this._txtSellPrice.SetFontColor(255, 41, 41);
        }
    }

    /// <summary>
    /// Only for DAILY_SHOP: turns the Equip slot into a buy button, reading the current shop, slot,
    /// code and price from DailyShopManager.
    /// </summary>
    private void SetDailyShopInfo()
    {
        if (this._uiType != eUI_TYPE.DAILY_SHOP)
            return;

        int shopType = DailyShopManager.Instance._curShop;
        int idx = DailyShopManager.Instance._curIdx;
        // Purchase state decides whether the button gets the buy callback and price label or only
        // a text label.
        bool isBuy = DailyShopManager.Instance.IsBuy((DailyShopManager.eSHOP_TYPE)shopType, idx);
        string btnText = string.Empty;
        ButtonType btnType = ButtonType.Equip;
        int shopCode = DailyShopManager.Instance._curCode;
        int moneyType = ShopDataTable.GetData(shopCode).GetPriceMoneyType;
        // The player's amount of the shop's price currency, used to colour the price.
        int money = DailyShopManager.Instance.GetMyProperty((Constants.RewardType)moneyType);

        if (!isBuy)
        {
            _bottomBtns[(int)btnType].SetInputCallback(DailyShopManager.Instance._buyCmd);
            btnText = DailyShopManager.Instance._curPrice.ToString();

            // A price above the held amount turns the label red, for example price 300 with 250
            // held; 200 with 250 held stays white.
            if (DailyShopManager.Instance._curPrice > money)
            {
                _bottomBtns[(int)btnType]._txt.SetFontColor(255, 44, 44);
            }
            else
            {
                _bottomBtns[(int)btnType]._txt.SetFontColor(255, 255, 255);
            }
        }
        else
        {
            btnText = LocalizationUtil.GetMent(920242010);
        }

        // The buy button is switched on here on both paths with its label and colour set.
        _bottomBtns[(int)btnType].SetActive(true, btnText);

        // Only an unbought entry gets a currency icon; SetIcon plays animation moneyType - 1, so
        // money type 1 plays frame 0.
        if (!isBuy)
            _bottomBtns[(int)btnType].SetIcon(moneyType - 1);
    }

    /// <summary>
    /// Resets the bottom area to nothing shown, which all later button setters build on.
    /// </summary>
    private void SetItemButton()
    {
        for (int i = 0; i < _bottomBtns.Length; ++i)
        {
            this._bottomBtns[i].SetActive(false);
        }

        this._imgCountBG.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the button and replaces its callback; a textCode of 0 keeps the button's current
    /// label.
    /// </summary>
    private void SetButtonActive(ButtonType type, bool active, int textCode, EZInputDelegate callback)
    {
        this._bottomBtns[(int)type].SetActive(true, textCode);
        this._bottomBtns[(int)type].SetInputCallback(callback);
    }

    private void SetForm()
    {
        SetFormUIBag();
    }

    /// <summary>
    /// Bag buttons need the UIBag that opened the tooltip, found on the parent itself or on a child
    /// named "UIBag"; without it no buttons are added.
    /// </summary>
    private void SetFormUIBag()
    {
        if (_parent == null)
        {
            return;
        }

        var uiBag = this._parent.GetComponent<UIBag>();

        if (uiBag == null)
        {
            var uiBagObj = this._parent.FindChild("UIBag");

            if (uiBagObj == null)
                return;

            uiBag = uiBagObj.GetComponent<UIBag>();
        }

        // Buttons depend on which screen the bag is serving; other bag states add none.
        switch (uiBag._curBagState)
        {
            case UIBag.BagState.UICharacterState:
                {
                    var uiCharacterState = uiBag._parent.GetComponent<UICharacterState>();

                    // While the character screen shows storage, no action buttons are added.
                    if (uiCharacterState._curState == UICharacterState.LeftState.ShowStorage)
                        return;

                    // Any sellable item gets Sell, whatever else is added below.
                    if (this._item._ItemTableInfo.SellAble)
                    {
                        SetButtonActive(ButtonType.Sell, true, 0, OnClickSell);
                    }

                    // Equipment always gets the upgrade row, and unequipped equipable items also
                    // get Equip.
                    if (_isEquipmentItem)
                    {
                        if (this._isEquipedItem)
                        {
                            //착용중인 장비는 강화만 가능
                            SetBtnUpgrade();
                        }
                        else
                        {
                            SetBtnUpgrade();

                            if (this._item._ItemTableInfo.IsEquipable())
                            {
                                SetButtonActive(ButtonType.Equip, true, 920204301, OnClickEquip);
                            }
                        }
                    }
                    else
                    {
                        // Items of sort type OTHER get a Use button that runs shard item creation
                        // rather than item use.
                        if (_item._ItemTableInfo.SortType == (int)Item.eType.OTHER)
                        {
                            //조각형
                            SetButtonActive(ButtonType.Use, true, 920204319, OnClickCreate);
                        }
                        else
                        {
                            Constants.ConsumableType consumableType = _item._ItemTableInfo.UseType;

                            // Consumables marked NotUsed get no Use button.
                            if (consumableType == Constants.ConsumableType.NotUsed) //아무것도모르는탬이면할필요없지않을까
                                return;

                            // Only consumable types up to OpenBox (the last usable one) get a Use button.
                            if (consumableType > Constants.ConsumableType.OpenBox) //코스튬 팩 => 무조건 Constants.ConsumableType.CostumePack
                                return;

                            SetButtonActive(ButtonType.Use, true, 0, OnClickUse);
                        }
                    }
                }
                break;

            // In the transfer screen only equipment gets a button, and the Long slot is used.
            case UIBag.BagState.UIEquipTransfer:
                {
                    if (!this._item._ItemTableInfo.IsEquipmentItem)
                        return;

                    // For EQUIP_TRANSFER tooltips or items the bag already has checked, the button
                    // removes the item; otherwise it registers it.
                    if (_uiType == eUI_TYPE.EQUIP_TRANSFER || uiBag.IsCheckItem(this._item) == true)
                    {
                        SetButtonActive(ButtonType.Long, true, 920292013, OnClickUnResistTransfer);
                    }
                    else
                    {
                        SetButtonActive(ButtonType.Long, true, 920292008, OnClickResistTransfer);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// All four upgrade buttons are shown only for inventory equipment; each starts disabled and
    /// its own check below may enable it.
    /// </summary>
    private void SetBtnUpgrade()
    {
        bool isEnabled = true;

        if (this._isEquipmentItem == false)
            isEnabled = false;

        if (this._isInvenItem == false)
            isEnabled = false;

        for (int i = 0; i < (int)eBTN_UPGRADE.Max; ++i)
        {
            this._btnUpgrades[i].gameObject.SetActive(isEnabled);
            this._btnUpgrades[i].controlIsEnabled = false;
        }

        // A non-EquipmentItem object leaves all four buttons disabled.
        EquipmentItem item = this._item as EquipmentItem;

        if (isEnabled == false || item == null)
            return;

        SetBtnLevelup(item);
        SetBtnEvolution(item);
        SetBtnEnchant(item);
        SetBtnOptionChange(item);
    }

    //! 레벨업 가능 체크
    private void SetBtnLevelup(EquipmentItem equip)
    {
        // Level up needs a composable item below both the hero's normal level and the item's max
        // level, and the content must be unlocked.
        bool isEnabled = true;

        if (equip._ItemTableInfo.ComposeAble == false)
            isEnabled = false;

        // Example: hero level 30 with an item at level 30 disables level up.
        if (equip._Level >= CharacterManager.Instance._Hero._Info.GetLevel(LevelType.Normal))
            isEnabled = false;

        if (equip._Level >= this._item._ItemTableInfo.MaxLevel)
            isEnabled = false;

        if (ContentsExcuteManager.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.LevelUpItem))
            isEnabled = false;

        this._btnUpgrades[(int)eBTN_UPGRADE.LevelUp].controlIsEnabled = isEnabled;

        if (isEnabled == false)
            return;

        // An enabled button with the item below the hero's level gets a badge at local offset (30,
        // 25, -10).
        if (equip._Level < CharacterManager.Instance._Hero._Info.GetLevel(LevelType.Normal))
            UIImgNewBadge.Create(this._btnUpgrades[(int)eBTN_UPGRADE.LevelUp].transform, new Vector3(30, 25, -10));
    }

    //! 진화 가능 체크
    private void SetBtnEvolution(EquipmentItem equip)
    {
        // Evolution needs a composable item with a positive evolve target code and the content
        // unlocked.
        bool isEnabled = true;

        if (equip._ItemTableInfo.ComposeAble == false)
            isEnabled = false;

        if (equip._ItemTableInfo.GetEvolveItemCode <= 0)
            isEnabled = false;

        if (ContentsExcuteManager.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.EvolutionItem))
            isEnabled = false;

        this._btnUpgrades[(int)eBTN_UPGRADE.Evolution].controlIsEnabled = isEnabled;

        if (isEnabled == false)
            return;

        // The badge appears only when the evolve controller reports that this item can evolve now.
        if (ItemManager.instance._EvolveEquipController.IsEvolutionAble( equip ) )
            UIImgNewBadge.Create(this._btnUpgrades[(int)eBTN_UPGRADE.Evolution].transform, new Vector3(30, 25, -10));
    }

    //! 강화 가능 체크
    private void SetBtnEnchant(EquipmentItem equip)
    {
        // Enchant needs an enchantable item below its max enchant level and the content unlocked.
        bool isEnabled = true;

        if (equip._ItemTableInfo.EnchantAble == false)
            isEnabled = false;

        // Example: max enchant 10 and current 10 disables the button.
        if (equip._EnchantLevel >= equip._ItemTableInfo.MaxEnchant())
            isEnabled = false;

        if (ContentsExcuteManager.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.EnchantItem))
            isEnabled = false;

        this._btnUpgrades[(int)eBTN_UPGRADE.Enchant].controlIsEnabled = isEnabled;
    }

    //! 옵션 변경 가능 체크
    private void SetBtnOptionChange(EquipmentItem equip)
    {
        // Option change needs at least one held option and the content unlocked.
        bool isEnabled = true;

        if (equip.GetOptionCount() <= 0)
            isEnabled = false;

        if (ContentsExcuteManager.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.ChangeOptionItem))
            isEnabled = false;

        this._btnUpgrades[(int)eBTN_UPGRADE.OptionChange].controlIsEnabled = isEnabled;
    }

    private void OnClickCreate(ref POINTER_INFO ptr)
    {
        // Every click handler acts only on the NO_MOVE event and returns on any other pointer
        // event.
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // The item goes to the content executor as the only argument of the shard creation
        // content.
        ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.MakeShardeItem, null, null, new object[] { _item });
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        // While the tooltip manager reports a lock, close clicks are ignored.
        if (TooltipManager.Instance.IsLock())
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        this.Close();
    }

    /// <summary>
    /// Requests an equipment change for the item on the server and closes when the reply arrives.
    /// </summary>
    private void OnClickEquip(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);


        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.effect_accept);

        // No parent means no request is sent and the panel stays open.
        if (this._parent == null)
            return;

        // 장비 장착 명령
        ProtocolManager.Instance.itemProtocol.RequestCharacterEquipChange(_item._ItemIdx, (bool res) =>
        {
            // The panel closes on any reply; the result flag is not checked here.
            this.Close();
        });
    }

    /// <summary>
    /// Removes the item from the transfer screen, found on the parent or on its parent, then
    /// closes.
    /// </summary>
    private void OnClickUnResistTransfer(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        EquipmentItem item = this._item as EquipmentItem;

        // Both parent and grandparent must exist even when the parent alone holds the transfer
        // screen.
        if (this._parent == null || this._parent.parent == null)
            return;

        var uiEquipTransfer = this._parent.GetComponent<UIEquipTransfer>();

        if (uiEquipTransfer == null)
        {
            uiEquipTransfer = this._parent.parent.GetComponent<UIEquipTransfer>();
        }

        if (uiEquipTransfer == null)
            return;

        uiEquipTransfer.ClearSlot(item);

        this.Close();
    }

    /// <summary>
    /// Registers the item in the transfer screen on the grandparent, then closes.
    /// </summary>
    private void OnClickResistTransfer(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        EquipmentItem item = this._item as EquipmentItem;

        if ((this._parent == null) || (this._parent.parent == null))
            return;

        var uiEquipTransfer = this._parent.parent.GetComponent<UIEquipTransfer>();

        if (uiEquipTransfer == null)
            return;

        // An equipped item with no material yet set is refused with a system popup instead of
        // being registered.
        if ( uiEquipTransfer.IsSetMaterial() == false && item.IsEquiped == true )
        {
            UISystemPopUp.Show(new SystemPopupInfo(920847006, null, UISystemPopUp.ButtonTextCode.OK), false);
        }
        else
        {
            uiEquipTransfer.SetData(item);
        }

        // Closes after either the popup or the registration.
        this.Close();
    }

    //아이템 사용하기 => _item 사용
    private void OnClickUse(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // The item is used on the hero's actor, and the tooltip stays open afterwards.
        _item.UseItem(CharacterManager.Instance._Hero._ActorRoot);
    }

    private void OnClickSell(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Selling is handed to UICount with the item; the tooltip stays open.
        UICount.Sell(this._item);
    }

    //! 레벨업 시도
    private void OnClickLevelUp(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        // Each upgrade click passes the item's serial code as the only argument of its content
        // type.
        ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.LevelUpItem, null, null, new object[] { (this._item as EquipmentItem)._ItemSerialCode});
    }

    //! 진화 시도
    private void OnClickEvolution(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EvolutionItem, null, null, new object[] { (this._item as EquipmentItem)._ItemSerialCode});
    }

    //! 강화 시도
    private void OnClickEnchant(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EnchantItem, null, null, new object[] { (this._item as EquipmentItem)._ItemSerialCode});
    }

    //! 옵션 변경 시도
    private void OnClickOptionChange(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.NO_MOVE)
            return;

        UIManager.instance.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ChangeOptionItem, null, null, new object[] { (this._item as EquipmentItem)._ItemSerialCode });
    }

    /// <summary>
    /// Clears the global close hook so it no longer refers to this destroyed panel.
    /// </summary>
    protected void OnDestroy()
    {
        UIManager.instance._tooltipClose = null;
    }

    /// <summary>
    /// Widget references for one option slot: frame animation, text and compare mark.
    /// </summary>
    private struct UIOption
    {
        public Transform _container;
        public PackedSprite _imgActive;
        public UIText _txt;
        public PackedSprite _imgCompare;

        public UIOption(Transform container)
        {
            this._container = container;
            this._imgActive = FindChildComponent<PackedSprite>(this._container, "_imgActive");
            this._txt = FindChildComponent<UIText>(this._container, "_txt");
            this._imgCompare = FindChildComponent<PackedSprite>(this._container, "_imgCompare");
        }

        /// <summary>
        /// Same colour as the dim set-line RGB 173, 169, 145 (173/255 ≈ 0.6784).
        /// </summary>
        readonly static Color disableTextColor = new Color(0.6784f, 0.6627f, 0.5686f);

        /// <summary>
        /// Greyed slot: frame animation 0 and grey text with the option value filled in.
        /// </summary>
        public void Disable(EquipmentItem target, int optionCode)
        {
            this._container.gameObject.SetActive(true);
            this._imgActive.PlayAnim(0);

            // A code of 0 or less shows the empty greyed slot and leaves the text unchanged.
            if (optionCode <= 0)
                return;

            var itemOption = new EquipItemOption(optionCode);

            float optionValue = target.GetOptionValue(optionCode);
            
            // Options of buff value type 2 are shown times 100, so 0.12 is shown as 12.
            if ( itemOption.GetBuffValueType == 2 )
                optionValue *= 100f;

            StringBuilder sb = new StringBuilder();
            sb.Append("[#959595]"); //transparent
            sb.Append(GameUtil.InsertName(itemOption.GetName, new string[] { optionValue.ToString() }));

            this._txt.Text = sb.ToString();
        }

        /// <summary>
        /// Active slot: frame animation 1, the text coloured by the option's grade.
        /// </summary>
        public void Enable(EquipmentItem target, int optionCode)
        {
            this._container.gameObject.SetActive(true);
            this._imgActive.PlayAnim(1);

            if (optionCode <= 0)
                return;

            var itemOption = new EquipItemOption(optionCode);

            float optionValue = target.GetOptionValue(optionCode);
            
            if ( itemOption.GetBuffValueType == 2 )
                optionValue *= 100f;

            StringBuilder sb = new StringBuilder();
            sb.Append(GameUtil.OptionGradeColor(itemOption.Grade));
            sb.Append(GameUtil.InsertName(itemOption.GetName, new string[] { optionValue.ToString() }));

            this._txt.Text = sb.ToString();
        }

        /// <summary>
        /// Placeholder slot for items outside the inventory: greyed frame and one fixed text.
        /// </summary>
        public void DisableTempItem()
        {
            this._container.gameObject.SetActive(true);
            this._imgActive.PlayAnim(0);

            // The Color's text form, RGBA(r, g, b, a), is the colour tag, as ChatUtil.DeleteColorTag
            // expects of chat lines.
            this._txt.Text = disableTextColor + LocalizationUtil.GetMent(920204126);
        }

        /// <summary>
        /// Greyed slot showing the option name cut before its first '+', without a value.
        /// </summary>
        public void EnableTempItem(EquipmentItem target, int optionCode)
        {
            this._container.gameObject.SetActive(true);
            this._imgActive.PlayAnim(0);

            if (optionCode <= 0)
                return;

            var itemOption = new EquipItemOption(optionCode);
            string ment = itemOption.GetName;

            int index = ment.IndexOf('+');

            if (index > 0)
            {
                ment = ment.Substring(0, index);
            }

            this._txt.Text = disableTextColor + ment;
        }

        public void SetActive(bool active)
        {
            this._container.gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Widgets of one set box: background, title, three option lines and the empty-list message.
    /// </summary>
    private struct UIPieceOption
    {
        public Transform _container;
        public PackedSprite _imgBg;
        public UIText _txtTitle;
        public UIText[] _txtOptions;
        public UIText _txtEmptyMent;

        public UIPieceOption(Transform container)
        {
            this._container = container;
            this._imgBg = FindChildComponent<PackedSprite>(this._container, "_imgBg");
            this._txtTitle = FindChildComponent<UIText>(this._imgBg.transform, "_txtTitle");
            // Exactly SetPieceOptionCount lines, named "_txtOption0" to "_txtOption2" under the
            // box background.
            this._txtOptions = new UIText[SetPieceOptionCount];
            for (int i = 0; i < this._txtOptions.Length; ++i)
            {
                this._txtOptions[i] = FindChildComponent<UIText>(this._imgBg.transform, "_txtOption" + i);
            }

            this._txtEmptyMent = FindChildComponent<UIText>(this._imgBg.transform, "_txtEmptyMent");
        }

        /// <summary>
        /// Hides the empty message and shows the first count option lines again, since the
        /// container is reused after an empty set may have hidden them.
        /// </summary>
        public void ShowOptionLines(int count)
        {
            this._txtEmptyMent.gameObject.SetActive(false);
            for (int i = 0; i < this._txtOptions.Length && i < count; ++i)
            {
                this._txtOptions[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// One bottom button with its label and an optional currency icon.
    /// </summary>
    private struct UIBottomButton
    {
        public UIButton _btn;
        public UIText _txt;
        public PackedSprite _imgIcon;

        public UIBottomButton(Transform bottomContainer, ButtonType type)
        {
            // The child name comes from BottomButtonNames at the ButtonType index.
            string name = BottomButtonNames[(int)type];

            this._btn = FindChildComponent<UIButton>(bottomContainer, name);
            this._txt = FindChildComponent<UIText>(this._btn.transform, "_txt");
            this._imgIcon = FindChildComponent<PackedSprite>(this._btn.transform, "_imgIcon");

            // Buttons without an icon child skip hiding it; SetIcon checks the same case.
            if (this._imgIcon == null)
                return;

            this._imgIcon.gameObject.SetActive(false);
        }

        public void SetInputCallback(EZInputDelegate callback)
        {
            this._btn.SetInputDelegate(callback);
        }

        /// <summary>
        /// A code of 0 or less leaves the current label unchanged.
        /// </summary>
        public void SetActive(bool active, int code = 0)
        {
            this._btn.gameObject.SetActive(active);

            if (0 < code)
                this._txt.SetText(code);
        }

        /// <summary>
        /// The string overload always overwrites the label, even with an empty string.
        /// </summary>
        public void SetActive(bool active, string ment)
        {
            this._btn.gameObject.SetActive(active);

            this._txt.Text = ment;
        }

        /// <summary>
        /// Shows the icon and plays the given animation index.
        /// </summary>
        public void SetIcon(int idx)
        {
            if (this._imgIcon == null)
                return;

            this._imgIcon.gameObject.SetActive(true);
            this._imgIcon.PlayAnim(idx);
        }
    }

    /// <summary>
    /// Values double as indexes into _bottomBtns and BottomButtonNames; End is the count.
    /// </summary>
    private enum ButtonType
    {
        Long = 0,
        Equip,
        Sell,
        Use,
        End,
    }

    /// <summary>
    /// Passive is box 0 and Active box 1; End sizes _pieceOptions.
    /// </summary>
    private enum PieceOptionType
    {
        Passive = 0,
        Active,
        End,
    }

    //업그레이드 버튼 타입
    private enum eBTN_UPGRADE
    {
        /// <summary>
        /// Values index _btnUpgrades, BtnUpgradeNames and the callback array; Max is the count.
        /// </summary>
        LevelUp = 0,    //레벨업
        Evolution,      //진화
		Enchant,        //강화
		OptionChange,   //옵션 변경
		Max,
    }
}
