/*
 * Runs a screen that levels up one equipment item. The player picks an item from a bag panel and
 * chooses one of three step sizes. The screen then shows the item before and after the added
 * experience, with the powder and gold this costs, and sends a level-up request. Create builds the
 * container and Setup wires the icons, bag and title bar, then opens it. Item picks, step clicks,
 * server replies and re-activation all end in RefreshData. RefreshData applies the computed
 * experience to a clone of the selected item and redraws both halves and the costs. SetMaterial
 * writes the two enough-flags that gate the compose button and choose OnClickCompose's popup.
 */
using System;
using System.Text;
using UnityEngine;

public class UIEquipLevelUp : UIContainerBase {
    private BTButton _imgBg;

    private BTButton _imgBeforeBg;
    private PackedSprite _imgItemNameBg;
    private SpriteText _txtBeforeItemMent;
    private Transform _beforeItemIconContainer;
    private Transform _beforeItemInfoContainer;
    private SpriteText _txtItemName;
    private SpriteText _txtBeforeStatusName;
    private SpriteText _txtBeforeStatus;
    private SpriteText _txtBeforeLevelName;
    private SpriteText _txtBeforeLevel;
    private PackedSprite _imgBeforeExpBg;
    private UIProgressBar _progressBeforeExp;
    private SpriteText _txtBeforeExp;

    private PackedSprite _imgPlus;

    private BTButton _imgMiddleBg;
    private Transform _levelChoiseArrowContainer;
    private PackedSprite _imgLevelChoiseArrow;
    private PackedSprite _imgLevel1;
    private SpriteText _txtLevel1;
    private PackedSprite _imgLevel10;
    private SpriteText _txtLevel10;
    private PackedSprite _imgLevelMax;
    private SpriteText _txtLevelMax;
    private PackedSprite _imgUseMaterialBg;
    private PackedSprite _imgMaterial;
    private SpriteText _txtUseMaterialCount;
    private PackedSprite _imgUseGoldBg;
    private PackedSprite _imgGold;
    private SpriteText _txtUseGoldCount;

    private PackedSprite _imgArrow;

    private BTButton _imgAfterBg;
    private SpriteText _txtAfterItemMent;
    private Transform _afterItemIconContainer;
    private Transform _afterItemInfoContainer;
    private SpriteText _txtAfterStatusName;
    private SpriteText _txtAfterStatus;
    private SpriteText _txtAfterLevelName;
    private SpriteText _txtAfterLevel;
    private PackedSprite _imgAfterExpBg;
    private UIProgressBar _progressAfterExp;
    private SpriteText _txtAfterExp;

    private UIButton _btnCompose;
    private SpriteText _txtCompose;

    private Transform _guideArrowContainer;
    private PackedSprite _imgGuideArrow;

    private UIItem _beforeItemIcon;
    private UIItem _afterItemIcon;

    private UICommonBase _uiTitle;
    private UIBag _uiBag;
    /// <summary>
    /// True until the first OnEnable has run, so that first activation skips Refresh and only later
    /// re-activations redraw the screen.
    /// </summary>
    private bool _isInit = true;

    /// <summary>
    /// Three step boxes indexed by ComposeLevelType value (One=0, Ten=1, Max=2), matched to the
    /// children _imgLevelBg0 to _imgLevelBg2.
    /// </summary>
    private ComposeLevelBox[] _composeLevelBoxs;
    private ComposeLevelType _selectedLevelType;
    private EquipmentItem _selectedItem;
    private UIStorage _uiStorage;
    private BTButton _btnDescBg;
    private UIText _txtDesc;
    /// <summary>
    /// Written by SetMaterial on every redraw of a selected item and read by SetLevelUpButtonState
    /// and OnClickCompose.
    /// </summary>
    private bool _isEnoughPowder;
    private bool _isEnoughGold;
    /// <summary>
    /// Cost per point of added experience, loaded in SetChild; SetMaterial multiplies by these and
    /// GetAddExp divides by them in Max mode.
    /// </summary>
    private int POWDER_RATIO;
    private int GOLD_RATIO;
    /// <summary>
    /// Appended ahead of the owned amount in SetMaterial's text when the hero holds enough of that
    /// resource.
    /// </summary>
    private static readonly Color MaterialEnoughColor = new Color(0f, 217f / 255f, 61f / 255f);
    private static readonly Color MaterialNotEnoughColor = Color.red;

