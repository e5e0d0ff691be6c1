/*
 * Shows rune design scrolls in a scroll list, split over three tabs, and lets the player switch
 * between them. Create builds the screen and calls Setup, which takes the current design type from
 * RuneManager, makes the title bar, sets tab labels and opens; opening then fills the list for
 * that type. Tab taps and SelectTab change _runeDesignType and rebuild the list through
 * InsertSlot, which clears the list, highlights the tab through SetMenu and adds one slot per
 * scroll. Closing can rebuild the scroll registration screen, then resets the manager's design
 * type to Count and destroys this container.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class UIRuneCreateShop : UIContainerBase
{
    protected Transform _middleCenterContainer;
    protected BTButton _imgBg;
    protected BTButton _imgFrame;
    protected PackedSprite _imgDesignAdvancement;
    protected SpriteText _txtDesignAdvancement;
    protected PackedSprite _imgDesignOption;
    protected SpriteText _txtDesignOption;
    protected PackedSprite _imgDesignShape;
    protected SpriteText _txtDesignShape;
    protected UIScrollList _scrList;

    UICommonBase _uiTitle = null;

    /// <summary>
    /// One entry per tab, indexed by the integer value of RuneDesignType. SetMenu compares each
    /// index with the cast selected type, so entry i must belong to design type i, as SetChild
    /// builds it.
    /// </summary>
    RuneConstant.RuneMenuInfo[] _runeMenuInfos;
    /// <summary>
    /// Tab currently shown. Setup copies it from RuneManager, and taps and SelectTab change it here
    /// only; nothing in this class writes it back to the manager.
    /// </summary>
    RuneConstant.RuneDesignType _runeDesignType;
    public UIRuneCreateShop() : base()
    {
    }


    public static string GetDefaultName()
    {
        return "UIRuneCreateShop";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }
    protected override void _Awake()
    {
        BackStepUI();
    }

    public static UIRuneCreateShop Create()
    {
        var uiContainer = Create<UIRuneCreateShop>(GetDefaultName(), 351268, false, null);
        // Setup must run right after creation, because it is what opens the screen and, through
        // OpenProccess, fills the list.
        uiContainer.Setup();

        return uiContainer;
    }

    protected override void SetChild()
    {
        base.SetChild();

        _middleCenterContainer = FindChildComponent<Transform>(transform, "_middleCenterContainer");
        _imgBg = FindChildComponent<BTButton>(_middleCenterContainer, "_imgBg");
        _imgFrame = FindChildComponent<BTButton>(_imgBg.transform, "_imgFrame");
        _scrList = FindChildComponent<UIScrollList>(_imgFrame.transform, "_scrList");

        _imgDesignAdvancement = FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgDesignAdvancement");
        _txtDesignAdvancement = FindChildComponent<SpriteText>(_imgDesignAdvancement.transform, "_txtDesignAdvancement");

        _imgDesignOption = FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgDesignOption");
        _txtDesignOption = FindChildComponent<SpriteText>(_imgDesignOption.transform, "_txtDesignOption");

        _imgDesignShape = FindChildComponent<PackedSprite>(_middleCenterContainer, "_imgDesignShape");
        _txtDesignShape = FindChildComponent<SpriteText>(_imgDesignShape.transform, "_txtDesignShape");

        // The array order is paired with the loop index i, which is also cast to RuneDesignType to
        // build child names, so the handler at position i is bound to the button named after
        // design type i.
        EZInputDelegate[] inputDelegates = {
			OnClickDesignAdvancement,
			OnClickDesignOption,
			OnClickDesignShape
		};

        _runeMenuInfos = new RuneConstant.RuneMenuInfo[3];

        StringBuilder sb = new StringBuilder();

        // For i = 0, the loop looks up "_img", "_btn" and "_txt", each followed by the name of
        // design type 0. The buffer is cut to length 0 after each lookup, so names never run
        // together across steps or iterations.
        for (int i = 0; i < _runeMenuInfos.Length; ++i)
        {
            sb.Append("_img");
            sb.Append((RuneConstant.RuneDesignType)i);
            PackedSprite menu = FindChildComponent<PackedSprite>(_middleCenterContainer, sb.ToString());

            sb.Length = 0;
            sb.Append("_btn");
            sb.Append((RuneConstant.RuneDesignType)i);
            UIButton btnMenu = AddInputDelegate<UIButton>(menu.transform, sb.ToString(), inputDelegates[i]);

            sb.Length = 0;
            sb.Append("_txt");
            sb.Append((RuneConstant.RuneDesignType)i);
            SpriteText txtMenuLabel = FindChildComponent<SpriteText>(menu.transform, sb.ToString());

            sb.Length = 0;

            _runeMenuInfos[i] = new RuneConstant.RuneMenuInfo(menu, txtMenuLabel);
        }
    }

    public void Setup()
    {
        // Read before Open so that OpenProccess fills the list for the manager's current type.
        _runeDesignType = SingletonBase<RuneManager>.Instance._runeDesignType;


        // The null check creates the title bar only once; its close callback closes this screen
        // too.
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIRuneCreateShop, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None,Close);
            
        }

        UIContainerBase.SetAnchorPosition(transform, UIConstants.Anchor.Middle_Center);

        _txtDesignAdvancement.Text = LocalizationUtil.GetMent(920266902);
        _txtDesignOption.Text = LocalizationUtil.GetMent(920266903);
        _txtDesignShape.Text = LocalizationUtil.GetMent(920266904);

        Open();
    }

    protected override void OpenProccess()
    {
        base.OpenProccess();
        // The list is filled on every open, from the stored type rather than the manager's.
        InsertSlot(_runeDesignType);
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
        // Only when the rune inventory is open and a registration screen exists is that screen
        // destroyed and recreated with the manager's design type. This must run before the type is
        // reset to Count below.
        if (uiRuneInven != null)
        {
            UIRuneScrollRegistration uiScrollRegistration = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneScrollRegistration>(UIRuneScrollRegistration.GetDefaultName());

            if (uiScrollRegistration != null)
            {
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIRuneScrollRegistration.GetDefaultName(), null);
                UIRuneScrollRegistration.Create(SingletonBase<RuneManager>.Instance._runeDesignType);
            }
        }

        // Count serves as a "no type" value here, just as SelectTab uses it to mean no match.
        SingletonBase<RuneManager>.Instance.SetRuneDesignType(RuneConstant.RuneDesignType.Count);

        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }

        //UI 삭제
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
    }

    public void RefreshSlots()
    {
        // Rebuilds the list for the tab already shown without switching tabs.
        InsertSlot(_runeDesignType);
    }

    private void OnClickDesignAdvancement(ref POINTER_INFO ptr)
    {
        // Only tap events act; every other pointer event is ignored. The same guard appears in the
        // other two tab handlers.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Other controls lose their target so that only this tap is handled.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.select_basic, 1f, false);

            _runeDesignType = RuneConstant.RuneDesignType.DesignAdvancement;
            InsertSlot(RuneConstant.RuneDesignType.DesignAdvancement);
            PlayClickAction(_imgDesignAdvancement.transform, null);
        }
    }

    private void OnClickDesignOption(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.select_basic, 1f, false);

            _runeDesignType = RuneConstant.RuneDesignType.DesignOption;
            InsertSlot(RuneConstant.RuneDesignType.DesignOption);
            PlayClickAction(_imgDesignOption.transform, null);
        }
    }

    private void OnClickDesignShape(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayUISound(UIConstants.UISound.select_basic, 1f, false);

            _runeDesignType = RuneConstant.RuneDesignType.DesignShape;
            InsertSlot(RuneConstant.RuneDesignType.DesignShape);
            PlayClickAction(_imgDesignShape.transform, null);
        }
    }

    /// <summary>
    /// Each scroll in the type's list gets a new slot root created inside _scrList, and that root's
    /// empty slot is filled with the scroll. An empty list leaves the scroll list empty, but the
    /// tab is still highlighted.
    /// </summary>
    private void InsertSlot(RuneConstant.RuneDesignType type)
    {
        ClearSlotList();
        SetMenu(type);

        List<ItemTableInfo> designScrollList = SingletonBase<RuneManager>.Instance.GetDesignScrollList(type);

        for (int i = 0; i < designScrollList.Count; ++i)
        {
            UIRuneCreateShopSlotRoot uiSlotRoot = UIRuneCreateShopSlotRoot.Create(_scrList);
            UIRuneCreateShopSlotBase uiSlot = uiSlotRoot.GetEmptySlot();
            uiSlot.InsertSlot(designScrollList[i]);
        }
    }

    private void SetMenu(RuneConstant.RuneDesignType selectedScrollType)
    {
        // Example: with selectIdx 1, entry 1 plays the Select animation and takes the select
        // color, while entries 0 and 2 go to UnSelect. An index outside 0 to 2 leaves every tab
        // unselected.
        int selectIdx = (int)selectedScrollType;

        for (int i = 0; i < _runeMenuInfos.Length; ++i)
        {
            if (i == selectIdx)
            {
                _runeMenuInfos[i]._imgMenu.PlayAnim(RuneConstant.TapToggleType.Select.ToString());
                _runeMenuInfos[i]._btnMenuText.SetColor(RuneConstant.RuneColorInfo._colorRuneSelect);
            }

            else
            {
                _runeMenuInfos[i]._imgMenu.PlayAnim(RuneConstant.TapToggleType.UnSelect.ToString());
                _runeMenuInfos[i]._btnMenuText.SetColor(RuneConstant.RuneColorInfo._colorRuneUnSelect);
            }
        }
    }

    private void ClearSlotList()
    {
        _scrList.ClearList(true);
    }

    public void SelectTab(int itemCode)
    {
        // Starts at Count, which stays unchanged if no list holds the item code.
        RuneConstant.RuneDesignType selectType = RuneConstant.RuneDesignType.Count;

        // Types are checked in enum value order until Count is reached, so values after Count are
        // never searched.
        System.Array sequence = System.Enum.GetValues(typeof(RuneConstant.RuneDesignType));

        for (int i = 0; i < sequence.Length; ++i)
        {
            RuneConstant.RuneDesignType type = (RuneConstant.RuneDesignType)sequence.GetValue(i);
            if (type == RuneConstant.RuneDesignType.Count)
                break;

            List<ItemTableInfo> scrollList = SingletonBase<RuneManager>.Instance.GetDesignScrollList(type);

            for (int j = 0; j < scrollList.Count; ++j)
            {
                ItemTableInfo scrollInfo = scrollList[j];

                // The loop does not stop on a match. If a code appears in several lists, the last
                // type checked wins.
                if (scrollInfo._ItemCode == itemCode)
                {
                    selectType = type;
                }
            }
        }

        // With no match, the current tab and list stay as they are.
        if (selectType != RuneConstant.RuneDesignType.Count)
        {
            _runeDesignType = selectType;
            InsertSlot(selectType);
        }
  
    }
}
