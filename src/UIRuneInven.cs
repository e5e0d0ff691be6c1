/*
 * Drives the rune inventory window, which shows the player's runes one rank at a time in a 4-by-4
 * grid of 16 slots with paging, a sort toggle, rank tabs and new-rune badges. Setup builds the
 * slots and text and then calls SwitchTap, which records the rank in RuneManager and recomputes
 * the last page before SetSwitchTap and SwitchPage refill the grid through InsertSlots. The
 * current tab index, page, sort direction and InvenState are shared by every refresh, and
 * InvenState decides which compose window InsertSlots asks for checker marks. Other windows call
 * SetSelectState, the Open* methods and GetAutoComposeRune to drive selection, and CloseProccess
 * tears down everything this window created.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIRuneInven : UIContainerBase
{
    protected BTButton _imgBg;
    protected PackedSprite _imgTitleBg;
    protected SpriteText _txtGrade;
    protected SpriteText _txtAmount;
    protected BTButton _imgFrame;
    protected BTButton _imgPageBg;
    protected UIButton _btnPrev;
    protected UIButton _btnNext;
    protected SpriteText _txtPage;
    protected UIButton _btnSort;
    protected PackedSprite _imgSplitLine;
    protected UIButton _btnBuy;
    protected PackedSprite _imgBuyInfomation;
    protected SpriteText _txtBuyInfomation;
    protected SpriteText _txtBuy;
    protected Transform _tapContainer;

    /// <summary>
    /// Mode of the window; InsertSlots uses it to choose which compose window decides the slot
    /// checkers, and SetSwitchTap uses it to lock tabs.
    /// </summary>
    public enum InvenState
    {
        Equip,
        Compose,
        DesignCompose,
    }

    /// <summary>
    /// Number of rank tabs built in SetChild; tabs at index _UseTapCount and above are hidden by
    /// SetSwitchTap, so with both set to 7 none are hidden.
    /// </summary>
    private static readonly int _TapCount = 7;
    private static readonly int _UseTapCount = 7;
    /// <summary>
    /// Slots per page; page p shows runes from (p-1)*16 up to p*16-1 of the tab's list.
    /// </summary>
    private static readonly int _MaxSlot = 16;
    /// <summary>
    /// 160 equals 10 full pages of _MaxSlot slots.
    /// </summary>
    public static readonly int _MaxTotalSlot = 160;

    public enum SelectOption
    {
        CheckerActive,
        CheckerDisable,
        OutLineActive,
        OutLineDisable,
    }
    public enum AllSelectOption
    {
        AllActive,
        AllDisable,
        AllCheckerActive,
        AllCheckerDisable,
        AllOutLineActive,
        AllOutLineDisable,
    }
    private enum TapAnim
    {
        Enable,
        Select,
        Disable
    }

    /// <summary>
    /// One rank tab; the tab at index i always holds rank i+1, and OnClickTap reads i back from the
    /// last character of the tab object's name.
    /// </summary>
    struct Tap
    {
        public RuneConstant.RuneRank _runeRank;
        public PackedSprite _imgTap;
        public UIButton _btnTap;
        public SpriteText _txtTap;
        public UIImgNewBadge _imgNewBadge;
    }
    /// <summary>
    /// _currTapIndex is zero-based and its rank is _currTapIndex+1; _currPage runs from 1 to
    /// _lastPage.
    /// </summary>
    private Tap[] _taps;
    private int _currTapIndex;
    private int _currPage;
    private int _lastPage;
    private int _MaxRuneCount;
    private UIItemRune[] _slots;
    private InvenState _currInvenState;
    /// <summary>
    /// False sorts by shape type descending and true by shape type ascending; option code breaks
    /// ties in ascending order either way.
    /// </summary>
    private bool _isShapeUpSort;

    private UICommonBase _uiTitle;
    private UIRuneRoot _uiRuneRoot;

    public static string GetDefaultName()
    {
        return "UIRuneInven";
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    /// <summary>
    /// Teardown order: the rune root, the slot objects, the title, the inventory popup and the
    /// current action rune close before this container is destroyed, and then RuneManager captures
    /// the rune list and drops the new-rune marks of the tab last shown.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        if (_uiRuneRoot != null)
        {
            _uiRuneRoot.Close();
        }

        for(int i = 0; i < _slots.Length; ++i)
        {
            if (_slots[i] != null)
            {
                _slots[i].DestroyContainer();
            }
        }
        // _slots is left null here, so nothing may touch the slots after closing.
        _slots = null;

        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInvenPopup.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIRuneInvenPopup.GetDefaultName());
        }

        if(SingletonBase<RuneManager>.Instance._CurActionRune != null)
        {
            SingletonBase<RuneManager>.Instance._CurActionRune.Close();
        }

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);

        SingletonBase<RuneManager>.Instance.CaptuerMyRuneList();
        // Uses the same zero-based to rank mapping as SwitchTap, e.g. tab 2 clears rank 3.
        SingletonBase<RuneManager>.Instance.RemoveNewRune((RuneConstant.RuneRank)_currTapIndex + 1);
    }

    /// <summary>
    /// Shows or hides the rune root together with this window; on reactivation it redraws the same
    /// tab, so SwitchTap takes its same-tab path and keeps the new badges of that tab.
    /// </summary>
    protected override void OnActiveBackStepUI(bool isActive)
    {
        if (_uiRuneRoot != null)
        {
            _uiRuneRoot.gameObject.SetActive(isActive);
        }

        if(isActive)
        {
            SwitchTap(_currTapIndex, false);
        }
    }

    /// <summary>
    /// Builds the container and runs Setup at once, so a caller gets a window that is already
    /// filled and open.
    /// </summary>
    public static UIRuneInven Create(bool isCreateTitle = true)
    {
        UIRuneInven instance = Create<UIRuneInven>(GetDefaultName(), 351174, false);
        instance.Setup(isCreateTitle);

        return instance;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    /// <summary>
    /// Finds the widgets by child name under _imgBg and wires the page, sort, buy and tab buttons;
    /// each tab must be named "_imgTap" followed by its index.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        _imgBg = FindChildComponent<BTButton>(transform, "_imgBg");
        _imgTitleBg = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgTitleBg");
        _txtGrade = FindChildComponent<SpriteText>(_imgTitleBg.transform, "_txtGrade");
        _txtAmount = FindChildComponent<SpriteText>(_imgTitleBg.transform, "_txtAmount");
        _imgFrame = FindChildComponent<BTButton>(_imgBg.transform, "_imgFrame");
        _imgPageBg = FindChildComponent<BTButton>(_imgFrame.transform, "_imgPageBg");
        _btnPrev = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnPrev", OnClickPrev);
        _btnNext = AddInputDelegate<UIButton>(_imgPageBg.transform, "_btnNext", OnClickNext);
        _txtPage = FindChildComponent<SpriteText>(_imgPageBg.transform, "_txtPage");
        _btnSort = AddInputDelegate<UIButton>(_imgFrame.transform, "_btnSort", OnClickSort);
        _imgSplitLine = FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgSplitLine");
        _imgBuyInfomation = FindChildComponent<PackedSprite>(_imgBg.transform, "_imgBuyInfomation");
        _txtBuyInfomation = FindChildComponent<SpriteText>(_imgBuyInfomation.transform, "_txtBuyInfomation");
        _btnBuy = AddInputDelegate<UIButton>(_imgBg.transform, "_btnBuy", OnClickBuy);
        _txtBuy = FindChildComponent<SpriteText>(_btnBuy.transform, "_txtBuy");
        _tapContainer = _imgBg.transform.FindChild("_tapContainer");

        _taps = new Tap[_TapCount];

        for(int i=0; i<_taps.Length; ++i)
        {
            // Rank values start at 1, so tab 0 is rank 1 and tab 6 is rank 7.
            _taps[i]._runeRank = (RuneConstant.RuneRank)(i + 1);
            _taps[i]._imgTap = FindChildComponent<PackedSprite>(_tapContainer, "_imgTap" + i);
            _taps[i]._btnTap = AddInputDelegate<UIButton>(_taps[i]._imgTap.transform, "_btnTap", OnClickTap);
            _taps[i]._txtTap = FindChildComponent<SpriteText>(_taps[i]._imgTap.transform, "_txtTap");
            _taps[i]._imgNewBadge = UIImgNewBadge.Create(_taps[i]._imgTap.transform, new Vector3(-60.0f, 22.0f, -10.0f), UIImgNewBadge.eBADGE_IMG_KEY.NBadge);
        }
    }

    /// <summary>
    /// Resets the view to the Equip state on tab 0, page 1 and descending shape sort, then builds
    /// the slot grid, fills the text, places the window and opens it.
    /// </summary>
    public void Setup(bool isCreateTitle)
    {
        if(isCreateTitle && _uiTitle == null)
        {
            // The title bar's close action calls the base Close of this container.
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIRuneInven, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin, UIConstants.Property.None, () => base.Close());
        }

        // Both RuneManager touch flags start cleared; every click handler here returns early while
        // either flag is set.
        SingletonBase<RuneManager>.Instance.IsTouchInventoryRune = false;
        SingletonBase<RuneManager>.Instance.IsTouchEquippedRune = false;

        _currInvenState = InvenState.Equip;
        _currTapIndex = 0;
        _currPage = 1;
        _isShapeUpSort = false;

        // The 16 slots are built once and reused on every page; InsertSlots only replaces their
        // contents.
        _slots = new UIItemRune[_MaxSlot];

        float posX = -150.0f;
        float posY = 175.0f;

        // Four slots per row, 100 apart: x runs -150, -50, 50, 150 and each fourth slot starts a
        // new row 100 lower, so rows sit at y 175, 75, -25 and -125.
        for (int i = 0; i < _slots.Length; ++i)
        {
            if(i > 0 && i % 4 == 0)
            {
                posX = -150.0f;
                posY -= 100.0f;
            }
            _slots[i] = UIItemRune.Create(_imgFrame.transform, new Vector2(posX, posY));
            _slots[i].name += i.ToString("D2");
            posX += 100.0f;
        }

        // Rune capacity read from the data table; it is only shown as the right side of the amount
        // text.
        _MaxRuneCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(220610001, "slot_count");
        _txtBuyInfomation.Text = LocalizationUtil.GetMent(920266018);    // 리스트 페이지를 추가하여 룬조각을 획득할 수 있습니다.
        _txtBuy.Text = LocalizationUtil.GetMent(920266006);     // 확장하기

        for (int i = 0; i < _taps.Length; ++i)
        {
            // Tab labels come from consecutive localization ids, one per tab index.
            _taps[i]._txtTap.Text = LocalizationUtil.GetMent(920266101 + i);
        }
		// NEW 표시를 갱신합니다.
		GameUtil.SetPlayerPrefsFromString("NewRunes", new List<int>());

        // 위치 조정.
        SetTransform();

        // _currTapIndex is already 0 here, so SwitchTap takes its same-tab path and clears no
        // new-rune marks, while InsertSlots still refreshes the badges.
        SwitchTap(0, true);

        Open();
    }

    public InvenState GetInvenState()
    {
        return _currInvenState;
    }

    public Vector3 GetInvenPosition()
    {
        return _imgBg.transform.position;
    }

    /// <summary>
    /// Clears every slot, then fills the current page from the current rank's rune list, sorted by
    /// the current direction unless isUseSort is false, in which case the list is used in the order
    /// RuneManager returns it.
    /// </summary>
    public void InsertSlots(bool isUseSort = true)
    {
        for (int i = 0; i < _slots.Length; ++i)
        {
            if (_slots[i] != null)
            {
                _slots[i].Clear();
            }
        }

        List<Rune> swapRunes;
        if (isUseSort)
        {
            swapRunes = GetSortRunes(_isShapeUpSort);
        }
        else
        {
            swapRunes = SingletonBase<RuneManager>.Instance._RuneInventory.GetInventoryRuneList((RuneConstant.RuneRank)_currTapIndex + 1);
        }

        List<Rune> copyRunes = new List<Rune>();
        // Index of the first rune on this page, e.g. page 3 starts at 32.
        int firstRuneIndex = (_currPage - 1)*_MaxSlot;
        float posX = -150.0f;
        float posY = 175.0f;

        copyRunes.AddRange(swapRunes.ToArray());

        for(int i=0; i<_MaxSlot; ++i)
        {
            int runeIndex = i + firstRuneIndex;

            if (i > 0 && i % 4 == 0)
            {
                posX = -150.0f;
                posY -= 100.0f;
            }

            // Slots past the end of the list get a null rune, so a partly filled last page shows
            // empty slots, e.g. 35 runes leave slots 3 to 15 of page 3 empty.
            _slots[i].SetInfo((runeIndex < copyRunes.Count ? copyRunes[runeIndex] : null), new Vector2(posX, posY));
            posX += 100.0f;

            // In compose modes the checker of each filled slot mirrors whether the open compose
            // window already holds that rune; Equip mode leaves checkers as SetInfo set them.
            switch (_currInvenState)
            {
                case InvenState.Compose:
                    {
                        UIRuneCompose instsnace = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneCompose>(UIRuneCompose.GetDefaultName());
                        if (instsnace != null && _slots[i] != null && _slots[i]._Rune != null)
                        {
                            // The compose window matches runes by their _Sequence value.
                            if (instsnace.IsAddedRune(_slots[i]._Rune._Sequence) == true)
                            {
                                _slots[i].SetCheckerActive(true);
                            }
                            else
                            {
                                _slots[i].SetCheckerActive(false);
                            }
                        }
                    }
                    break;

                case InvenState.DesignCompose:
                    {
                        UIRuneDesignCompose instance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneDesignCompose>(UIRuneDesignCompose.GetDefaultName());
                        if (instance != null && _slots[i] != null && _slots[i]._Rune != null)
                        {
                            // The design compose window is handed the whole rune, not only its
                            // sequence.
                            if (instance.IsRegistRune(_slots[i]._Rune) == true)
                            {
                                _slots[i].SetCheckerActive(true);
                            }
                            else
                            {
                                _slots[i].SetCheckerActive(false);
                            }
                        }
                    }
                    break;
            }
        }

        // An empty rank still counts as one page so the page text reads 1/1.
        if(copyRunes == null || copyRunes.Count == 0)
        {
            _lastPage = 1;
        }
        else
        {
            SetLastPage(copyRunes);
        }
        // The amount shows every rune of the current rank, not only those on this page.
        _txtAmount.Text = (copyRunes != null ? copyRunes.Count : 0) + "/" + _MaxRuneCount;    // 칸 수.
        _txtPage.Text = _currPage + "/" + _lastPage;

		// NEW 표시 갱신
		RefreshNewBadge();
    }

    /// <summary>
    /// Sort, compose and other windows call this to redraw the current page in the current sort
    /// order.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        InsertSlots();
    }

    /// <summary>
    /// Clears every checker and outline, then closes the inventory popup when one is open.
    /// </summary>
    public void SetUnSelect()
    {
        SetSelectState(AllSelectOption.AllDisable);
        
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInvenPopup.GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRuneInvenPopup.GetDefaultName()).Close();
        }
    }

    /// <summary>
    /// Applies the option to each slot that holds a rune; empty slots are skipped so they never
    /// show a checker or outline.
    /// </summary>
    public void SetSelectState(AllSelectOption selectOption)
    {
        for(int i = 0; i < _slots.Length; ++i)
        {
            if(_slots[i] == null)
            {
                continue;
            }
            
            if(_slots[i]._Rune == null)
            {
                continue;
            }

            switch (selectOption)
            {
                case AllSelectOption.AllActive:
                    {
                        _slots[i].SetCheckerActive(true);
                        _slots[i].SetOutLineActive(true);
                    }
                    break;
                case AllSelectOption.AllDisable:
                    {
                        _slots[i].SetCheckerActive(false);
                        _slots[i].SetOutLineActive(false);
                    }
                    break;
                case AllSelectOption.AllOutLineActive:
                    {
                        _slots[i].SetOutLineActive(true);
                    }
                    break;
                case AllSelectOption.AllOutLineDisable:
                    {
                        _slots[i].SetOutLineActive(false);
                    }
                    break;
                case AllSelectOption.AllCheckerActive:
                    {
                        _slots[i].SetCheckerActive(true);
                    }
                    break;
                case AllSelectOption.AllCheckerDisable:
                    {
                        _slots[i].SetCheckerActive(false);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Finds the slot whose rune has the same _Sequence as the given rune and applies the option to
    /// it only; it stops at the first match, and does nothing when the rune is not on the current
    /// page.
    /// </summary>
    public void SetSelectState(SelectOption selectOption, Rune rune)
    {
        for(int i = 0; i < _slots.Length; ++i)
        {
            if(_slots[i] == null)
            {
                continue;
            }
            if(_slots[i]._Rune == null)
            {
                continue;
            }
            if(_slots[i]._Rune._Sequence != rune._Sequence)
            {
                continue;
            }

            switch (selectOption)
            {
                case SelectOption.CheckerActive:
                    {
                        _slots[i].SetCheckerActive(true);
                    }
                    break;
                case SelectOption.CheckerDisable:
                    {
                        _slots[i].SetCheckerActive(false);
                    }
                    break;
                case SelectOption.OutLineActive:
                    {
                        _slots[i].SetOutLineActive(true);
                    }
                    break;
                case SelectOption.OutLineDisable:
                    {
                        _slots[i].SetOutLineActive(false);
                    }
                    break;
            }
            break;
        }
    }

    /// <summary>
    /// Each Open* method closes any current rune root, opens a new one for its mode, sets the
    /// matching InvenState and switches tabs, so the grid is redrawn under the new state.
    /// </summary>
    public void OpenEquipInfo()
    {
        if (_uiRuneRoot != null)
        {
            _uiRuneRoot.Close();
        }

        _uiRuneRoot = UIRuneRoot.Create(RuneConstant.RuneOpenUIType.Equip);
        _currInvenState = InvenState.Equip;

        SwitchTap(0, true);
    }

    public void OpenCompose()
    {
        if (_uiRuneRoot != null)
        {
            _uiRuneRoot.Close();
        }

        _uiRuneRoot = UIRuneRoot.Create(RuneConstant.RuneOpenUIType.Compose);
        _currInvenState = InvenState.Compose;

        SwitchTap(0, true);
    }

    public void OpenDesignCompose()
    {
        if (_uiRuneRoot != null)
        {
            _uiRuneRoot.Close();
        }

        _uiRuneRoot = UIRuneRoot.Create(RuneConstant.RuneOpenUIType.DesignCompose);
        _currInvenState = InvenState.DesignCompose;

        // Design compose starts on tab 4 (rank 5) because SetSwitchTap disables tabs 0 to 3 in
        // that mode.
        SwitchTap(4, true);
    }

    /// <summary>
    /// The rank is converted to a zero-based tab index; ranks whose index is _UseTapCount or higher
    /// are ignored.
    /// </summary>
    public void SelectTap(RuneConstant.RuneRank rank)
    {
        int tapIndex = (int)rank - 1;

        if (_UseTapCount <= tapIndex)
        {
            return;
        }

        _taps[tapIndex]._imgTap.PlayAnim((int)TapAnim.Select);
    }

    public void EnableTap(RuneConstant.RuneRank rank)
    {
        int tapIndex = (int)rank - 1;

        if (_UseTapCount <= tapIndex)
        {
            return;
        }

        // A tab that is already selected keeps its Select animation instead of being reset to
        // Enable.
        if(_taps[tapIndex]._imgTap.CurAnimIndex == (int)TapAnim.Select)
        {
            return;
        }

        _taps[tapIndex]._imgTap.PlayAnim((int)TapAnim.Enable);
    }

    public void DisableTap(RuneConstant.RuneRank rank)
    {
        int tapIndex = (int)rank - 1;

        if (_UseTapCount <= tapIndex)
        {
            return;
        }

        _taps[tapIndex]._imgTap.PlayAnim((int)TapAnim.Disable);
    }

    /// <summary>
    /// Stores the requested direction so later refreshes keep it, then sorts the current rank's
    /// list returned by RuneManager and returns it; a null list is returned unsorted.
    /// </summary>
    public List<Rune> GetSortRunes(bool isShapeUpSort)
    {
        _isShapeUpSort = isShapeUpSort;

        List<Rune> swapRunes = SingletonBase<RuneManager>.Instance._RuneInventory.GetInventoryRuneList((RuneConstant.RuneRank)_currTapIndex + 1);
        if (swapRunes != null)
        {
            if (_isShapeUpSort)
            {
                swapRunes.Sort(new RuneInvenSortUpComparer());
            }
            else
            {
                swapRunes.Sort(new RuneInvenSortDownComparer());
            }
        }
        return swapRunes;
    }

    /// <summary>
    /// Returns four entries where indexes below continueRunes.Count stay null and the rest are
    /// filled with distinct random runes of the current rank that are not in continueRunes.
    /// </summary>
    public Rune[] GetAutoComposeRune(List<Rune> continueRunes)
    {
        List<Rune> swapRunes = new List<Rune>(SingletonBase<RuneManager>.Instance._RuneInventory.GetInventoryRuneList((RuneConstant.RuneRank)_currTapIndex + 1));
        for (int i = 0; i < continueRunes.Count; ++i)
        {
            // Runes already chosen are removed from the pool so no rune can be picked twice.
            if (swapRunes.Contains(continueRunes[i]))
            {
                swapRunes.Remove(continueRunes[i]);
            }
        }

        Rune[] resultRune = new Rune[4];
        // E.g. one chosen rune and a pool of two fills indexes 1 and 2 and leaves 3 null; four or
        // more chosen runes fill nothing.
        for (int i = continueRunes.Count; i < resultRune.Length; ++i)
        {
            if (swapRunes.Count <= 0)
            {
                break;
            }

            // Random.Range with integer bounds excludes the upper bound, so the pick is always a
            // valid index, and the RemoveAt keeps picks distinct.
            int random = UnityEngine.Random.Range(0, swapRunes.Count);
            resultRune[i] = swapRunes[random];
            swapRunes.RemoveAt(random);
        }

        return resultRune;
    }

    /// <summary>
    /// Outlines every filled slot when unequipping is possible and clears them otherwise.
    /// </summary>
    public void SetRuneUnEquipAction(bool isUnEquipPossible)
    {
        if(isUnEquipPossible)
        {
            SetSelectState(AllSelectOption.AllOutLineActive);
        }
        else
        {
            SetSelectState(AllSelectOption.AllOutLineDisable);
        }
    }

    /*Private*/

    private void SetTransform()
    {
        // Pins the background to the lower-right anchor, then moves it left by half its width and
        // up by half its height, scaled to the screen, with a 5-unit margin so the panel sits
        // fully on screen.
        SetAnchorPosition(_imgBg.transform, UIConstants.Anchor.Lower_Right);

        // Width is scaled against _standardScreenWidth and height against a 720-pixel reference.
        float diffX = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / _standardScreenWidth;
        float diffY = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / 720.0f;

        _imgBg.transform.Translate(-_imgBg.width * 0.5f * diffX - 5.0f, (_imgBg.height * 0.5f * diffY) + 5.0f, 0.0f);
    }

    /// <summary>
    /// Stores the new tab, tells RuneManager its rank, recomputes the last page and redraws from
    /// page 1; only when the tab really changes does it clear the new-rune marks of the old tab and
    /// refresh the badges.
    /// </summary>
    private void SwitchTap(int index, bool tapAnimReset)
    {
        int oldTabIndex = _currTapIndex;
        _currTapIndex = index;
        RuneConstant.RuneRank newRank = (RuneConstant.RuneRank)index + 1;
        SingletonBase<RuneManager>.Instance.SetRuneRankType(newRank);

        // _lastPage must be set before SetSwitchTap calls SwitchPage(1), because SwitchPage
        // rejects pages above _lastPage.
        SetLastPage(SingletonBase<RuneManager>.Instance._RuneInventory.GetInventoryRuneList(newRank));
        SetSwitchTap(index, tapAnimReset);

        if (oldTabIndex == _currTapIndex) // 같은 탭일경우 초기화 하지않음.
            return;
        SingletonBase<RuneManager>.Instance.RemoveNewRune((RuneConstant.RuneRank)oldTabIndex+1);  // 전에 보고 있던거.
        RefreshNewBadge();

    }

    /// <summary>
    /// Rounds the rune count up to whole pages with at least one page, e.g. 35 runes give 3, 32
    /// give 2 and 0 give 1; a null list leaves _lastPage unchanged.
    /// </summary>
    private void SetLastPage(List<Rune> runes)
    {
        if(runes != null)
        {
            bool pageMaxOverRest = (0 < (runes.Count % _MaxSlot));
            _lastPage = (pageMaxOverRest ? ((runes.Count / _MaxSlot) + 1) : (runes.Count / _MaxSlot));
            if(_lastPage == 0)
            {
                _lastPage += 1;
            }
        }
    }

    /// <summary>
    /// Copies the tab's label into the grade text, sets each used tab's animation for the current
    /// mode, hides unused tabs and shows page 1.
    /// </summary>
    private void SetSwitchTap(int index, bool tapAnimReset)
    {
        _txtGrade.Text = _taps[index]._txtTap.Text;

        for (int i = 0; i < _UseTapCount; ++i)
        {
            // In design compose the first four tabs (ranks 1 to 4) are locked with Disable, and
            // OnClickTap refuses tabs in that state.
            if(_currInvenState == InvenState.DesignCompose)
            {
                if(i < 4)
                {
                    _taps[i]._imgTap.PlayAnim((int)TapAnim.Disable);
                }
                else if(i == index)
                {
                    _taps[i]._imgTap.PlayAnim((int)TapAnim.Select);
                }
                else
                {
                    _taps[i]._imgTap.PlayAnim((int)TapAnim.Enable);
                }
            }
            else
            {
                _taps[i]._imgTap.PlayAnim(i == index ? (int)TapAnim.Select : (int)TapAnim.Enable);
            }
        }

        for(int i = _UseTapCount; i < _taps.Length; ++i)
        {
            _taps[i]._imgTap.gameObject.SetActive(false);
        }

        SwitchPage(1);
    }

    /// <summary>
    /// Ignores pages outside 1 to _lastPage, so Prev on page 1 or Next on the last page does
    /// nothing.
    /// </summary>
    private void SwitchPage(int page, bool isUseSort = true)
    {
        if (page <= 0 || _lastPage < page)
        {
            return;
        }

        _currPage = page;
        InsertSlots(isUseSort);
    }

    /// <summary>
    /// Prev and Next pass isUseSort false, so the page is filled from RuneManager's list without
    /// sorting it again here.
    /// </summary>
    private void OnClickPrev(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune || SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
            {
                return;
            }
            // Drops every other pointer target so a second touch cannot act on other widgets
            // during this tap.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

            SwitchPage(_currPage - 1, false);
        }
    }

    private void OnClickNext(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune || SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
            {
                return;
            }
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

            SwitchPage(_currPage + 1, false);
        }
    }

    private void OnClickSort(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune || SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
            {
                return;
            }
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

            // Flips the direction and redraws; Refresh sorts through GetSortRunes, which keeps the
            // new direction.
            _isShapeUpSort = !_isShapeUpSort;

            Refresh();
        }
    }

    private void OnClickCompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune || SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
            {
                return;
            }
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

            // Starts the compose-rune content through ContentsExcuteManager and then clears the
            // current selection.
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ComposeRune);

            SetUnSelect();
        }
    }

    private void OnClickEquipInfo(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune || SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
            {
                return;
            }
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

            // Starts the manage-rune content and clears the current selection in the same way as
            // the compose button.
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);

            SetUnSelect();
        }
    }

    private void OnClickBuy(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune || SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
            {
                return;
            }
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.button_basic, 1.0f, false);

            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BuyRun);
        }
    }

    /// <summary>
    /// Switches rank tabs; the parent object's name ends in the tab index, e.g. "_imgTap3" gives 3,
    /// which only works for single-digit indexes.
    /// </summary>
    private void OnClickTap(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            if (SingletonBase<RuneManager>.Instance.IsTouchEquippedRune || SingletonBase<RuneManager>.Instance.IsTouchInventoryRune)
            {
                return;
            }
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            PlayUISound(UIConstants.UISound.select_basic);

            if (SingletonBase<RuneManager>.Instance._CurActionRune != null)
            {
                SingletonBase<RuneManager>.Instance._CurActionRune.Close();
            }

            string nameID = ptr.targetObj.transform.parent.name;
            int index = Convert.ToInt32(nameID.Substring(nameID.Length - 1, 1));

            // A locked tab only warns while a compose window is open and never switches.
            if (_taps[index]._imgTap.CurAnimIndex == (int)TapAnim.Disable)
            {
                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCompose.GetDefaultName()))
                {
                    UISystemFadeOutPopUp.Warning(920866014, null, new string[0]);   // 룬 조합 중에는 조합이 불가능한 등급입니다.
                }
                return;
            }

            // Any tap on an enabled tab, even the current one, empties the compose and design
            // compose selections, since their runes belong to the rank being shown.
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCompose.GetDefaultName()))
            {
                UIRuneCompose instance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneCompose>(UIRuneCompose.GetDefaultName());
                if (instance)
                {
                    instance.ClearRunes();
                }
            }
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneDesignCompose.GetDefaultName()))
            {
                UIRuneDesignCompose instance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneDesignCompose>(UIRuneDesignCompose.GetDefaultName());
                if (instance)
                {
                    instance.ClearRuneAndScroll();
                }
            }

            // Only a real tab change turns off the equip info window's enable slots and redraws
            // the grid.
            if (_currTapIndex != index)
            {
                if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneEquipInfo.GetDefaultName()))
                {
                    UIRuneEquipInfo instance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneEquipInfo>(UIRuneEquipInfo.GetDefaultName());
                    if (instance)
                    {
                        instance.SetActiveEnableSlot(false);
                    }
                }

                SwitchTap(index, true);
            }
        }
    }

	/// <summary>
	/// Shows each tab's badge when RuneManager reports new runes for that tab's rank.
	/// </summary>
	private void RefreshNewBadge()
	{
		if( _taps == null || _taps.Length <= 0 )
			return;

		for(int i=0; i<_taps.Length; ++i)
		{
            _taps[i]._imgNewBadge.Enable(SingletonBase<RuneManager>.Instance.IsNewRune( (RuneConstant.RuneRank)(i+1) ) );
		}
	}

    /// <summary>
    /// Orders runes by shape type ascending, then option code ascending; equal pairs return 0.
    /// </summary>
    private class RuneInvenSortUpComparer : IComparer<Rune>
    {
        public int Compare(Rune x, Rune y)
        {
            int swapPowerX = x.GetTableInfo().GetOptionCode();
            int swapPowerY = y.GetTableInfo().GetOptionCode();
            int swapShapeX = x.GetTableInfo().GetShapeType();
            int swapShapeY = y.GetTableInfo().GetShapeType();

            if(swapShapeX < swapShapeY)
            {
                return -1;
            }
            else if(swapShapeX == swapShapeY)
            {
                if(swapPowerX < swapPowerY)
                {
                    return -1;
                }
                else if(swapPowerY < swapPowerX)
                {
                    return 1;
                }
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }

    /// <summary>
    /// Orders runes by shape type descending, then option code ascending, so only the shape order
    /// differs from the ascending comparer.
    /// </summary>
    private class RuneInvenSortDownComparer : IComparer<Rune>
    {
        public int Compare(Rune x, Rune y)
        {
            int swapPowerX = x.GetTableInfo().GetOptionCode();
            int swapPowerY = y.GetTableInfo().GetOptionCode();
            int swapShapeX = x.GetTableInfo().GetShapeType();
            int swapShapeY = y.GetTableInfo().GetShapeType();

            if (swapShapeY < swapShapeX)
            {
                return -1;
            }
            else if(swapShapeX == swapShapeY)
            {
                if(swapPowerX < swapPowerY)
                {
                    return -1;
                }
                else if(swapPowerY < swapPowerX)
                {
                    return 1;
                }
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }
}