    public static string GetDefaultName() {
        return "UIEquipLevelUp";
    }

    protected override void SetActivatedInputBack() {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack() {
        Close();
    }

    /// <summary>
    /// Tears down the storage container, if one was set, before this container is destroyed by its
    /// own name.
    /// </summary>
    protected override void CloseProccess() {
        base.CloseProccess();

        if (_uiStorage != null) {
            _uiStorage.DestroyContainer();
        }

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void _Awake() {
        BackStepUI();
    }

    /// <summary>
    /// Builds the container through the base Create and runs Setup, which ends by opening the
    /// screen.
    /// </summary>
    public static UIEquipLevelUp Create(EquipmentItem item) {
        UIEquipLevelUp ui = Create<UIEquipLevelUp>(GetDefaultName(), 351253);

        ui.Setup(item);

        return ui;
    }

    public bool HasSelectedItem {
        get { return _selectedItem != null; }
    }

    /// <summary>
    /// Resolves every widget by child name in three groups under _imgBg: the before panel, the
    /// middle step and cost panel, and the after panel.
    /// </summary>
    protected override void SetChild() {
        base.SetChild();

        _imgBg = FindChildComponent<BTButton>(transform, "_imgBg");

        {
            _imgBeforeBg = FindChildComponent<BTButton>(_imgBg.transform, ("_imgBeforeBg"));
            _imgItemNameBg = FindChildComponent<PackedSprite>(_imgBeforeBg.transform, ("_imgItemNameBg"));
            _txtBeforeItemMent = FindChildComponent<SpriteText>(_imgBeforeBg.transform, ("_txtBeforeItemMent"));
            _beforeItemIconContainer = _imgBeforeBg.transform.FindChild("_beforeItemIconContainer");
            _beforeItemInfoContainer = _imgBeforeBg.transform.FindChild("_beforeItemInfoContainer");
            _txtItemName = FindChildComponent<SpriteText>(_beforeItemInfoContainer, "_txtItemName");
            _txtBeforeStatusName = FindChildComponent<SpriteText>(_beforeItemInfoContainer, "_txtBeforeStatusName");
            _txtBeforeStatus = FindChildComponent<SpriteText>(_txtBeforeStatusName.transform, "_txtBeforeStatus");
            _txtBeforeLevelName = FindChildComponent<SpriteText>(_beforeItemInfoContainer, "_txtBeforeLevelName");
            _txtBeforeLevel = FindChildComponent<SpriteText>(_txtBeforeLevelName.transform, ("_txtBeforeLevel"));
            _imgBeforeExpBg = FindChildComponent<PackedSprite>(_beforeItemInfoContainer, ("_imgBeforeExpBg"));
            _progressBeforeExp = FindChildComponent<UIProgressBar>(_imgBeforeExpBg.transform, "_progressBeforeExp");
            _txtBeforeExp = FindChildComponent<SpriteText>(_progressBeforeExp.transform, "_txtBeforeExp");
        }

        _imgPlus = FindChildComponent<PackedSprite>(_imgBg.transform, ("_imgPlus"));

        {
            _imgMiddleBg = FindChildComponent<BTButton>(_imgBg.transform, ("_imgMiddleBg"));


            _levelChoiseArrowContainer =
                FindChildComponent<Transform>(_imgMiddleBg.transform, ("_levelChoiseArrowContainer"));
            _imgLevelChoiseArrow = FindChildComponent<PackedSprite>(_levelChoiseArrowContainer,
                ("_imgLevelChoiseArrow"));

            // Each box comes from a child whose name ends in its index; OnClickLevelBox parses
            // that digit back out of the name.
            _composeLevelBoxs = new ComposeLevelBox[3];
            for (int i = 0; i < _composeLevelBoxs.Length; i++) {
                ComposeLevelBox composeLevelBox = new ComposeLevelBox();
                composeLevelBox._img = FindChildComponent<PackedSprite>(_imgMiddleBg.transform, ("_imgLevelBg" + i));
                composeLevelBox._txt = FindChildComponent<SpriteText>(composeLevelBox._img.transform, "_txt");
                composeLevelBox._btn = AddInputDelegate<UIButton>(composeLevelBox._img.transform, ("_btn"),
                    OnClickLevelBox);

                _composeLevelBoxs[i] = composeLevelBox;
            }

            _imgUseMaterialBg = FindChildComponent<PackedSprite>(_imgMiddleBg.transform, ("_imgUseMaterialBg"));
            _imgMaterial = FindChildComponent<PackedSprite>(_imgUseMaterialBg.transform, ("_imgMaterial"));
            _txtUseMaterialCount =
                FindChildComponent<SpriteText>(_imgUseMaterialBg.transform, ("_txtUseMaterialCount"));
            _imgUseGoldBg = FindChildComponent<PackedSprite>(_imgMiddleBg.transform, ("_imgUseGoldBg"));
            _imgGold = FindChildComponent<PackedSprite>(_imgUseGoldBg.transform, ("_imgGold"));
            _txtUseGoldCount = FindChildComponent<SpriteText>(_imgUseGoldBg.transform, ("_txtUseGoldCount"));
        }

        _imgArrow = FindChildComponent<PackedSprite>(_imgBg.transform, ("_imgArrow"));

        {
            _imgAfterBg = FindChildComponent<BTButton>(_imgBg.transform, ("_imgAfterBg"));
            _txtAfterItemMent = FindChildComponent<SpriteText>(_imgAfterBg.transform, ("_txtAfterItemMent"));
            _afterItemIconContainer = _imgAfterBg.transform.FindChild("_afterItemIconContainer");
            _afterItemInfoContainer = _imgAfterBg.transform.FindChild("_afterItemInfoContainer");
            _txtAfterStatusName = FindChildComponent<SpriteText>(_afterItemInfoContainer, "_txtAfterStatusName");
            _txtAfterStatus = FindChildComponent<SpriteText>(_txtAfterStatusName.transform, "_txtAfterStatus");
            _txtAfterLevelName = FindChildComponent<SpriteText>(_afterItemInfoContainer, "_txtAfterLevelName");
            _txtAfterLevel = FindChildComponent<SpriteText>(_txtAfterLevelName.transform, ("_txtAfterLevel"));
            _imgAfterExpBg = FindChildComponent<PackedSprite>(_afterItemInfoContainer, ("_imgAfterExpBg"));
            _progressAfterExp = FindChildComponent<UIProgressBar>(_imgAfterExpBg.transform, "_progressAfterExp");
            _txtAfterExp = FindChildComponent<SpriteText>(_progressAfterExp.transform, "_txtAfterExp");
        }

        _btnCompose = AddInputDelegate<UIButton>(_imgBg.transform, ("_btnCompose"), OnClickCompose);
        _txtCompose = FindChildComponent<SpriteText>(_btnCompose.transform, ("_txtCompose"));

        _guideArrowContainer = FindChildComponent<Transform>(_imgBg.transform, ("_guideArrowContainer"));
        _imgGuideArrow = FindChildComponent<PackedSprite>(_guideArrowContainer, ("_imgGuideArrow"));
        var descContainer = FindChildComponent<PackedSprite>(transform, "_imgTooltipBg").transform;
        _btnDescBg = UIContainerRoot.FindChildComponent<BTButton>(descContainer, "_imgTooltipBg_TalkBox");
        _txtDesc = UIContainerRoot.FindChildComponent<UIText>(descContainer, "_txtDesc");
        // Grows the tooltip background to fit the text plus a 35-unit margin and never shrinks it.
        // For example, text 120 tall on a 140 background gives 155 > 140, so the height becomes
        // 155.
        float descH = _txtDesc.GetTotalHeight() + 35;
        float bgH = _btnDescBg.height;
        if (descH > bgH) {
            _btnDescBg.height = descH;
        }

        // Table values come back as objects, are cast to float and then truncated to int.
        POWDER_RATIO = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505104, "value");
        GOLD_RATIO = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800505103, "value");
    }

