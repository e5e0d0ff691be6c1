/*
 * Runs a rune compose screen. A centre slot holds one rune dragged in from the rune inventory, and
 * three outer slots each hold a scroll of one design type. SetChild finds every slot's widgets by
 * names built from the direction enum and stores them in per-direction tables that the other
 * methods index into, so Setup must run after it; Create does both. Registering a rune or a scroll
 * updates the slot buttons, the NPC line and the gold cost, and records scrolls in RuneManager;
 * closing them undoes this. The drag handlers raycast from the dragged rune to test whether it
 * sits over a slot button, and the compose button sends the combine request and clears the screen
 * when it succeeds.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class UIRuneDesignCompose : UIContainerBase, IRuneDragDropAction
{
	//  Image
    protected PackedSprite _imgMagicCircle;
    protected PackedSprite _imgLowerLeft;
    protected SpriteText _txtLowerLeft;
    protected PackedSprite _imgLowerRight;
    protected SpriteText _txtLowerRight;
    protected PackedSprite _imgTop;
    protected SpriteText _txtTop;
    protected PackedSprite _imgCenter;
    protected SpriteText _txtCenter;
    protected PackedSprite _imgNoAddRune;
    protected SpriteText _txtNoAddRune;
    protected UIButton _btnCompose;
    protected SpriteText _txtCompose;
    protected SpriteText _txtComposeValue;
    protected UIButton _btnMoveDesignPage;
    protected SpriteText _txtMoveDesignPage;
    protected PackedSprite _imgList;
    protected SpriteText _txtNpcTalk;

	/// <summary>
	/// Each slot's anchor transform, keyed by direction. SetChild fills it once and CloseProccess
	/// empties it; RegisterRune parents the rune widget under the Center entry.
	/// </summary>
	private Dictionary<RuneConstant.RuneDesignComposeDirection, Transform> _runeParentTable;
	/// <summary>
	/// The item icon and grade sprite of each direction's slot. Either can be null if the child was
	/// not found, because SetChild stores the lookup result as it is.
	/// </summary>
	private Dictionary<RuneConstant.RuneDesignComposeDirection, RuneConstant.RuneItemInfo> _runeComposeItemTable;
    /// <summary>
    /// The plus, change and random buttons of each direction's slot. ChangeComposeRuneSlotImg
    /// switches between them, and the click handlers find the tapped slot by searching this table.
    /// </summary>
    private Dictionary<RuneConstant.RuneDesignComposeDirection, RuneConstant.RuneComposeSlotInfo> _runeComposeSlotTable;
    /// <summary>
    /// Scratch list for DragUpdate: one raycast result per dragged transform, cleared at the end of
    /// every call.
    /// </summary>
    private List<bool> _hitSlotList = new List<bool>();

	/// <summary>
	/// The rune widget in the centre slot. Null means no rune is registered, and most methods check
	/// this before doing anything.
	/// </summary>
	private UIRune _centerRandomRune;
    /// <summary>
    /// Gold cost of the current compose, set by SetNeedGold and reset to 0 by ClearRuneAndScroll.
    /// OnClickDesignCompose compares the hero's gold against it.
    /// </summary>
    private int _price;
    /// <summary>
    /// Result of the most recent DragUpdate. DragDrop reads it, so a drop only counts if the last
    /// update saw every dragged part over a slot.
    /// </summary>
    private bool _isEquipPossible = false;
    /// <summary>
    /// Callback handed over by DragBegin. DragUpdate reports to it and DragDrop sets it back to
    /// null.
    /// </summary>
    private System.Action<bool> _response = null;

    public enum RuneSlotDirectionType
    {
        Top = 0,
        LowerLeft,
        LowerRight,
        Center,
        Count
    }

    /// <summary>
    /// Chooses the NPC line. Count has no case in SetNpcTalk, so passing it leaves the text as it
    /// was.
    /// </summary>
    public enum NpcTalkType
    {
        RuneEquipBefore = 0,
        RuneEquipAfter,
        RuneDesignEquip,
        Count
    }

	public UIRuneDesignCompose()
	{
	}

    private static readonly string _ComposeSeparator = "_compose";

    public static string GetDefaultName()
    {
        return "UIRuneDesignCompose";
    }

    /// <summary>
    /// Keeps the base class's back-input flag off for this container.
    /// </summary>
    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    /// <summary>
    /// Clears the rune and scrolls before emptying the tables, because ClearRuneAndScroll indexes
    /// those tables and would fail on missing keys if they were cleared first. The container
    /// destroys itself last.
    /// </summary>
    protected override void CloseProccess()
    {
        base.CloseProccess();

        ClearRuneAndScroll();

        _runeParentTable.Clear();
        _runeComposeItemTable.Clear();
        _runeComposeSlotTable.Clear();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// Builds the container under its default name and runs Setup straight away, so callers get a
    /// screen that is ready to use.
    /// </summary>
    public static UIRuneDesignCompose Create()
    {
		UIRuneDesignCompose uiInfo = UIContainerBase.Create<UIRuneDesignCompose>(GetDefaultName(), 351266, false, null);

		uiInfo.Setup();

        return uiInfo;
    }

    /// <summary>
    /// Widget lookup by child name; the text fields are searched under their sprite or button
    /// parents, not under the root.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        _imgMagicCircle = FindChildComponent<PackedSprite>(transform, "_imgMagicCircle");

        _imgLowerLeft = FindChildComponent<PackedSprite>(transform, "_imgLowerLeft");
        _txtLowerLeft = FindChildComponent<SpriteText>(_imgLowerLeft.transform, "_txtLowerLeft");
        _imgLowerRight = FindChildComponent<PackedSprite>(transform, "_imgLowerRight");
        _txtLowerRight = FindChildComponent<SpriteText>(_imgLowerRight.transform, "_txtLowerRight");
        _imgTop = FindChildComponent<PackedSprite>(transform, "_imgTop");
        _txtTop = FindChildComponent<SpriteText>(_imgTop.transform, "_txtTop");
        _imgCenter = FindChildComponent<PackedSprite>(transform, "_imgCenter");
        _txtCenter = FindChildComponent<SpriteText>(_imgCenter.transform, "_txtCenter");
        _imgNoAddRune = FindChildComponent<PackedSprite>(transform, "_imgNoAddRune");
        _txtNoAddRune = FindChildComponent<SpriteText>(_imgNoAddRune.transform, "_txtNoAddRune");
        _btnCompose = AddInputDelegate<UIButton>(transform, "_btnCompose", OnClickDesignCompose);
        _txtCompose = FindChildComponent<SpriteText>(_btnCompose.transform, "_txtCompose");
        _txtComposeValue = FindChildComponent<SpriteText>(_btnCompose.transform, "_txtComposeValue");
        _btnMoveDesignPage = AddInputDelegate<UIButton>(transform, "_btnMoveDesignPage", OnClickMoveCreateRuneShop);
        _txtMoveDesignPage = FindChildComponent<SpriteText>(_btnMoveDesignPage.transform, "_txtMoveDesignPage");
        _imgList = FindChildComponent<PackedSprite>(transform, "_imgList");
        _txtNpcTalk = FindChildComponent<SpriteText>(_imgList.transform, "_txtNpcTalk");

		_runeParentTable = new Dictionary<RuneConstant.RuneDesignComposeDirection, Transform>();
		_runeComposeItemTable = new Dictionary<RuneConstant.RuneDesignComposeDirection, RuneConstant.RuneItemInfo>();
        _runeComposeSlotTable = new Dictionary<RuneConstant.RuneDesignComposeDirection, RuneConstant.RuneComposeSlotInfo>();

	    // A single builder is reused for every name and reset with Length = 0 after each lookup,
	    // so no name carries leftover text into the next one.
	    StringBuilder strBuilder = new StringBuilder();

        // Walks every direction below Count. For Top the names become _itemTop, _imgItemTop,
        // _imgItemTopGrade and _composeSlotRootTop, all under the magic-circle sprite.
        int count = (int)RuneConstant.RuneDesignComposeDirection.Count;
        for (int i = 0; i < count; ++i)
        {
            RuneConstant.RuneDesignComposeDirection runeDesignDirection = (RuneConstant.RuneDesignComposeDirection)i;

            strBuilder.Append("_item");
            strBuilder.Append(runeDesignDirection.ToString());
            Transform runeItemParent = FindChildComponent<Transform>(_imgMagicCircle.transform, strBuilder.ToString());
            strBuilder.Length = 0;

			_runeParentTable.Add(runeDesignDirection, runeItemParent);

            strBuilder.Append("_imgItem");
            strBuilder.Append(runeDesignDirection.ToString());
            SimpleSprite imgItemSprite = FindChildComponent<SimpleSprite>(runeItemParent.transform, strBuilder.ToString());
            // The icon and grade sprites start hidden and are only shown by SetScrollItem.
            if (imgItemSprite)
            {
                imgItemSprite.gameObject.SetActive(false);
            }

            strBuilder.Length = 0;

            strBuilder.Append("_imgItem");
            strBuilder.Append(runeDesignDirection.ToString());
            strBuilder.Append("Grade");
            PackedSprite imgItemGradeSprite = FindChildComponent<PackedSprite>(runeItemParent.transform, strBuilder.ToString());
            if (imgItemGradeSprite)
            {
                imgItemGradeSprite.gameObject.SetActive(false);
            }

            strBuilder.Length = 0;

			_runeComposeItemTable.Add(runeDesignDirection, new RuneConstant.RuneItemInfo(imgItemSprite, imgItemGradeSprite));

            //  compose slot
            strBuilder.Append("_composeSlotRoot");
            strBuilder.Append(runeDesignDirection.ToString());
            Transform slotRoot = FindChildComponent<Transform>(runeItemParent, strBuilder.ToString());
            strBuilder.Length = 0;

            // All three buttons of a slot share one handler per kind; each handler works out which
            // slot was tapped by comparing transforms with this table.
            UIButton slotPlusButton = AddInputDelegate<UIButton>(slotRoot, "_btnSlotPlus", OnClickPlusButton);
            UIButton slotChangeButton = AddInputDelegate<UIButton>(slotRoot, "_btnSlotChange", OnClickChangeButton);
            UIButton slotRandomButton = AddInputDelegate<UIButton>(slotRoot, "_btnSlotRandom", OnClickRandomButton);

            _runeComposeSlotTable.Add(runeDesignDirection, new RuneConstant.RuneComposeSlotInfo(slotPlusButton, slotChangeButton, slotRandomButton));

            // At the start only the centre slot offers a plus button and the outer slots stay
            // hidden, so a rune must be placed before any scroll slot appears.
            if (runeDesignDirection == RuneConstant.RuneDesignComposeDirection.Center)
            {
                ChangeComposeRuneSlotImg(runeDesignDirection, RuneConstant.RuneComposeSlotType.Plus);
            }
            else
            {
                ChangeComposeRuneSlotImg(runeDesignDirection, RuneConstant.RuneComposeSlotType.None);
            }
        }
    }

    /// <summary>
    /// Puts RuneManager into the design-compose state and shows the empty screen: the compose
    /// button is hidden, the no-rune placeholder shows, and the cost text reads "-" until
    /// SetNeedGold sets it.
    /// </summary>
    public void Setup()
    {
		SingletonBase<RuneManager>.Instance.SetRuneStateType(RuneConstant.RuneStateType.DesignCompose);

        SetAnchorPosition(UIConstants.Anchor.Lower_Left);

        _btnCompose.gameObject.SetActive(false);
        _imgNoAddRune.gameObject.SetActive(true);

		_txtLowerLeft.Text = LocalizationUtil.GetMent(920266503);
        _txtLowerRight.Text = LocalizationUtil.GetMent(920266504);
        _txtTop.Text = LocalizationUtil.GetMent(920266502);
        _txtCenter.Text = LocalizationUtil.GetMent(920266505);
        _txtCompose.Text = LocalizationUtil.GetMent(920266506);
        _txtComposeValue.Text = "-";
        _txtNoAddRune.Text = LocalizationUtil.GetMent(920266506);
        _txtMoveDesignPage.Text = LocalizationUtil.GetMent(920266501);

        SetNpcTalk(NpcTalkType.RuneEquipBefore);
    }

    /// <summary>
    /// With None all three buttons are hidden; for Plus, Change or Random exactly the matching
    /// button is shown and the other two are hidden.
    /// </summary>
    private void ChangeComposeRuneSlotImg(RuneConstant.RuneDesignComposeDirection runeDirection, RuneConstant.RuneComposeSlotType runeComposeSlotType)
    {
		if(runeComposeSlotType == RuneConstant.RuneComposeSlotType.None)
        {
            _runeComposeSlotTable[runeDirection]._btnPlus.gameObject.SetActive(false);
            _runeComposeSlotTable[runeDirection]._btnChange.gameObject.SetActive(false);
            _runeComposeSlotTable[runeDirection]._btnRandom.gameObject.SetActive(false);
        }
        else
        {
            _runeComposeSlotTable[runeDirection]._btnPlus.gameObject.SetActive((runeComposeSlotType == RuneConstant.RuneComposeSlotType.Plus) ? true : false);
            _runeComposeSlotTable[runeDirection]._btnChange.gameObject.SetActive((runeComposeSlotType == RuneConstant.RuneComposeSlotType.Change) ? true : false);
            _runeComposeSlotTable[runeDirection]._btnRandom.gameObject.SetActive((runeComposeSlotType == RuneConstant.RuneComposeSlotType.Random) ? true : false);
        }
    }

    private void SetNpcTalk(NpcTalkType npcTalkType)
    {
        switch (npcTalkType)
        {
			case NpcTalkType.RuneEquipBefore:
		        _txtNpcTalk.Text = LocalizationUtil.GetMent(920266507);
		        break;
	        case NpcTalkType.RuneEquipAfter:
		        _txtNpcTalk.Text = LocalizationUtil.GetMent(920266508);
		        break;
	        case NpcTalkType.RuneDesignEquip:
		        _txtNpcTalk.Text = LocalizationUtil.GetMent(920266509);
		        break;
        }
    }

	/// <summary>
	/// True when any rune occupies the centre slot.
	/// </summary>
	public bool IsRegistRune()
	{
		return (_centerRandomRune != null) ? true : false;
	}

	/// <summary>
	/// Matches by the rune's _Sequence and not by reference, so a different Rune object with the
	/// same sequence also counts as registered. Returns false when either side is null.
	/// </summary>
	public bool IsRegistRune(Rune rune)
	{
		if(_centerRandomRune != null && rune != null && _centerRandomRune.GetRune()._Sequence == rune._Sequence)
		{
			return true;
		}

		return false;
	}

	public Rune GetRegistedRune()
	{
		return (_centerRandomRune != null) ? _centerRandomRune.GetRune () : null;
	}

    /// <summary>
    /// Places a scroll in the slot of its type: advancement goes to Top, option to LowerLeft and
    /// shape to LowerRight. Only when the slot is filled are the registration popup destroyed and
    /// the scroll recorded in RuneManager.
    /// </summary>
    public void RegisterScroll(RuneConstant.RuneDesignType scrollType, ItemTableInfo itemTableInfo)
    {
        bool isSetData = false;

        switch (scrollType)
        {
            case RuneConstant.RuneDesignType.DesignAdvancement:
                {
                    // Starts false, so with no centre rune, or a rank other than S or SS, an
                    // advancement scroll is always rejected with a warning.
                    bool isValidUpgradeRune = false;

                    if (_centerRandomRune != null && _centerRandomRune.GetRune() != null)
                    {
                        switch (_centerRandomRune.GetRune().GetTableInfo().GetRankType())
                        {
                            // An S-rank rune accepts only code 100240001 and an SS-rank rune only
                            // 100240002; SSS accepts neither. For example, an SS rune given
                            // 100240001 is set false, so the warning shows and nothing is
                            // registered.
                            case RuneConstant.RuneRank.S:
                                {
                                    if (itemTableInfo._ItemCode == 100240001)
                                    {
                                        isValidUpgradeRune = true;
                                    }
                                    else if (itemTableInfo._ItemCode == 100240002)
                                    {
                                        isValidUpgradeRune = false;
                                    }
                                }
                                break;

                            case RuneConstant.RuneRank.SS:
                                {
                                    if (itemTableInfo._ItemCode == 100240001)
                                    {
                                        isValidUpgradeRune = false;
                                    }
                                    else if (itemTableInfo._ItemCode == 100240002)
                                    {
                                        isValidUpgradeRune = true;
                                    }
                                }
                                break;

                            case RuneConstant.RuneRank.SSS:
                                {
                                    isValidUpgradeRune = false;
                                }
                                break;
                        }
                    }

                    if (isValidUpgradeRune)
                    {
                        isSetData = SetScrollItem(RuneConstant.RuneDesignComposeDirection.Top, itemTableInfo);
                    }
                    else
                    {
                        UISystemFadeOutPopUp.Warning(920866019);
                    }
                }
                break;

            case RuneConstant.RuneDesignType.DesignOption:
                isSetData = SetScrollItem(RuneConstant.RuneDesignComposeDirection.LowerLeft, itemTableInfo);
                break;

            case RuneConstant.RuneDesignType.DesignShape:
                isSetData = SetScrollItem(RuneConstant.RuneDesignComposeDirection.LowerRight, itemTableInfo);
                break;
        }

        if (isSetData)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIRuneScrollRegistration.GetDefaultName());

            SingletonBase<RuneManager>.Instance.AddRuneDesign(scrollType, itemTableInfo._ItemCode);
        }
    }

    /// <summary>
    /// Shows the scroll's icon at 80 by 80 together with its grade animation, switches the slot to
    /// its change button and shows the compose button. Returns false without changes if the
    /// direction is not in the table.
    /// </summary>
    private bool SetScrollItem(RuneConstant.RuneDesignComposeDirection composeDirection, ItemTableInfo itemTableInfo)
    {
        if (_runeComposeItemTable.ContainsKey(composeDirection))
        {
            _runeComposeItemTable[composeDirection]._imgItem.gameObject.SetActive(true);
            ChangeSimpleSprite(_runeComposeItemTable[composeDirection]._imgItem, itemTableInfo.IconPathKey, 80, 80, false);
            _runeComposeItemTable[composeDirection]._imgItemGrade.gameObject.SetActive(true);
            _runeComposeItemTable[composeDirection]._imgItemGrade.PlayAnim(itemTableInfo.GradeInt);

            ChangeComposeRuneSlotImg(composeDirection, RuneConstant.RuneComposeSlotType.Change);

            _btnCompose.gameObject.SetActive(true);
            _imgNoAddRune.gameObject.SetActive(false);

            // The cost depends only on the centre rune's rank, so it is worked out again here each
            // time a scroll is added.
            SetNeedGold();

            SetNpcTalk(NpcTalkType.RuneDesignEquip);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Hides the slot's icon and removes the matching design from RuneManager. Center has no design
    /// type, so for Center only the images are hidden.
    /// </summary>
    public void CloseScroll(RuneConstant.RuneDesignComposeDirection composeDirection)
    {
        if(_runeComposeItemTable.ContainsKey(composeDirection))
        {
            _runeComposeItemTable[composeDirection]._imgItem.gameObject.SetActive(false);
            _runeComposeItemTable[composeDirection]._imgItemGrade.gameObject.SetActive(false);

            switch (composeDirection)
            {
                case RuneConstant.RuneDesignComposeDirection.Top:
                    SingletonBase<RuneManager>.Instance.RemoveRuneDesign(RuneConstant.RuneDesignType.DesignAdvancement);
                    break;

                case RuneConstant.RuneDesignComposeDirection.LowerLeft:
                    SingletonBase<RuneManager>.Instance.RemoveRuneDesign(RuneConstant.RuneDesignType.DesignOption);
                    break;

                case RuneConstant.RuneDesignComposeDirection.LowerRight:
                    SingletonBase<RuneManager>.Instance.RemoveRuneDesign(RuneConstant.RuneDesignType.DesignShape);
                    break;
            }

            // The compose button stays visible while RuneManager still holds any non-null design.
            // It is hidden, and the placeholder shown, only when every entry is null or the table
            // is empty.
            bool isClearedAll = true;
            Dictionary<RuneConstant.RuneDesignType, ItemBase> designTable = SingletonBase<RuneManager>.Instance.GetAllRuneDesign();
            // The keys are copied to an array before the loop, which then reads the table only by
            // key.
            RuneConstant.RuneDesignType[] runeDesignTypeArray = new RuneConstant.RuneDesignType[designTable.Count];
            designTable.Keys.CopyTo(runeDesignTypeArray, 0);

            for(int i = 0; i < runeDesignTypeArray.Length; ++i)
            {
                if(designTable.ContainsKey(runeDesignTypeArray[i]) && designTable[runeDesignTypeArray[i]] != null)
                {
                    isClearedAll = false;
                    break;
                }
            }

            if(isClearedAll)
            {
                _btnCompose.gameObject.SetActive(false);
                _imgNoAddRune.gameObject.SetActive(true);

                SetNpcTalk(NpcTalkType.RuneEquipAfter);
            }
        }
    }

    /// <summary>
    /// Empties every slot and then the rune. CloseRune runs last so its NPC line, set only when a
    /// rune was present, replaces the one CloseScroll sets. The cost is reset after that.
    /// </summary>
    public void ClearRuneAndScroll()
    {
        int count = (int)RuneConstant.RuneDesignComposeDirection.Count;
        for (int i = 0; i < count; ++i)
        {
            RuneConstant.RuneDesignComposeDirection runeDesignDirection = (RuneConstant.RuneDesignComposeDirection)i;

            CloseScroll(runeDesignDirection);
        }

        CloseRune();

        _price = 0;

        _btnCompose.gameObject.SetActive(false);
        _imgNoAddRune.gameObject.SetActive(true);
    }

    /// <summary>
    /// Does nothing if a rune is already registered, which is why DragDrop clears the screen before
    /// it registers a new rune.
    /// </summary>
    public void RegisterRune(Rune rune)
    {
        if(_centerRandomRune == null)
        {
            _centerRandomRune = CreateUIRune(rune);

            // The widget is parented under the Center anchor, after which its depth and scale are
            // set again, because AddChild may change the transform.
            AddChild(_runeParentTable[RuneConstant.RuneDesignComposeDirection.Center], _centerRandomRune.transform, Vector3.zero);

            SetRunePosition(_centerRandomRune.transform);
            SetRuneScale(_centerRandomRune.transform);

            // Once a rune is in, the centre slot shows its change button and every outer slot
            // shows plus, so scrolls can now be added.
            int count = (int)RuneConstant.RuneDesignComposeDirection.Count;
            for(int i = 0; i < count; ++i)
            {
                RuneConstant.RuneDesignComposeDirection runeDesignDirection = (RuneConstant.RuneDesignComposeDirection)i;

                if(runeDesignDirection == RuneConstant.RuneDesignComposeDirection.Center)
                {
                    ChangeComposeRuneSlotImg(runeDesignDirection, RuneConstant.RuneComposeSlotType.Change);
                }
                else
                {
                    ChangeComposeRuneSlotImg(runeDesignDirection, RuneConstant.RuneComposeSlotType.Plus);
                }
            }

            // Marks the rune in the inventory window, if that window is open, so the player can
            // see which rune has been picked.
            UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
            if(uiRuneInven)
            {
                uiRuneInven.SetSelectState(UIRuneInven.SelectOption.CheckerActive, _centerRandomRune.GetRune());
            }

            SetNpcTalk(NpcTalkType.RuneEquipAfter);
        }
    }

    /// <summary>
    /// Undoes RegisterRune in the reverse order: it clears the inventory mark, closes the widget,
    /// returns the centre slot to plus, hides the outer slots and resets the NPC line. Without a
    /// rune it does nothing.
    /// </summary>
    public void CloseRune()
    {
        if(_centerRandomRune != null)
        {
            UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
            if(uiRuneInven)
            {
                uiRuneInven.SetSelectState(UIRuneInven.SelectOption.CheckerDisable, _centerRandomRune.GetRune());
            }

            if (_centerRandomRune != null)
            {
                _centerRandomRune.Close();
                _centerRandomRune = null;
            }

            int count = (int)RuneConstant.RuneDesignComposeDirection.Count;
            for (int i = 0; i < count; ++i)
            {
                RuneConstant.RuneDesignComposeDirection runeDesignDirection = (RuneConstant.RuneDesignComposeDirection)i;

                if (runeDesignDirection == RuneConstant.RuneDesignComposeDirection.Center)
                {
                    ChangeComposeRuneSlotImg(runeDesignDirection, RuneConstant.RuneComposeSlotType.Plus);
                }
                else
                {
                    ChangeComposeRuneSlotImg(runeDesignDirection, RuneConstant.RuneComposeSlotType.None);
                }
            }

            SetNpcTalk(NpcTalkType.RuneEquipBefore);
        }
    }

    /// <summary>
    /// Reads the cost for the rune's rank from the data table and truncates it to int; for example
    /// 1500.7 becomes 1500. A rank other than S, SS or SSS gives 0, and with no rune neither _price
    /// nor the text changes.
    /// </summary>
    private void SetNeedGold()
    {
        if(_centerRandomRune != null)
        {
            _price = 0;
            float ftPrice = 0f;

            switch(_centerRandomRune.GetRune().GetTableInfo().GetRankType())
            {
                case RuneConstant.RuneRank.S:
                    ftPrice = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800210001, "value");
                    break;

                case RuneConstant.RuneRank.SS:
                    ftPrice = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800210002, "value");
                    break;

                case RuneConstant.RuneRank.SSS:
                    ftPrice = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800210003, "value");
                    break;
            }

            _price = (int)ftPrice;
            _txtComposeValue.Text = _price.ToString();
        }
    }

    private UIRune CreateUIRune(Rune rune)
    {
        UIRune uiRune = UIRune.Create(null, Vector2.zero, 1f);
        uiRune.Setup(rune, Vector2.one, false, false);

        SetRunePosition(uiRune.transform);

        return uiRune;
    }

    private void SetRunePosition(Transform uiRuneTransform)
    {
        Vector3 localPosition = uiRuneTransform.localPosition;

        localPosition.z = -50f;

        uiRuneTransform.localPosition = localPosition;
    }

    private void SetRuneScale(Transform uiRuneTransform)
    {
        uiRuneTransform.localScale = Vector3.one;
    }

	/// <summary>
	/// Sets the design type to advancement before asking the contents manager to open the
	/// item-design content.
	/// </summary>
	private void OnClickMoveCreateRuneShop(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);

        SingletonBase<RuneManager>.Instance.SetRuneDesignType(RuneConstant.RuneDesignType.DesignAdvancement);

        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CreateItemDesign);
    }

    /// <summary>
    /// Spends gold to combine the centre rune with the registered designs. It checks gold first,
    /// then room in the rune inventory, and only then sends the request.
    /// </summary>
    private void OnClickDesignCompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);

        // With no rune registered this branch does nothing, and the not-enough-gold popup appears
        // only when gold is below _price.
        if(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value >= _price)
        {
            if(_centerRandomRune != null)
            {
                // Code 100240001 maps to an SS result and 100240002 to SSS; any other code stays
                // at D. The request is blocked if the inventory cannot take one rune of that rank.
                // When no advancement design comes back, the room check is skipped.
                ItemBase item = SingletonBase<RuneManager>.Instance.ConfirmRegistDesign(RuneConstant.RuneDesignType.DesignAdvancement);

                if(item != null)
                {
                    RuneConstant.RuneRank rankType = RuneConstant.RuneRank.D;

                    if(item._ItemCode == 100240001)
                    {
                        rankType = RuneConstant.RuneRank.SS;
                    }
                    else if(item._ItemCode == 100240002)
                    {
                        rankType = RuneConstant.RuneRank.SSS;
                    }

                    if(!SingletonBase<RuneManager>.Instance.IsEnoughRuneInven(rankType, 1))
                    {
                        UISystemFadeOutPopUp.Warning(920866020);
                        return;
                    }
                }

                //  db proc
                ProtocolManager.Instance.runeProtocol.RequestDesignCombine(_centerRandomRune.GetRune()._Sequence,
                (bool isResult) =>
                {
                    // The callback reads _centerRandomRune when the reply arrives, so the rune is
                    // taken out of the inventory before ClearRuneAndScroll sets the field to null.
                    if (isResult)
                    {
                        //  inven 창의 루운 삭제 요청해야 한다
                        if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()))
                        {
                            UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
                            if(uiRuneInven)
                            {
                                SingletonBase<RuneManager>.Instance._RuneInventory.Remove(RuneConstant.RuneInventoryType.Inventory, _centerRandomRune.GetRune());
                                uiRuneInven.Refresh();
                            }
                        }

                        //  success message
                        Rune rune = SingletonBase<RuneManager>.Instance.GetComposeResultRune();
                        if(rune != null)
                        {
                            UIRuneComposeResult.Create(rune);
                        }

                        //  clear design rune
                        ClearRuneAndScroll();
                    }
                });
            }
        }
        else
        {
            UISystemPopUp.ShowNotEnoughGold(UICashShop.PopupGoldShop);
        }
    }

    /// <summary>
    /// Finds which slot owns the tapped plus button by comparing transforms, then opens the scroll
    /// registration popup for that slot's design type. Center has no case here, so a tap on its
    /// plus button opens nothing.
    /// </summary>
    private void OnClickPlusButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);

        RuneConstant.RuneDesignComposeDirection runeDesignDirection = RuneConstant.RuneDesignComposeDirection.Count;
        int count = (int)runeDesignDirection;
        for (int i = 0; i < count; ++i)
        {
            runeDesignDirection = (RuneConstant.RuneDesignComposeDirection)i;

            if(_runeComposeSlotTable.ContainsKey(runeDesignDirection))
            {
                if(_runeComposeSlotTable[runeDesignDirection]._btnPlus.transform == ptr.targetObj.transform)
                {
                    break;
                }
            }
        }

        if(runeDesignDirection != RuneConstant.RuneDesignComposeDirection.Count)
        {
            switch (runeDesignDirection)
            {
                case RuneConstant.RuneDesignComposeDirection.Top:
                    UIRuneScrollRegistration.Create(RuneConstant.RuneDesignType.DesignAdvancement);
                    break;

                case RuneConstant.RuneDesignComposeDirection.LowerLeft:
                    UIRuneScrollRegistration.Create(RuneConstant.RuneDesignType.DesignOption);
                    break;

                case RuneConstant.RuneDesignComposeDirection.LowerRight:
                    UIRuneScrollRegistration.Create(RuneConstant.RuneDesignType.DesignShape);
                    break;
            }
        }
    }

    /// <summary>
    /// Finds which slot owns the tapped change button. An outer slot drops its scroll and goes back
    /// to plus; the Center slot drops every scroll and then the rune, which resets the whole
    /// screen.
    /// </summary>
    private void OnClickChangeButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);

        RuneConstant.RuneDesignComposeDirection runeDesignDirection = RuneConstant.RuneDesignComposeDirection.Count;
        int count = (int)runeDesignDirection;
        for (int i = 0; i < count; ++i)
        {
            runeDesignDirection = (RuneConstant.RuneDesignComposeDirection)i;

            if (_runeComposeSlotTable.ContainsKey(runeDesignDirection))
            {
                if (_runeComposeSlotTable[runeDesignDirection]._btnChange.transform == ptr.targetObj.transform)
                {
                    break;
                }
            }
        }

        switch (runeDesignDirection)
        {
            case RuneConstant.RuneDesignComposeDirection.Top:
            case RuneConstant.RuneDesignComposeDirection.LowerLeft:
            case RuneConstant.RuneDesignComposeDirection.LowerRight:
                CloseScroll(runeDesignDirection);
			    // CloseScroll does not change the buttons, so the slot is set back to plus here.
			    ChangeComposeRuneSlotImg(runeDesignDirection, RuneConstant.RuneComposeSlotType.Plus);
			    break;

            case RuneConstant.RuneDesignComposeDirection.Center:
                for (int i = 0; i < count; ++i)
                {
                    runeDesignDirection = (RuneConstant.RuneDesignComposeDirection)i;

                    CloseScroll(runeDesignDirection);
                }

			    CloseRune();
			    break;
        }
    }

    /// <summary>
    /// Gives the standard tap sound and click animation, with no other action.
    /// </summary>
    private void OnClickRandomButton(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

        SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f);
        UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
    }

    // IRuneDragDropAction
    public void DragBegin(UIRune targetRune, System.Action<bool> response)
    {
        _response = response;
    }

    /// <summary>
    /// Casts a ray along world +z from each dragged transform. A drop is allowed only if every ray
    /// hits a collider whose name contains "_btnSlot". For example, if one of two rays hits
    /// _btnSlotPlus and the other hits nothing, the result is false.
    /// </summary>
    public void DragUpdate(ref Transform[] targetRunes)
    {
        _isEquipPossible = false;

        Vector3 dir = new Vector3(0, 0, 1);

        for (int i = 0; i < targetRunes.Length; ++i)
        {
            bool isHitCollider = false;
            RaycastHit hit;
            if (Physics.Raycast(targetRunes[i].gameObject.transform.position, dir, out hit))
            {
                Collider col = hit.collider;

                if (col.name.Contains("_btnSlot"))
                {
                    isHitCollider = true;
                }
            }

            _hitSlotList.Add(isHitCollider);
        }

        // The result is reported only when a callback is set; otherwise _isEquipPossible stays
        // false. An empty targetRunes array leaves the result true.
        if (_response != null)
        {
            bool isEquipPosible = true;

            for (int i = 0; i < _hitSlotList.Count; ++i)
            {
                if (!_hitSlotList[i])
                {
                    isEquipPosible = false;
                    break;
                }
            }

            _isEquipPossible = isEquipPosible;

            _response(_isEquipPossible);
        }

        // Cleared every call, because the list is only scratch space for a single update.
        _hitSlotList.Clear();
    }

    /// <summary>
    /// Accepts the drop only if the last DragUpdate allowed it and a +z ray from the rune's
    /// container hits a slot button. A rune that is already registered is cleared first, since
    /// RegisterRune ignores new runes while one is present.
    /// </summary>
    public void DragDrop(UIRune targetRune, System.Action<bool> response = null)
    {
        bool isValid = false;

        Vector3 dir = new Vector3(0, 0, 1);

        RaycastHit hit;
        if (_isEquipPossible && Physics.Raycast(targetRune._runeContainer.transform.position, dir, out hit))
        {
            Collider col = hit.collider;

            if (col.name.Contains("_btnSlot"))
            {
                if (IsRegistRune())
                {
                    ClearRuneAndScroll();
                }

                RegisterRune(targetRune.GetRune());

                isValid = true;
            }
        }

        // The callback always gets the result, then the stored one is dropped. The inventory popup
        // is closed whether the drop succeeded or not.
        if (response != null)
        {
            response(isValid);
        }

        _response = null;

        //  rune inventory 닫기
        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIRuneInvenPopup.GetDefaultName());
    }
}
