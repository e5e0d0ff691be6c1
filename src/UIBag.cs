/*
 * Shows the hero's items as a paged 4×4 grid of slots under four category tabs, and lets the
 * player select items, check them, page through them and open item actions. Create loads the
 * prefab and calls Setup, which uses the controls bound by SetChild from Awake; Setup then starts
 * CreateBtnBag, which builds the slots and, one frame later, calls ChangeTab. ChangeTab loads the
 * tab's lists through GetItemList and draws page 1 through SetPage, which runs Sort, Filter and
 * SetItemSlot. The BagState decides which host component on _parent is notified and which tabs are
 * locked. Slot clicks go through CmdBagSelectItem to SelectItem, and check marks kept by serial in
 * _selectedItems are reapplied after every redraw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Helpers such as FindChildComponent, AddInputDelegate, PlayClickAction, PlayUISound and
/// CreateChild are called unqualified, so they come from the base class chain.
/// </summary>
public class UIBag : UIContainerRoot
{
    /// <summary>
    /// Called by SelectItem only when the clicked slot holds an item, after any UICharacterState
    /// handling and before the highlight moves.
    /// </summary>
    private CmdSelectedItem _cmdSelectedItem;
    private CmdSelectedUIItem _cmdSelectedUIItem;

    protected UIButton _btnOutRange;
    protected BagTab[] _uiTab;
    protected BTButton _btnBagOutBg;
    protected BTButton _btnBagInBg;
    protected PackedSprite _imgPageBg;
    protected UIButton _btnLeft;
    protected UIButton _btnRight;
    protected SpriteText _txtPage;
    protected BTButton _btnItemCountBg;
    protected SpriteText _txtTabState;
    protected SpriteText _txtTabStateValue;

    private UIButton _btnPieceItemCreate;
    private UIImgNewBadge _pieceItemCreateBadge;
    private UIButton _btnDecompose;
    private UIButton _btnDecomposeAll;
    private UIButton _btnTransfer;

    protected UIButton _btnMoveOtherUI;
    protected SpriteText _txtMoveOtherUI;

    /// <summary>
    /// Page count for the current tab, copied from _maxPageCount in ChangeTab; the arrow buttons
    /// and SetCustomMovePage clamp _pageNum to it.
    /// </summary>
    protected int _maxPage;
    /// <summary>
    /// For tabs other than Equip, Sort and Filter return this same list, so sorting and filtering
    /// change it in place.
    /// </summary>
    protected List<ItemBase> _itemList;
    /// <summary>
    /// Loaded only on the Equip tab, and shown ahead of _itemList only when _isIncludeEquiped is
    /// set.
    /// </summary>
    protected List<ItemBase> _equipedList;
    /// <summary>
    /// Number of open slots read from the tab's InventoryInfo; in SetItemSlot, empty positions at
    /// or past this index are drawn locked.
    /// </summary>
    protected int _maxSlot;

    /// <summary>
    /// Sort type, target and filter are stored by Sort and Filter so that each SetPage redraw uses
    /// them again.
    /// </summary>
    public eSORT_TYPE _itemSort;
    private ItemBase _itemSortTarget;
    private FilterOption _fOption;

    public BagState _curBagState;
    /// <summary>
    /// Set by ChangeTab and cleared by SetTabBadge, so the new badges of the tab just left are
    /// cleared once per change.
    /// </summary>
    private bool _isChangeTab;

    protected UIBtnEmptyToolTip _emptyToolTip;
    public UIParticleController _imgSelect;
    /// <summary>
    /// The selected item and tooltip target; SetSelectSlot(null, ...) clears it, so callers that
    /// must keep it save it first, as SetPage does.
    /// </summary>
    protected ItemBase _curItem;
    public Transform _parent;

    /// <summary>
    /// Reset to false at the start of each GetItemList and set again only on the Equip tab in the
    /// host states listed there.
    /// </summary>
    public bool _isIncludeEquiped;
    /// <summary>
    /// When true, SetItemSlot moves _pageNum to the page holding _curItem; in UICharacterState,
    /// SetPage clears it after opening that item's tooltip.
    /// </summary>
    public bool _isMovePage;
    /// <summary>
    /// False while SetPage runs and true once the slots and check marks are drawn.
    /// </summary>
    public bool _itemSettingComplete;

    private UIStorage _uiStorage;
    private Action<UIStorage> _storageOpenAction;
    private Action _storageCloseAction;
    private Action _decomposeCloseAction;
    /// <summary>
    /// Invoked once, at the end of CreateBtnBag, after the first ChangeTab has filled the slots.
    /// </summary>
    private Action _cmdSettingComplete;

    /// <summary>
    /// Grid layout: slot i sits at column i % 4 and row i / 4, at x = -155 + 104·column and y = 180
    /// − 104·row; for example, slot 6 is at (53, 76).
    /// </summary>
    private readonly int _SLOT_COUNT = 4;
    private readonly float _SLOT_SX = 104f;
    private readonly float _SLOT_SY = -104f;
    private readonly float _DEF_SLOT_POS_X = -155f;
    private readonly float _DEF_SLOT_POS_Y = 180f;

    /// <summary>
    /// 16 slots per page, which is four rows of _SLOT_COUNT columns.
    /// </summary>
    protected int _slotTotalCount = 16;
    protected List<SLOT> _slotList = new List<SLOT>();
    protected int _pageNum = 1;
    /// <summary>
    /// One entry per tab, indexed by category value minus one and filled by InitMaxSlotCount.
    /// </summary>
    protected int[] _maxPageCount = new int[4];

    public InventoryCategory _curTab = InventoryCategory.Equip;
    private InventoryCategory _oldTab = InventoryCategory.Equip;

    /// <summary>
    /// Cleared in Close.
    /// </summary>
    public List<int> _newItemSeqList = new List<int>();
    /// <summary>
    /// Serials of checked items. They persist across page and tab changes until Setup,
    /// ClearCheckItemList or ClearCheckItem removes them.
    /// </summary>
    private List<string> _selectedItems = new List<string>();

    /// <summary>
    /// Lets OnEnable skip its first call, because Setup already draws the bag.
    /// </summary>
    public bool _isInit = true;

    /// <summary>
    /// Holds the instance made by the latest Create call; each call replaces it.
    /// </summary>
    private static UIBag _UIBag = null;

    public static string GetDefaultName()
    {
        return "UIBag";
    }

    public static UIBag Create(Transform target, BagState curBagState, string itemSerial)
    {
        return Create(target, curBagState, itemSerial, InventoryCategory.Equip);
    }

    public static UIBag Create(Transform target, BagState curBagState, InventoryCategory tabState = InventoryCategory.Equip)
    {
        return Create(target, curBagState, string.Empty, tabState);
    }

    /// <summary>
    /// Loads the bag prefab through ResourceManager, takes its UIBag component and runs Setup. An
    /// empty itemSerial means no item is preselected.
    /// </summary>
    protected static UIBag Create(Transform target, BagState curBagState, string itemSerial, InventoryCategory tabState)
    {
        GameObject bagObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351056, null, true) as GameObject;
        _UIBag = bagObject.GetComponent<UIBag>();
        _UIBag.Setup(target, curBagState, itemSerial, tabState);
        return _UIBag;
    }

    public void SetCmdSelectedItem(CmdSelectedItem cmd)
    {
        _cmdSelectedItem = cmd;
    }

    public void SetCmdSelectedUIItem(CmdSelectedUIItem cmd)
    {
        _cmdSelectedUIItem = cmd;
    }

    protected void Awake()
    {
        SetChild();
    }

    /// <summary>
    /// Binds controls by child name. Each lookup searches under the object found by an earlier
    /// lookup, so renaming or moving a node in the prefab breaks the lookups that follow it.
    /// </summary>
    protected void SetChild()
    {
        _btnOutRange = FindChildComponent<UIButton>(transform, "_btnOutRange");
        _btnBagOutBg = FindChildComponent<BTButton>(transform, "_btnBagOutBg");
        _btnBagInBg = FindChildComponent<BTButton>(_btnBagOutBg.transform, "_btnBagInBg");
        _imgPageBg = FindChildComponent<PackedSprite>(_btnBagInBg.transform, "_imgPageBg");
        _btnLeft = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnLeft", new EZInputDelegate(OnClickLeft));
        _btnRight = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnRight", new EZInputDelegate(OnClickRight));
        _txtPage = FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");

        StringBuilder builder = new StringBuilder();
        // The tab buttons must be named _btnTab1 to _btnTab4: OnClickTab turns the last character
        // of the name back into an InventoryCategory, so the digit has to match the category
        // value.
        _uiTab = new BagTab[4];
        for (int i = 0; i < 4; i++)
        {
            _uiTab[i] = new BagTab();
            builder.Append("_btnTab");
            builder.Append(i + 1);
            _uiTab[i]._btnTab = AddInputDelegate<UIButton>(_btnBagOutBg.transform, builder.ToString(), new EZInputDelegate(OnClickTab));
            // Clears the builder so the next iteration builds a fresh name.
            builder.Length = 0;
            _uiTab[i]._imgTab = FindChildComponent<PackedSprite>(_uiTab[i]._btnTab.transform, "_imgTab");
            _uiTab[i]._txtTab = FindChildComponent<SpriteText>(_uiTab[i]._imgTab.transform, "_txtTab");
        }

        _btnItemCountBg = FindChildComponent<BTButton>(_btnBagOutBg.transform, "_btnItemCountBg");
        _txtTabState = FindChildComponent<SpriteText>(_btnItemCountBg.transform, "_txtTabState");
        _txtTabStateValue = FindChildComponent<SpriteText>(_btnItemCountBg.transform, "_txtTabStateValue");
        _btnPieceItemCreate = AddInputDelegate<UIButton>(_btnBagOutBg.transform, "_btnPieceItemCreate", new EZInputDelegate(OnClickPieceItemCreate));
        _btnDecompose = SetInputDelegate<UIButton>(_btnBagOutBg.transform, "_btnDecompose", new EZInputDelegate(OnClickDecompose));
        _btnTransfer = SetInputDelegate<UIButton>(_btnBagOutBg.transform, "_btnTransfer", new EZInputDelegate(OnClickTransfer));
        _btnMoveOtherUI = AddInputDelegate<UIButton>(_btnBagOutBg.transform, "_btnMoveOtherUI", new EZInputDelegate(OnClickMoveOtherUI));
        _txtMoveOtherUI = FindChildComponent<SpriteText>(_btnMoveOtherUI.transform, "_txtMoveOtherUI");
        _btnDecomposeAll = SetInputDelegate<UIButton>(_btnBagOutBg.transform, "_btnDecomposeAll", new EZInputDelegate(OnClickDecomposeAll));
    }

    /// <summary>
    /// Resets check marks, attaches the bag under target with unit scale and z −500, and works out
    /// which tab to open. A found item overrides the requested tab with the item's own category and
    /// sets _isMovePage, so the first draw shows that item's page.
    /// </summary>
    public void Setup(Transform target, BagState curBagState, string itemSerial, InventoryCategory curState)
    {
        _selectedItems.Clear();
        transform.parent = target;
        transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = new Vector3(0f, 0f, -500f);
        _parent = target;

        _curItem = null;
        // An empty serial skips the lookup, and an unknown serial leaves _curItem null, so the
        // requested tab is used as given.
        if (itemSerial != string.Empty)
            _curItem = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);

        if (_curItem != null)
        {
            curState = InventoryInfo.GetTypeByIndex(_curItem._ItemCode);
            _isMovePage = true;
        }

        // Must run before ChangeTab, which reads _maxPageCount to set _maxPage.
        InitMaxSlotCount();
        _curTab = curState;
        _curBagState = curBagState;

        // Localized labels for the four tabs, in the order of _uiTab.
        int[] tabMentCodes = new int[] { 920248003, 920248011, 920248004, 920248005 };
        for (int i = 0; i < 4; i++)
            _uiTab[i]._txtTab.Text = LocalizationUtil.GetMent(tabMentCodes[i]);

        SetFromBagState();
        // ChangeTab runs inside this coroutine because SetItemSlot indexes _slotList, which is
        // filled only there.
        StartCoroutine(CreateBtnBag());
    }

    /// <summary>
    /// Counts the codes in the Inventory table per category; each code adds one page to its tab.
    /// For example, three codes that map to one category give that tab three pages. Codes with
    /// category None are skipped, and the index (int)category − 1 assumes category values 1 to 4.
    /// </summary>
    private void InitMaxSlotCount()
    {
        for (int i = 0; i < 4; i++)
            _maxPageCount[i] = 0;

        List<int> inventoryCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Inventory));
        int count = inventoryCodes.Count;
        for (int i = 0; i < count; i++)
        {
            InventoryCategory category = InventoryInfo.GetInvenTypeByIndex(inventoryCodes[i]);
            if (category == InventoryCategory.None)
                continue;
            _maxPageCount[(int)category - 1]++;
        }
    }

    /// <summary>
    /// Creates every slot with its position, equip mark, click command and tooltip-close callback,
    /// waits for the end of the frame, and then forces the first tab draw with isDirect true,
    /// because _curTab already equals the requested tab.
    /// </summary>
    public IEnumerator CreateBtnBag()
    {
        int i = 0;
        while (i < _slotTotalCount)
        {
            int x = i % _SLOT_COUNT;
            int y = i / _SLOT_COUNT;
            Vector2 vPos;
            vPos.x = x * _SLOT_SX + _DEF_SLOT_POS_X;
            vPos.y = y * _SLOT_SY + _DEF_SLOT_POS_Y;

            SLOT slot = new SLOT();
            slot._uiItem = UIItem.Create(_btnBagInBg.transform, vPos, 1f);
            slot._uiItem.SetEquipMarkAble(true);
            // The command stores the slot's position, not an item, so a click acts on whatever
            // item that slot holds on the current page.
            slot._uiItem.SetCmdLBtnDown(new CmdBagSelectItem(this, i));
            slot._uiItem.SetCmdTooltipClose(new UIItemTooltipRenewal.CmdClose(OnCloseTooltip));
            _slotList.Add(slot);
            i++;
        }

        yield return new WaitForEndOfFrame();

        ChangeTab(_curTab, true);
        if (_cmdSettingComplete != null)
            _cmdSettingComplete();
    }

    /// <summary>
    /// Closing a tooltip from a slot also removes the selection and highlight.
    /// </summary>
    private void OnCloseTooltip(ItemBase item)
    {
        SetSelectSlot(null, false);
    }

    public void SetCmdSettingComplete(Action action)
    {
        _cmdSettingComplete = action;
    }

    /// <summary>
    /// Three cases. An occupied slot notifies the host and callbacks and moves the highlight. A
    /// locked empty slot, in UICharacterState only, calls BuyInven on the current tab's inventory.
    /// An open empty slot does nothing except clear _curItem.
    /// </summary>
    private void SelectItem(int idx)
    {
        if (_slotList == null || _slotList.Count <= 0)
            return;
        if (idx < 0 || idx >= _slotList.Count)
            return;

        if (_slotList[idx]._uiItem._item != null)
        {
            if (_imgSelect == null)
                CreateSelectImg();

            // In the character screen, the host's own selection is cleared and the item loses its
            // new-item flag when it is clicked.
            if (_curBagState == BagState.UICharacterState)
            {
                _parent.GetComponent<UICharacterState>().SetSelectSlot(null, true);
                SingletonBase<ItemManager>.Instance.RemoveNewItem(_slotList[idx]._uiItem._item);
            }

            if (_cmdSelectedItem != null)
                _cmdSelectedItem(_slotList[idx]._uiItem._item);
            if (_cmdSelectedUIItem != null)
                _cmdSelectedUIItem(_slotList[idx]._uiItem);

            SetSelectImg(_slotList[idx]._uiItem.transform);
        }
        else if (!_slotList[idx]._open)
        {
            if (_curBagState != BagState.UICharacterState)
                return;

            InventoryInfo inventoryInfo = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq).GetInvenInfo(_curTab);
            if (inventoryInfo == null)
                return;
            inventoryInfo.BuyInven();
        }

        // Always reached unless the locked-slot branch returns early, so an empty slot leaves
        // _curItem null, also after a purchase attempt.
        _curItem = _slotList[idx]._uiItem._item;
    }

    /// <summary>
    /// Toggles the item's serial in _selectedItems: the first call checks it and the second
    /// unchecks it. Only the matching slot on the visible page updates at once; items on other
    /// pages get their mark when RefreshCheckItem runs after the next draw. Items with an empty
    /// serial are ignored.
    /// </summary>
    public void ShowCheckImg(ItemBase item, UIItem.SELECT_IMG_TYPE t = UIItem.SELECT_IMG_TYPE.DEFAULT)
    {
        if (item == null)
            return;

        string serial = item._ItemSerialCode;
        if (serial.Length <= 0)
            return;

        int count = _slotList.Count;
        UIItem targetItem = null;
        for (int i = 0; i < count; i++)
        {
            if (_slotList[i] == null || _slotList[i]._uiItem == null || _slotList[i]._uiItem._item == null)
                continue;
            if (_slotList[i]._uiItem._item._ItemSerialCode != serial)
                continue;
            targetItem = _slotList[i]._uiItem;
            break;
        }

        if (_selectedItems.Contains(serial))
        {
            _selectedItems.Remove(serial);
            if (targetItem != null)
                targetItem.SetSelectIcon(false, t);
        }
        else
        {
            _selectedItems.Add(serial);
            if (targetItem != null)
                targetItem.SetSelectIcon(true, t);
        }
    }

    /// <summary>
    /// True only for a non-null item whose serial is currently checked.
    /// </summary>
    public bool IsCheckItem(ItemBase item)
    {
        if (item == null)
            return false;
        return _selectedItems.Contains(item._ItemSerialCode);
    }

    /// <summary>
    /// Slots are reused across pages and tabs, so after each draw every occupied slot's icon is set
    /// to match _selectedItems, using SELECT_IMG_TYPE.NONE.
    /// </summary>
    private void RefreshCheckItem()
    {
        // With no selected list, the marks on the slots are left as they are.
        if (_selectedItems == null)
            return;

        int count = _slotList.Count;
        for (int i = 0; i < count; i++)
        {
            if (_slotList[i]._uiItem == null || _slotList[i]._uiItem._item == null)
                continue;

            if (!_selectedItems.Contains(_slotList[i]._uiItem._item._ItemSerialCode))
                _slotList[i]._uiItem.SetSelectIcon(false, UIItem.SELECT_IMG_TYPE.NONE);
            else
                _slotList[i]._uiItem.SetSelectIcon(true, UIItem.SELECT_IMG_TYPE.NONE);
        }
    }

    public void ClearCheckItemList()
    {
        _selectedItems.Clear();
    }

    /// <summary>
    /// Does nothing for a null or unchecked item; otherwise it unchecks the item and resyncs the
    /// icons of the whole page.
    /// </summary>
    public void ClearCheckItem(ItemBase item)
    {
        if (item == null)
            return;
        if (!_selectedItems.Contains(item._ItemSerialCode))
            return;
        _selectedItems.Remove(item._ItemSerialCode);
        RefreshCheckItem();
    }

    /// <summary>
    /// Leaves _btnOutRange and _btnMoveOtherUI hidden whatever the bag state is.
    /// </summary>
    public void SetFromBagState()
    {
        _btnOutRange.gameObject.SetActive(false);
        if (_curBagState <= BagState.UICharacterState)
        {
            _btnMoveOtherUI.gameObject.SetActive(false);
            return;
        }
        _btnMoveOtherUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Disables all four tabs, including the selected one, so the tab chosen when the bag opened
    /// stays fixed. The selected tab plays animation "1" and the others play "2", replacing what
    /// TabSetup set.
    /// </summary>
    private void LockTabs(int selectedIndex)
    {
        for (int i = 0; i < 4; i++)
        {
            _uiTab[i]._btnTab.controlIsEnabled = false;
            if (selectedIndex == i)
                _uiTab[i]._imgTab.PlayAnim("1");
            else
                _uiTab[i]._imgTab.PlayAnim("2");
        }
    }

    /// <summary>
    /// Disables and greys tabs 2 to 4 only; the first tab keeps the enabled state and animation it
    /// already had.
    /// </summary>
    private void LockOtherTabs()
    {
        for (int i = 1; i < 4; i++)
        {
            _uiTab[i]._imgTab.PlayAnim("2");
            _uiTab[i]._btnTab.controlIsEnabled = false;
        }
    }

    /// <summary>
    /// Does nothing if the tab is unchanged, unless isDirect is set. Otherwise it records the
    /// previous tab, updates the page count, the tab animations and the label, reloads the lists in
    /// the way the bag state requires, and draws page 1.
    /// </summary>
    public void ChangeTab(InventoryCategory curTab, bool isDirect = false)
    {
        if (_curTab != curTab || isDirect)
        {
            _isChangeTab = true;
            _oldTab = _curTab;
            _curTab = curTab;
            // Valid only for category values 1 to 4; any other value indexes outside the
            // four-entry array.
            _maxPage = _maxPageCount[(int)curTab - 1];

            int tabIndex = (int)_curTab;
            for (int i = 0; i < 4; i++)
                TabSetup(i, tabIndex - 1 == i);

            // State label texts in tab order, indexed the same way as _maxPageCount.
            int[] stateMentCodes = new int[] { 920248006, 920248012, 920248007, 920248008 };
            _txtTabState.Text = LocalizationUtil.GetMent(stateMentCodes[(int)_curTab - 1]);

            switch (_curBagState)
            {
                case BagState.UICharacterState:
                    // The host's current item is cleared before the lists are reloaded.
                    _parent.GetComponent<UICharacterState>()._curItem = null;
                    GetItemList();
                    break;
                case BagState.UIEquipLevelUp:
                    // In host states, the lists are reloaded and tabs locked only when _parent
                    // carries that host component; otherwise the lists keep whatever the last load
                    // filled in.
                    if (_parent.GetComponent<UIEquipLevelUp>() != null)
                    {
                        LockTabs(tabIndex - 1);
                        GetItemList();
                    }
                    break;
                case BagState.UIEquipEnchant:
                    if (_parent.GetComponent<UIEquipEnchant>() != null)
                    {
                        LockTabs(tabIndex - 1);
                        GetItemList();
                    }
                    break;
                case BagState.UIEquipEvolve:
                    if (_parent.GetComponent<UIEquipEvolve>() != null)
                    {
                        LockTabs(tabIndex - 1);
                        GetItemList();
                    }
                    break;
                case BagState.UIItemOptionChange:
                    if (_parent.GetComponent<UIItemOptionChange>() != null)
                    {
                        LockOtherTabs();
                        GetItemList();
                    }
                    break;
                case BagState.UIEquipTransfer:
                    if (_parent.GetComponent<UIEquipTransfer>() != null)
                    {
                        LockOtherTabs();
                        GetItemList();
                    }
                    break;
                case BagState.UIEquipExtract:
                    if (_parent.GetComponent<UIEquipExtract>() != null)
                    {
                        LockOtherTabs();
                        GetItemList();
                    }
                    break;
                default:
                    GetItemList();
                    break;
            }

            // Every tab change starts at page 1, although SetItemSlot can still move to the page
            // of _curItem when _isMovePage is set.
            _pageNum = 1;
            SetPage(false);
        }
    }

    /// <summary>
    /// After a real tab change, clears the new-item badge group of the tab just left; the group id
    /// is the category value. It then shows or hides a badge on each tab i according to group i +
    /// 1. Each badge is created the first time it is needed and only toggled afterwards.
    /// </summary>
    public void SetTabBadge()
    {
        if (_isChangeTab && _curTab != _oldTab)
        {
            _isChangeTab = false;
            SingletonBase<ItemManager>.Instance.RemoveNewBadgeGroup((int)_oldTab);
        }

        for (int i = 0; i < 4; i++)
        {
            if (SingletonBase<ItemManager>.Instance.IsNewBadgeGroup(i + 1))
            {
                if (_uiTab[i]._imgNewBadge == null)
                    _uiTab[i]._imgNewBadge = UIImgNewBadge.Create(_uiTab[i]._btnTab.transform, new Vector3(-32f, 36f, -30f), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
                _uiTab[i]._imgNewBadge.gameObject.SetActive(true);
            }
            else if (_uiTab[i]._imgNewBadge != null)
            {
                _uiTab[i]._imgNewBadge.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Writes "count/_maxSlot" to the tab label; for example, 12 items with 40 open slots show
    /// "12/40". The shared builder is emptied afterwards.
    /// </summary>
    private void SetItemCountText(StringBuilder builder, int itemCount)
    {
        builder.Append(itemCount);
        builder.Append("/");
        builder.Append(_maxSlot);
        _txtTabStateValue.Text = builder.ToString();
        builder.Length = 0;
    }

    /// <summary>
    /// Hides all action buttons, reads _maxSlot, and loads the current tab's items for the hero,
    /// showing buttons again only where the tab and bag state allow them. If the inventory or its
    /// info is missing, _maxSlot keeps its previous value.
    /// </summary>
    public void GetItemList()
    {
        _isIncludeEquiped = false;
        StringBuilder builder = new StringBuilder();
        CharacterInventory inventory = SingletonBase<ItemManager>.Instance.GetInventory<CharacterInventory>(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

        _btnPieceItemCreate.gameObject.SetActive(false);
        _btnDecompose.gameObject.SetActive(false);
        _btnTransfer.gameObject.SetActive(false);
        _btnDecomposeAll.gameObject.SetActive(false);

        if (inventory != null && inventory.GetInvenInfo(_curTab) != null)
            _maxSlot = inventory.GetInvenInfo(_curTab)._openSlot;

        switch (_curTab)
        {
            case InventoryCategory.Equip:
                _itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Equip, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
                _equipedList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.CharacterEquip, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
                // The extract, transfer and extract-all buttons appear on the Equip tab except
                // when the bag itself serves the extract or transfer screens. Transfer also gets a
                // lock overlay while that content is level locked.
                if (_curBagState != BagState.UIEquipExtract && _curBagState != BagState.UIEquipTransfer)
                {
                    _btnDecompose.gameObject.SetActive(true);
                    _btnTransfer.gameObject.SetActive(true);
                    _btnDecomposeAll.gameObject.SetActive(true);
                    bool isTransferLocked = SingletonGameObjectBase<ContentsExcuteManager>.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.EquipTransfer);
                    if (isTransferLocked)
                        UIImgContentsLock.Create(_btnTransfer.transform, UIImgContentsLock.LockType.UIBag, 800204026);
                }

                // These host screens list equipped gear together with bag items, ahead of the
                // unequipped ones in Sort.
                switch (_curBagState)
                {
                    case BagState.UIEquipEvolve:
                    case BagState.UIEquipLevelUp:
                    case BagState.UIEquipEnchant:
                    case BagState.UIItemOptionChange:
                    case BagState.UIEquipTransfer:
                        _isIncludeEquiped = true;
                        break;
                }

                // The count includes equipped items even in states where they are not listed.
                SetItemCountText(builder, _itemList.Count + _equipedList.Count);
                break;
            case InventoryCategory.Normal:
                // In the enchant screen the Normal tab shows no items, and its count text is left
                // as it was.
                if (_curBagState == BagState.UIEquipEnchant)
                {
                    _itemList = new List<ItemBase>();
                    break;
                }
                _itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Normal, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
                if (_itemList != null)
                    SetItemCountText(builder, _itemList.Count);
                break;
            case InventoryCategory.Consumable:
                _itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Consumable, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
                if (_itemList != null)
                    SetItemCountText(builder, _itemList.Count);
                break;
            case InventoryCategory.Piece:
                // Piece-create and decompose are offered only in the character screen.
                if (_curBagState == BagState.UICharacterState)
                {
                    _btnPieceItemCreate.gameObject.SetActive(true);
                    _btnDecompose.gameObject.SetActive(true);
                    _btnTransfer.gameObject.SetActive(false);
                }
                else
                {
                    _btnPieceItemCreate.gameObject.SetActive(false);
                    _btnDecompose.gameObject.SetActive(false);
                    _btnTransfer.gameObject.SetActive(false);
                }
                _itemList = SingletonBase<ItemManager>.Instance.GetItemList(InventoryCategory.Piece, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
                if (_itemList != null)
                    SetItemCountText(builder, _itemList.Count);
                break;
        }
    }

    public void TabSetup(int index, bool isOn)
    {
        if (isOn)
            _uiTab[index]._imgTab.PlayAnim("1");
        else
            _uiTab[index]._imgTab.PlayAnim("0");
    }

    public bool SetCustomMovePage()
    {
        // Moves one page forward but never past _maxPage; false when the page did not change.
        int oldPageNum = _pageNum;
        // For example, with _pageNum 3 and _maxPage 3, the page becomes 4, is clamped back to 3,
        // the page is redrawn anyway, and the method returns false.
        _pageNum++;
        if (_pageNum > _maxPage)
            _pageNum = _maxPage;
        SetPage(false);
        return _pageNum != oldPageNum;
    }

    /// <summary>
    /// Redraws the current page. It updates tab badges, reloads the lists when isItemRefresh is
    /// true, closes any tooltip, writes "page/max", applies the stored sort and filter, fills the
    /// slots, handles state-specific extras and reapplies check marks.
    /// </summary>
    public void SetPage(bool isItemRefresh = false)
    {
        _itemSettingComplete = false;
        SetTabBadge();
        if (isItemRefresh)
            GetItemList();
        // CloseToolTip clears _curItem through SetSelectSlot(null), so the item is saved and
        // restored to keep the selection across the redraw.
        ItemBase curItem = _curItem;
        CloseToolTip();
        _curItem = curItem;

        StringBuilder builder = new StringBuilder();
        builder.Append(_pageNum);
        builder.Append("/");
        builder.Append(_maxPage);
        _txtPage.Text = builder.ToString();
        builder.Length = 0;

        SortItem(_itemSort, _itemSortTarget, _fOption);

        switch (_curBagState)
        {
            case BagState.UICharacterState:
                // One-shot tooltip for the item passed to Setup, shown once the page holding it
                // has been drawn.
                if (_isMovePage && _curItem != null)
                {
                    _isMovePage = false;
                    SetItemToolTip(_curItem, null);
                }
                break;
            case BagState.UIEquipEvolve:
                // The evolve screen uses its own label instead of the tab's state label.
                _txtTabState.Text = LocalizationUtil.GetMent(920246007);
                break;
        }

        _itemSettingComplete = true;
        RefreshCheckItem();
    }

    /// <summary>
    /// Stores the option for later redraws and removes, in place from the end, every item that
    /// fails the parts or grade check; going backwards keeps the remaining indices valid. A null
    /// list or option returns the list unchanged.
    /// </summary>
    private List<ItemBase> Filter(List<ItemBase> items, FilterOption fOption)
    {
        _fOption = fOption;
        if (items != null && fOption != null)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                // An item survives only if both checks pass. For example, with only Parts_Weapon
                // and Grade_All set, weapons of every grade stay and a helmet is removed.
                if (fOption.CheckPartsFilter((int)items[i]._EquipedParts) && fOption.CheckGradeFilter(items[i]._ItemTableInfo.GradeCode))
                    continue;
                items.RemoveAt(i);
            }
        }
        return items;
    }

    /// <summary>
    /// On the Equip tab, sorts both lists with the grade/parts/class comparer and returns a new
    /// list, with equipped items first when _isIncludeEquiped is set. On other tabs, it sorts
    /// _itemList with the grade-code comparer and returns _itemList itself.
    /// </summary>
    private List<ItemBase> Sort(eSORT_TYPE t, ItemBase target = null)
    {
        _itemSort = t;
        _itemSortTarget = target;

        if (_curTab == InventoryCategory.Equip)
        {
            List<ItemBase> sortedList = new List<ItemBase>();
            // NONE and any unlisted value fall back to the ascending comparer. The GRADE_CODE_*
            // names share values 0 and 1 with the GRADE_PARTS_* names, so they select the same
            // cases.
            switch (_itemSort)
            {
                case eSORT_TYPE.GRADE_PARTS_CLASS_LVELUP:
                    _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                    _equipedList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                    break;
                case eSORT_TYPE.GRADE_PARTS_CLASS_LEVELDOWN:
                    _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelDown());
                    _equipedList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelDown());
                    break;
                default:
                    _itemList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                    _equipedList.Sort(new ItemManager.ItemSort.SortGradePartsClassLevelUp());
                    break;
            }

            if (_isIncludeEquiped)
                sortedList.AddRange(_equipedList);
            sortedList.AddRange(_itemList);
            return sortedList;
        }

        switch (_itemSort)
        {
            case eSORT_TYPE.GRADE_PARTS_CLASS_LVELUP:
                _itemList.Sort(new ItemManager.ItemSort.SortGradeCodeLevelUp());
                break;
            case eSORT_TYPE.GRADE_PARTS_CLASS_LEVELDOWN:
                _itemList.Sort(new ItemManager.ItemSort.SortGradeCodeLevelDown());
                break;
            default:
                _itemList.Sort(new ItemManager.ItemSort.SortGradeCodeLevelUp());
                break;
        }
        return _itemList;
    }

    /// <summary>
    /// Fixed order: sort, then filter, then place the page, so filtering works on the already
    /// ordered list.
    /// </summary>
    public void SortItem(eSORT_TYPE t, ItemBase target = null, FilterOption fOption = null)
    {
        List<ItemBase> items = Sort(t, target);
        items = Filter(items, fOption);
        SetItemSlot(items);
    }

    /// <summary>
    /// Places the current page of items into the 16 reused slots. Slot i shows list index i + (page
    /// − 1)·16; for example, page 2, slot 3 shows index 19. A position past the items stays open
    /// while its index is below _maxSlot and is locked otherwise; with 10 items and _maxSlot 18,
    /// index 16 is open and empty and index 19 is locked.
    /// </summary>
    private void SetItemSlot(List<ItemBase> items)
    {
        int itemCount = 0;
        if (items != null)
            itemCount = items.Count;

        if (_isMovePage)
        {
            for (int i = 0; i < itemCount; i++)
            {
                if (_curItem == null)
                    break;
                if (_curItem._ItemSerialCode.CompareTo(items[i]._ItemSerialCode) != 0)
                    continue;
                // Page of the found item: index 20 with 16 slots gives 20 / 16 + 1 = 2.
                _pageNum = i / _slotTotalCount + 1;
                break;
            }
        }

        // Runs after the list for this page is chosen, and reorders _itemList itself.
        SortItemListBySp();

        for (int i = 0; i < _slotTotalCount; i++)
        {
            int itemIndex = i + (_pageNum - 1) * _slotTotalCount;
            ItemBase item = null;
            _slotList[i]._open = true;

            if (itemIndex < itemCount)
                item = items[itemIndex];
            else if (itemIndex >= _maxSlot)
                _slotList[i]._open = false;

            _slotList[i]._uiItem.SetData(item);
            _slotList[i]._uiItem.SetToolTip(true, eUI_TYPE.BAG, transform);
            _slotList[i]._uiItem.SetSlot(_slotList[i]._open);

            // New-item badges are updated only in the character screen and only on occupied slots.
            if (_curBagState != BagState.UICharacterState)
                continue;
            if (item == null)
                continue;

            bool isNew = SingletonBase<ItemManager>.Instance.IsNewItem(item);
            _slotList[i]._uiItem.SetNewBadge(isNew);
        }

        // Re-highlights _curItem if it is on this page, or hides the highlight if it is not.
        SetSelectSlot(_curItem, false);
    }

    /// <summary>
    /// Picks a fixed item code for the hero's class. If the hero owns that item and it is not
    /// equipped, the method swaps the first matching entry in _itemList into index 0. It returns
    /// without change when there is no hero, the class is not listed or the item is not found.
    /// </summary>
    private void SortItemListBySp()
    {
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero == null)
            return;

        int itemCode = 0;
        switch ((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode)
        {
            case Constants.HeroClassCode.Knight:
                itemCode = 101020006;
                break;
            case Constants.HeroClassCode.Archer:
                itemCode = 102020006;
                break;
            case Constants.HeroClassCode.Wizard:
                itemCode = 103020006;
                break;
            case Constants.HeroClassCode.Hammerlin:
                itemCode = 104020006;
                break;
            case Constants.HeroClassCode.Assassin:
                itemCode = 105020006;
                break;
            default:
                return;
        }

        ItemBase spItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
        if (spItem == null)
            return;

        EquipmentItem equipment = spItem as EquipmentItem;
        if (!equipment.IsEquiped && _itemList != null)
        {
            for (int i = 0; i < _itemList.Count; i++)
            {
                if (spItem._ItemCode == _itemList[i]._ItemCode)
                {
                    ItemBase temp = _itemList[0];
                    _itemList[0] = _itemList[i];
                    _itemList[i] = temp;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// The empty tooltip is created once under the bag at (−30, −40, −500); later calls only show
    /// it again with the new text.
    /// </summary>
    public void SetEmptyToolTip(int mentCode)
    {
        if (_emptyToolTip == null)
        {
            _emptyToolTip = UIBtnEmptyToolTip.Create(transform, mentCode);
            _emptyToolTip.transform.parent = transform;
            _emptyToolTip.transform.localScale = new Vector3(1f, 1f, 1f);
            _emptyToolTip.transform.localPosition = new Vector3(-30f, -40f, -500f);
        }
        else
        {
            _emptyToolTip.gameObject.SetActive(true);
            _emptyToolTip.ReSetup(mentCode);
        }
    }

    /// <summary>
    /// CloseToolTip runs first because it clears _curItem, which is then set to the new item. The
    /// host is told about the selection, the slot is highlighted and TooltipManager opens the
    /// tooltip with the given close callback.
    /// </summary>
    public void SetItemToolTip(ItemBase item, UIItemTooltipRenewal.CmdClose closeTooltip = null)
    {
        CloseToolTip();
        _curItem = item;

        switch (_curBagState)
        {
            case BagState.UICharacterState:
                _parent.GetComponent<UICharacterState>().SetSelectSlot(item, false);
                break;
            case BagState.UIEquipEvolve:
                _parent.GetComponent<UIEquipEvolve>().CloseIngredientToolTip();
                break;
        }

        SetSelectSlot(item, false);
        SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(item, eUI_TYPE.BAG, transform, closeTooltip);
    }

    public void CloseToolTip()
    {
        CloseToolTip(string.Empty);
    }

    /// <summary>
    /// Any name other than "EquipItemToolTip", including the empty default, clears the selection in
    /// the bag and, in the character screen, in the host. In the evolve screen, the host's
    /// ingredient tooltip is always hidden.
    /// </summary>
    public void CloseToolTip(string name)
    {
        if (string.Compare(name, "EquipItemToolTip") != 0)
        {
            if (_curBagState == BagState.UICharacterState)
                _parent.GetComponent<UICharacterState>().SetSelectSlot(null, true);
            SetSelectSlot(null, true);
        }

        if (_curBagState == BagState.UIEquipEvolve)
        {
            UIEquipEvolve equipEvolve = _parent.GetComponent<UIEquipEvolve>();
            if (equipEvolve != null)
                equipEvolve.SetIngredientToolTip(equipEvolve._toolTipItemCode, false);
        }
    }

    /// <summary>
    /// A null item clears _curItem and hides the highlight. isDirect only hides the highlight.
    /// Otherwise the highlight is created if needed and moved onto every slot whose item Compare()s
    /// equal, so the last match wins; with no match on this page it is hidden.
    /// </summary>
    public void SetSelectSlot(ItemBase selectedSlot, bool isDirect = false)
    {
        if (selectedSlot == null)
        {
            _curItem = null;
            if (_imgSelect != null)
                _imgSelect.gameObject.SetActive(false);
        }

        if (isDirect)
        {
            if (_imgSelect != null)
                _imgSelect.gameObject.SetActive(false);
        }
        else
        {
            if (_imgSelect == null)
                CreateSelectImg();

            bool isFound = false;
            for (int i = 0; i < _slotList.Count; i++)
            {
                if (_slotList[i]._uiItem._item != null && selectedSlot != null && _slotList[i]._uiItem._item.Compare(selectedSlot))
                {
                    isFound = true;
                    SetSelectImg(_slotList[i]._uiItem.transform);
                }
            }

            if (!isFound && _imgSelect != null)
                _imgSelect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows "1 / 1" once an evolve target is chosen and "0 / 1" before that.
    /// </summary>
    public void SetEvolveSelectTxt()
    {
        _txtTabStateValue.Text = SingletonBase<ItemManager>.Instance._EvolveEquipController._TargetEquip == null ? "0 / 1" : "1 / 1";
    }

    public void AttachStorageAction(Action<UIStorage> openAction, Action closeAction)
    {
        _storageOpenAction = openAction;
        _storageCloseAction = closeAction;
    }

    /// <summary>
    /// Acts only on PRESS. Going below page 1 puts _pageNum back to 1 without a redraw; for
    /// example, page 1 → 0 → 1 leaves the page as it was.
    /// </summary>
    private void OnClickLeft(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_arrow, 1f, false);
            _pageNum--;
            if (_pageNum > 0)
                SetPage(false);
            else
                _pageNum = 1;
        }
    }

    /// <summary>
    /// Going past _maxPage clamps _pageNum back without a redraw.
    /// </summary>
    private void OnClickRight(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_arrow, 1f, false);
            _pageNum++;
            if (_pageNum > _maxPage)
                _pageNum = _maxPage;
            else
                SetPage(false);
        }
    }

    /// <summary>
    /// Parses only the last character of the button name, so "_btnTab3" gives category 3; this
    /// works only while every tab number is a single digit.
    /// </summary>
    private void OnClickTab(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.select_basic, 1f, false);
            string tabName = ptr.targetObj.name;
            ChangeTab((InventoryCategory)Convert.ToInt32(tabName.Substring(tabName.Length - 1, 1)), false);
        }
    }

    /// <summary>
    /// Plays only the click animation and sound, and only in the character and level-up screens.
    /// </summary>
    private void OnClickDecomposeAndCreate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            if (_curBagState != BagState.UICharacterState && _curBagState != BagState.UIEquipLevelUp)
                return;
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        }
    }

    /// <summary>
    /// Every action button reacts only to PRESS; it clears other targets, plays feedback and hands
    /// the request to ContentsExcuteManager, which decides whether the content runs.
    /// </summary>
    private void OnClickPieceItemCreate(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform, null);
        PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.MakeShardeItem, null, null, new object[0]);
    }

    /// <summary>
    /// The decompose button starts the EquipExtract content.
    /// </summary>
    private void OnClickDecompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform, null);
        PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipExtract, null, null, new object[0]);
    }

    /// <summary>
    /// Opens the extract-all popup directly under the bag, not through ContentsExcuteManager.
    /// </summary>
    private void OnClickDecomposeAll(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform, null);
        PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        UIEquipAllExtractPopUp.Create(transform);
    }

    private void OnClickTransfer(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.PRESS)
            return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        PlayClickAction(ptr.targetObj.transform, null);
        PlayUISound(UIConstants.UISound.button_basic, 1f, false);
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipTransfer, null, null, new object[0]);
    }

    private void OnClickMoveOtherUI(ref POINTER_INFO ptr)
    {
    }

    /// <summary>
    /// Skipped while the bag is inactive. Otherwise it reloads and redraws, then looks _curItem up
    /// again by serial: it becomes null if the hero no longer has the item, or the current copy if
    /// it still exists, whose tooltip is reopened.
    /// </summary>
    public override void Refresh()
    {
        if (!transform.gameObject.activeInHierarchy)
            return;

        SetPage(true);
        if (_curItem == null)
            return;

        if (!SingletonBase<ItemManager>.Instance.IsExistItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curItem._ItemSerialCode))
            _curItem = null;
        else
            _curItem = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _curItem._ItemSerialCode);

        if (_curItem == null)
            return;

        SetItemToolTip(_curItem, null);
    }

    /// <summary>
    /// The first enable is skipped because Setup already draws the bag; every later enable
    /// refreshes it.
    /// </summary>
    private void OnEnable()
    {
        if (!_isInit)
            Refresh();
        _isInit = false;
    }

    /// <summary>
    /// Besides the base close, drops the new-item sequence list, closes the two alert contents and
    /// clears the new badges of the tab shown last.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (_newItemSeqList.Count > 0)
            _newItemSeqList.Clear();

        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.ItemEvolutionAble);
        SingletonGameObjectBase<AlertManager>.Instance.OnCloseContent(Constants.AlertType.ItemAlchemyAble);
        SingletonBase<ItemManager>.Instance.RemoveNewBadgeGroup((int)_curTab);
    }

    /// <summary>
    /// An empty or unknown serial leaves _curItem unchanged. Neither overload redraws anything.
    /// </summary>
    public void SetCurItem(string itemSerial)
    {
        if (itemSerial == string.Empty)
            return;

        ItemBase item = SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemSerial);
        if (item != null)
            SetCurItem(item);
    }

    public void SetCurItem(ItemBase item)
    {
        _curItem = item;
    }

    /// <summary>
    /// Searches only the slots of the visible page and returns the first slot whose item has the
    /// code, or null.
    /// </summary>
    public UIItem FindItemSlot(int itemCode)
    {
        for (int i = 0; i < _slotList.Count; i++)
        {
            if (_slotList[i]._uiItem._item == null)
                continue;
            if (_slotList[i]._uiItem._item._ItemCode == itemCode)
                return _slotList[i]._uiItem;
        }
        return null;
    }

    /// <summary>
    /// The highlight particle is created under the bag and registered in _UnloadPathKeyParticle
    /// with its resource key before it is resized.
    /// </summary>
    protected void CreateSelectImg()
    {
        _imgSelect = CreateChild<UIParticleController>(transform, 567709, "UIBtnBagSelectEffect", new Vector3(0f, 0f, 0f));
        if (_imgSelect != null)
            _UnloadPathKeyParticle.Add(_imgSelect, 567709);
        _imgSelect.SetResize(240f);
    }

    /// <summary>
    /// Reparents the highlight under the slot at z −80, so it follows that slot, and restarts its
    /// effect.
    /// </summary>
    protected void SetSelectImg(Transform target)
    {
        _imgSelect.transform.parent = target;
        _imgSelect.transform.localScale = new Vector3(1f, 1f, 1f);
        _imgSelect.transform.localPosition = new Vector3(0f, 0f, -80f);
        _imgSelect.gameObject.SetActive(true);
        _imgSelect.Play();
    }

    /// <summary>
    /// Reloads the data of the first visible slot showing the serial from ItemManager; slots on
    /// other pages change on the next draw.
    /// </summary>
    public void RefreshSlot(string serial)
    {
        for (int i = 0; i < _slotList.Count; i++)
        {
            if (_slotList[i]._uiItem._item == null)
                continue;
            if (_slotList[i]._uiItem._item._ItemSerialCode != serial)
                continue;
            _slotList[i]._uiItem.SetData(SingletonBase<ItemManager>.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, serial));
            break;
        }
    }

    /// <summary>
    /// Bound to one slot position in CreateBtnBag and forwards clicks to SelectItem, provided the
    /// bag reference is not null.
    /// </summary>
    private class CmdBagSelectItem : CommandPattern
    {
        private int _idx;
        private UIBag _wnd;

        public CmdBagSelectItem(UIBag wnd, int idx)
        {
            _idx = idx;
            _wnd = wnd;
        }

        public override void execute()
        {
            if (_wnd != null)
                _wnd.SelectItem(_idx);
        }
    }

    /// <summary>
    /// One grid cell: its UIItem view and whether the position is open (within _maxSlot) or locked.
    /// </summary>
    public class SLOT
    {
        public UIItem _uiItem;
        public bool _open;
    }

    /// <summary>
    /// Grade and parts filter held as a set of codes. It starts with Grade_All and Parts_All, which
    /// pass everything; adding a specific grade or part removes the matching All marker, so only
    /// the listed codes pass from then on. Filters added by repeated calls accumulate.
    /// </summary>
    public class FilterOption
    {
        private HashSet<FilterList> filters;

        public FilterOption()
        {
            CreateFilter();
        }

        private void CreateFilter()
        {
            filters = new HashSet<FilterList>();
            filters.Add(FilterList.Grade_All);
            filters.Add(FilterList.Parts_All);
        }

        private void AddFilter(int filterCode)
        {
            if (!filters.Contains((FilterList)filterCode))
                filters.Add((FilterList)filterCode);
        }

        /// <summary>
        /// Lower_Grade adds every grade from gradeCode down to Green, and Higher_Grade adds every
        /// grade up to Red; for example, Grade_Purple with Lower_Grade adds Purple, Blue and Green.
        /// </summary>
        public void SetGradeFilterOption(int gradeCode, CheckGradeType gradeType = CheckGradeType.Same_Grade)
        {
            if (filters == null)
                CreateFilter();

            if (filters.Contains(FilterList.Grade_All))
                filters.Remove(FilterList.Grade_All);

            switch (gradeType)
            {
                case CheckGradeType.Same_Grade:
                    AddFilter(gradeCode);
                    break;
                case CheckGradeType.Lower_Grade:
                    for (int code = gradeCode; code >= (int)FilterList.Grade_Green; code--)
                        AddFilter(code);
                    break;
                case CheckGradeType.Higher_Grade:
                    for (int code = gradeCode; code <= (int)FilterList.Grade_Red; code++)
                        AddFilter(code);
                    break;
            }
        }

        /// <summary>
        /// A null or empty list returns early, so Grade_All stays and every grade still passes.
        /// </summary>
        public void SetGradeFilterOptions(List<int> gradeCodes)
        {
            if (gradeCodes == null || gradeCodes.Count == 0)
                return;

            if (filters == null)
                CreateFilter();

            if (filters.Contains(FilterList.Grade_All))
                filters.Remove(FilterList.Grade_All);

            for (int i = 0; i < gradeCodes.Count; i++)
                AddFilter(gradeCodes[i]);
        }

        public void SetPartsFilterOption(int partsCode)
        {
            if (filters == null)
                CreateFilter();

            if (filters.Contains(FilterList.Parts_All))
                filters.Remove(FilterList.Parts_All);

            AddFilter(partsCode);
        }

        /// <summary>
        /// As with grades, a null or empty list leaves Parts_All in place.
        /// </summary>
        public void SetPartsFilterOptions(List<int> partsCodes)
        {
            if (partsCodes == null || partsCodes.Count == 0)
                return;

            if (filters == null)
                CreateFilter();

            if (filters.Contains(FilterList.Parts_All))
                filters.Remove(FilterList.Parts_All);

            for (int i = 0; i < partsCodes.Count; i++)
                AddFilter(partsCodes[i]);
        }

        public bool CheckGradeFilter(int filterCode)
        {
            if (CheckFilterOption((int)FilterList.Grade_All))
                return true;
            return CheckFilterOption(filterCode);
        }

        public bool CheckPartsFilter(int filterCode)
        {
            if (CheckFilterOption((int)FilterList.Parts_All))
                return true;
            return CheckFilterOption(filterCode);
        }

        /// <summary>
        /// Grades and parts share one set; their code ranges (110… and 120…) keep them apart.
        /// </summary>
        public bool CheckFilterOption(int filterCode)
        {
            if (filters.Contains((FilterList)filterCode))
                return true;
            return false;
        }

        public enum CheckGradeType
        {
            Same_Grade = 0,
            Lower_Grade = 1,
            Higher_Grade = 2,
        }

        public enum FilterList
        {
            Grade_All = 110000000,
            Grade_Green = 110000001,
            Grade_Blue = 110000002,
            Grade_Purple = 110000003,
            Grade_Gold = 110000004,
            Grade_Red = 110000005,
            Parts_All = 120000000,
            Parts_Weapon = 120000001,
            Parts_Sub_Weapon = 120000002,
            Parts_Helmet = 120000003,
            Parts_Armor = 120000004,
            Parts_Gloves = 120000005,
            Parts_Sheos = 120000006,
            Parts_Ring = 120000007,
            Parts_Earring = 120000008,
            Parts_Necklace = 120000009,
            Parts_Medal = 120000010,
            Parts_Wing = 120000011,
        }
    }

    public class BagTab
    {
        public UIButton _btnTab;
        public PackedSprite _imgTab;
        public SpriteText _txtTab;
        public UIImgNewBadge _imgNewBadge;
    }

    /// <summary>
    /// SetFromBagState compares states with &lt;=, and the other methods switch on them, so the
    /// numeric order matters.
    /// </summary>
    public enum BagState
    {
        None = 0,
        UICharacterState = 1,
        UIEquipEvolve = 2,
        UIEquipLevelUp = 3,
        UIEquipEnchant = 4,
        UIItemOptionChange = 5,
        UIEquipTransfer = 6,
        UIEquipExtract = 7,
    }

    public delegate void CmdSelectedItem(ItemBase item);

    public delegate void CmdSelectedUIItem(UIItem item);

    /// <summary>
    /// The GRADE_CODE_* names alias the GRADE_PARTS_* values, and the switches in Sort test only
    /// the GRADE_PARTS_* names.
    /// </summary>
    public enum eSORT_TYPE
    {
        GRADE_PARTS_CLASS_LVELUP = 0,
        GRADE_PARTS_CLASS_LEVELDOWN = 1,
        GRADE_CODE_LEVELUP = 0,
        GRADE_CODE_LEVELDOWN = 1,
        NONE = 2,
    }
}