    /// <summary>
    /// Re-activations after the first redraw the screen; the initial draw is left to Setup.
    /// </summary>
    void OnEnable() {
        if (!_isInit) {
            Refresh();
        }

        _isInit = false;
    }

    /// <summary>
    /// Does nothing while inactive; OnEnable calls Refresh again once the screen is shown.
    /// </summary>
    public override void Refresh() {
        if (!gameObject.activeInHierarchy) {
            return;
        }

        base.Refresh();

        RefreshData();

        if (_uiStorage != null) {
            _uiStorage.Refresh();
        }

        if (_uiBag != null) {
            _uiBag.Refresh();
        }
    }

    public void RefreshData() {
        // Drops the selection when the hero no longer owns an item with that serial code, so the
        // screen falls back to the empty state.
        if (_selectedItem != null &&
            !SingletonBase<ItemManager>.Instance.IsExistItem(
                SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _selectedItem._ItemSerialCode)) {
            _selectedItem = null;
        }

        bool isEmpty = _selectedItem == null;

        _guideArrowContainer.gameObject.SetActive(false);

        _beforeItemInfoContainer.gameObject.SetActive(!isEmpty);
        _txtBeforeItemMent.gameObject.SetActive(isEmpty);

        _afterItemInfoContainer.gameObject.SetActive(!isEmpty);
        _txtAfterItemMent.gameObject.SetActive(isEmpty);

        if (!isEmpty) {
            EquipmentItem beforeItem = _selectedItem;
            // The preview works on a clone so that AddExp never changes the item the hero owns.
            EquipmentItem afterItem = _selectedItem.Clone() as EquipmentItem;
            if (afterItem == null) {
                Debug.LogError("after item is null");
                return;
            }

            // AddExp receives the truncated integer, while SetMaterial prices the full float
            // value.
            float addExp = GetAddExp(beforeItem);
            afterItem.AddExp((int)addExp);

            SetName(beforeItem);
            SetIcon(beforeItem, afterItem);
            SetStatus(beforeItem, afterItem);
            SetLevel(beforeItem, afterItem);
            SetExp(beforeItem, afterItem);
            SetMaterial(addExp);
            SetLevelUpButtonState();
        }
        else {
            ClearUI();
        }
    }

    /// <summary>
    /// Empty state: both icons become blank slots and the cost labels show only the hero's current
    /// powder and gold. It also disables every step button and the compose button, resets each box
    /// to frame 0 and hides the choice arrow.
    /// </summary>
    private void ClearUI() {
        if (_beforeItemIcon != null) {
            _beforeItemIcon.Clear();
            _beforeItemIcon.SetSlot(true);
        }

        if (_afterItemIcon != null) {
            _afterItemIcon.Clear();
            _afterItemIcon.SetSlot(true);
        }

        int powder = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value;
        int gold = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;

        _txtUseMaterialCount.Text = powder.ToString();
        _txtUseGoldCount.Text = gold.ToString();

        _txtBeforeItemMent.Text = LocalizationUtil.GetMent(920243002);
        _txtAfterItemMent.Text = LocalizationUtil.GetMent(920243003);

        _btnCompose.controlIsEnabled = false;
        for (int i = 0; i < _composeLevelBoxs.Length; i++) {
            _composeLevelBoxs[i]._btn.controlIsEnabled = false;
            _composeLevelBoxs[i]._img.PlayAnim(0);
        }

        _levelChoiseArrowContainer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Order matters here. The icons must exist before RefreshData reaches SetIcon, and SetItem and
    /// SetComposeLevelType run without refresh so only the final RefreshData draws. Open comes
    /// last.
    /// </summary>
    public void Setup(EquipmentItem item) {
        _beforeItemIcon = UIItem.Create(_beforeItemIconContainer);
        _afterItemIcon = UIItem.Create(_afterItemIconContainer);

        _uiBag = UIBag.Create(transform, UIBag.BagState.UIEquipLevelUp, InventoryCategory.Equip);
        _uiBag.SetCmdSelectedItem(OnClickResist);

        _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipLevelUp, UIConstants.Property.Gold,
            UIConstants.Property.Gem, UIConstants.Property.Powder);

        _txtCompose.Text = LocalizationUtil.GetMent(920243004);

        string expText = LocalizationUtil.GetMent(920204106);
        _txtAfterLevelName.Text = expText;
        _txtBeforeLevelName.Text = expText;

        SetItem(item, false);

        if (item != null) {
            // The bag tooltip for the passed item is deferred until the bag reports that its own
            // setup is complete.
            _uiBag.SetCmdSettingComplete(() => { _uiBag.SetItemToolTip(item); });
        }

        SetComposeLevelType(ComposeLevelType.One, false);
        RefreshData();

        Open();
    }

    /// <summary>
    /// Clears the selection for an item whose table marks it as not levelable. It then re-applies
    /// the current step type so the Ten button is re-evaluated against the new item's level.
    /// </summary>
    public void SetItem(EquipmentItem item, bool refresh = true) {
        if (item != null && !item._ItemTableInfo.LevelupAble) {
            Debug.LogError("levelupable false item! itemname : " + item._ItemTableInfo.ItemName);
            item = null;
        }

        _selectedItem = item;
        SetComposeLevelType(_selectedLevelType, true);

        if (refresh) {
            RefreshData();
        }
    }

    /// <summary>
    /// With an item selected, enables the step buttons, but skips Ten when Level + 10 exceeds
    /// MaxLevel. For example, level 95 with max 100 gives 105 &gt; 100, so the Ten button keeps its
    /// previous state. If Ten is requested while that button is still enabled, the type falls back
    /// to One and the button is disabled.
    /// </summary>
    public void SetComposeLevelType(ComposeLevelType type, bool refresh = true) {
        if (_selectedItem != null) {
            for (int i = 0; i < _composeLevelBoxs.Length; i++) {
                if (i == (int)ComposeLevelType.Ten && _selectedItem._Level + 10 > _selectedItem._ItemTableInfo.MaxLevel) {
                    continue;
                }
                _composeLevelBoxs[i]._btn.controlIsEnabled = true;
            }
            if (type == ComposeLevelType.Ten && _selectedItem._Level + 10 > _selectedItem._ItemTableInfo.MaxLevel &&
                _composeLevelBoxs[1]._btn.controlIsEnabled) {
                type = ComposeLevelType.One;
                _composeLevelBoxs[1]._btn.controlIsEnabled = false;
            }

            _levelChoiseArrowContainer.gameObject.SetActive(true);

            // Labels come from three consecutive localization codes starting at curTextTablecode,
            // one per box index.
            int curTextTablecode = 920243010;
            for (int i = 0; i < 3; i++) {
                if (i == (int)ComposeLevelType.Ten) {
                    // The Ten label is tinted red when ten more levels would pass the maximum, and
                    // white otherwise.
                    if(_selectedItem._Level + 10 > _selectedItem._ItemTableInfo.MaxLevel) {
                        _composeLevelBoxs[i]._txt.SetColor(new Color(1f, 41f / 255f, 41f / 255f,1f));
                    } else {
                        _composeLevelBoxs[i]._txt.SetColor(new Color(1f, 1f, 1f, 1f));
                    }
                    
                }
                _composeLevelBoxs[i]._txt.Text = LocalizationUtil.GetMent(curTextTablecode + i);
            }
        }

        // The previous box returns to animation frame 0 and the new one plays frame 1. This also
        // runs with no item selected.
        _composeLevelBoxs[(int)_selectedLevelType]._img.PlayAnim(0);
        _selectedLevelType = type;
        _composeLevelBoxs[(int)_selectedLevelType]._img.PlayAnim(1);

        // Reparents the choice arrow under the chosen box and places it at its origin, at z -10.
        _levelChoiseArrowContainer.transform.parent = _composeLevelBoxs[(int)_selectedLevelType]._img.transform;
        _levelChoiseArrowContainer.transform.localPosition = new Vector3(0, 0, -10);

        if (refresh) {
            RefreshData();
        }
    }

    public UIBag GetUIBag() {
        return _uiBag;
    }

    private void SetIcon(EquipmentItem before, EquipmentItem after) {
        _beforeItemIcon.SetData(before);
        _afterItemIcon.SetData(after);
    }

    /// <summary>
    /// Bag selection callback: it rejects anything that is not equipment or is already at max level
    /// with a warning popup; otherwise it selects the item and redraws.
    /// </summary>
    private void OnClickResist(ItemBase item) {
        EquipmentItem equipmentItem = item as EquipmentItem;
        if (equipmentItem == null || equipmentItem._Level >= equipmentItem._ItemTableInfo.MaxLevel) {
            UISystemFadeOutPopUp.Warning(920248302);
            return;
        }

        SetItem(equipmentItem);
    }

    /// <summary>
    /// Appends " +N" for an enchant level above zero, so enchant 3 gives "ItemName +3"; enchant 0
    /// shows the name alone.
    /// </summary>
    private void SetName(EquipmentItem before) {
        if (before == null) {
            _txtItemName.Text = string.Empty;

            return;
        }

        ItemTableInfo itemTableInfo = before._ItemTableInfo;

        StringBuilder itemNameSb = new StringBuilder();

        itemNameSb.Append(itemTableInfo.ItemName);
        if (before._EnchantLevel > 0) {
            itemNameSb.Append(" +");
            itemNameSb.Append(before._EnchantLevel);
        }

        _txtItemName.Text = itemNameSb.ToString();
    }


    private void SetLevel(EquipmentItem before, EquipmentItem after) {
        SetLevel(before, _txtBeforeLevelName, _txtBeforeLevel);
        SetLevel(after, _txtAfterLevelName, _txtAfterLevel);
    }

    /// <summary>
    /// Writes "level/max", for example "12/50", and places the value label 10 units right of the
    /// name label's rendered width.
    /// </summary>
    private void SetLevel(EquipmentItem item, SpriteText txtLevelName, SpriteText txtLevelValue) {
        StringBuilder levelText = new StringBuilder();

        levelText.Append(item._Level);
        levelText.Append("/");
        levelText.Append(item._ItemTableInfo.MaxLevel);

        txtLevelValue.Text = levelText.ToString();

        Vector3 localPosition = txtLevelValue.transform.localPosition;
        localPosition.x = txtLevelName.TotalWidth + 10f;
        txtLevelValue.transform.localPosition = localPosition;
    }

    /// <summary>
    /// Items whose status code is Weapon_AtkBasic show an offense range "min~max"; all others show
    /// defense. Both halves share the same status name.
    /// </summary>
    private void SetStatus(EquipmentItem before, EquipmentItem after) {
        bool isWeapon = before._ItemTableInfo.StatusCode == ObjectStatusType.Weapon_AtkBasic;
        int nameCode = isWeapon ? 920248207 : 920248208;

        _txtBeforeStatusName.Text = LocalizationUtil.GetMent(nameCode);
        _txtAfterStatusName.Text = LocalizationUtil.GetMent(nameCode);

        EquipmentItem[] items = {before, after};
        SpriteText[] txtValues = {_txtBeforeStatus, _txtAfterStatus};
        SpriteText[] levels = {_txtBeforeStatusName, _txtAfterStatusName};

        // Index 0 fills the before panel and index 1 the after panel, and each value is placed 10
        // units past its name label.
        for (int i = 0; i < items.Length; i++) {
            string statusText;
            if (isWeapon) {
                statusText = items[i]._OffenseMin + "~" + items[i]._OffenseMax;
            }
            else {
                statusText = items[i]._Defense.ToString();
            }

            txtValues[i].Text = statusText;

            Vector3 localPosition = txtValues[i].transform.localPosition;
            localPosition.x = levels[i].TotalWidth + 10f;
            txtValues[i].transform.localPosition = localPosition;
        }
    }

    private void SetExp(EquipmentItem before, EquipmentItem after) {
        SetExp(before, _txtBeforeExp, _progressBeforeExp);
        SetExp(after, _txtAfterExp, _progressAfterExp);
    }

    /// <summary>
    /// Shows the ratio as a rounded percentage and feeds it to the bar unchanged, so 0.456 gives
    /// "46%" and a bar value of 0.456.
    /// </summary>
    private void SetExp(EquipmentItem item, SpriteText txt, UIProgressBar progress) {
        float curExp = item._CurrentLevelNeedExpRatio;
        txt.Text = Convert.ToInt32(curExp * 100) + "%";
        progress.Value = curExp;
    }

    /// <summary>
    /// Need is addexp times the ratio, truncated; for example, addExp 250 with a ratio of 3 needs
    /// 750. A resource counts as enough only when the hero holds more than zero and the need does
    /// not exceed the holding, so zero holdings show as short even when need is 0.
    /// </summary>
    private void SetMaterial(float addexp) {
        int needPowder = (int)(addexp * POWDER_RATIO);
        int needGold = (int)(addexp * GOLD_RATIO);

        int powder = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value;
        int gold = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value;

        // Each label reads as color, owned amount, white, " / ", needed amount.
        StringBuilder sb = new StringBuilder();
        _isEnoughPowder = powder > 0 && needPowder <= powder;
        if (_isEnoughPowder) {
            sb.Append(MaterialEnoughColor);
        }
        else {
            sb.Append(MaterialNotEnoughColor);
        }

        sb.Append(powder);
        sb.Append(Color.white);
        sb.Append(" / ");
        sb.Append(needPowder);

        _txtUseMaterialCount.Text = sb.ToString();

        // Resets the builder so the gold label starts empty.
        sb.Length = 0;
        _isEnoughGold = gold > 0 && needGold <= gold;
        if (_isEnoughGold) {
            sb.Append(MaterialEnoughColor);
        }
        else {
            sb.Append(MaterialNotEnoughColor);
        }

        sb.Append(gold);
        sb.Append(Color.white);
        sb.Append(" / ");
        sb.Append(needGold);

        _txtUseGoldCount.Text = sb.ToString();
    }

    /// <summary>
    /// A maxed item keeps the compose button disabled whatever the resources; otherwise both
    /// resources must be enough.
    /// </summary>
    private void SetLevelUpButtonState() {
        if (_selectedItem._Level >= _selectedItem._ItemTableInfo.MaxLevel) {
            _btnCompose.controlIsEnabled = false;
            return;
        }
        _btnCompose.controlIsEnabled = _isEnoughPowder && _isEnoughGold;
    }

    /// <summary>
    /// Returns 0 for a maxed item, so SetMaterial shows zero costs. For One and Ten, asks the item
    /// for the experience those levels need. The result is capped at the item's _MaxExp.
    /// </summary>
    private float GetAddExp(EquipmentItem item) {
        float addExp = 0;
        if (item._Level >= item._ItemTableInfo.MaxLevel) {
            return 0;
        }

        // Max mode spends as much as both resources allow. It counts how many experience points
        // each resource alone can buy, using integer division, and takes the smaller count. For
        // example, gold 10000 / 10 = 1000 and powder 600 / 3 = 200 gives 200.
        if (_selectedLevelType == ComposeLevelType.Max) {
            CharacterInfo characterInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;

            int goldNum = characterInfo._Gold._Value / GOLD_RATIO;
            int powderNum = characterInfo._Powder._Value / POWDER_RATIO;

            if (powderNum < goldNum) {
                addExp = powderNum;
            }
            else {
                addExp = goldNum;
            }
        }
        else if (_selectedLevelType == ComposeLevelType.One) {
            addExp = item.GetNeedExp(1);
        }
        else if (_selectedLevelType == ComposeLevelType.Ten) {
            addExp = item.GetNeedExp(10);
        }

        if (item._MaxExp < addExp) {
            addExp = item._MaxExp;
        }

        return addExp;
    }

    /// <summary>
    /// Finishes any tween still running on the guide arrow before OnClickCompose starts another on
    /// the same transform.
    /// </summary>
    private void StopTween() {
        if (Holoville.HOTween.HOTween.IsTweening(_imgGuideArrow.transform)) {
            Holoville.HOTween.HOTween.Complete(_imgGuideArrow.transform);
        }
    }

    /// <summary>
    /// Reads the step index from the last character of the button's parent name, so "_imgLevelBg2"
    /// gives 2, which is Max; only single-digit suffixes parse.
    /// </summary>
    private void OnClickLevelBox(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

            Transform parent = ptr.targetObj.transform.parent;
            string imgName = parent.name;
            int index = 0;

            if (!int.TryParse(imgName.Substring(imgName.Length - 1), out index)) {
                Debug.LogError("int parse failed. name is " + imgName);
                return;
            }

            SetComposeLevelType((ComposeLevelType)index);
        }
    }

    /// <summary>
    /// Gold is checked before powder. Lacking gold offers the gold shop through a popup, while
    /// lacking powder shows a message and animates the guide arrow.
    /// </summary>
    private void OnClickCompose(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
            if (!_isEnoughGold) {
                SystemPopupInfo systemPopupInfo = new SystemPopupInfo(920843003, () => { UICashShop.PopupGoldShop(); },
                    null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel);
                UISystemPopUp.Show(systemPopupInfo);
                return;
            }

            if (!_isEnoughPowder) {
                UISystemFadeOutPopUp.Confirm(920848008);

                if (_uiBag == null) {
                    Debug.LogError("_uiBag is null");
                    return;
                }

                StopTween();

                _guideArrowContainer.gameObject.SetActive(true);

                // The arrow moves 15 units down and back over 0.7 seconds per leg for 6 yoyo
                // loops; the callback then puts it back at the captured start and hides it.
                Vector3 start = _imgGuideArrow.transform.localPosition;
                Vector3 end = start;
                end.y -= 15f;

                Holoville.HOTween.Core.TweenDelegate.TweenCallback callback = () => {
                    _imgGuideArrow.transform.localPosition = start;
                    _guideArrowContainer.gameObject.SetActive(false);
                };

                Holoville.HOTween.HOTween.To(_imgGuideArrow.transform, 0.7f, new Holoville.HOTween.TweenParms().Prop("localPosition", end)
                    .Ease(Holoville.HOTween.EaseType.Linear).Loops(6, Holoville.HOTween.LoopType.Yoyo).OnComplete(callback));
                return;
            }

            // The before-state is cloned ahead of the request so the result screen can compare it
            // with the updated item.
            EquipmentItem beforeItem = _beforeItemIcon._item.Clone() as EquipmentItem;

            if (beforeItem == null) {
                return;
            }

            // The step count sent is the enum value plus one: One sends 1, Ten sends 2 and Max
            // sends 3.
            ProtocolManager.Instance.itemProtocol.RequestEquipLevelup(beforeItem._ItemIdx, (int)_selectedLevelType + 1,
                (bool res) => {
                    // A failed request or a screen without a bag leaves everything unchanged.
                    if (!res)
                        return;

                    if (_uiBag == null) { return; }

                    // The updated item is fetched again by serial code from the hero's items.
                    EquipmentItem afterItem =
                        SingletonBase<ItemManager>.Instance.GetItem(
                            SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq,
                            beforeItem._ItemSerialCode) as EquipmentItem;

                    // The result screen and the bag page refresh happen before the null check on
                    // the updated item. After that check the item is re-selected, the hero's gs is
                    // refreshed and the character state container is redrawn.
                    UIEquipUpgradeResult.Create(UIEquipUpgradeResult.ResultType.Compose, afterItem,
                        beforeItem);
                    _uiBag.SetPage(true);

                    if (afterItem == null) { return; }

                    SetItem(afterItem);

                    SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UICharacterState.GetDefaultName());
                });
        }
    }

    /// <summary>
    /// One step box: a sprite whose animation frame 0 marks unselected and frame 1 selected, its
    /// label, and its button.
    /// </summary>
    private struct ComposeLevelBox {
        public PackedSprite _img;
        public SpriteText _txt;
        public UIButton _btn;
    }

    /// <summary>
    /// Values double as indexes into _composeLevelBoxs and as the digit at the end of each box's
    /// child name; End has no box.
    /// </summary>
    public enum ComposeLevelType {
        One,
        Ten,
        Max,
        End
    }
}
