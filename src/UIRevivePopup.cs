/*
 * A popup shown when the player dies or pauses a stage; it pauses the stage when it wakes and
 * resumes it when it closes. Create either reconfigures the live instance or builds a new one,
 * then Setup picks the state and ReSetup fills in the texts, the revive price or free-revive
 * counters, and the inventory list. The revive path checks the gem balance against the price
 * worked out by SetPrice, asks StageManager.SendRevive, and closes with the server's result. On
 * close, the stored callback gets the revive flag and the gem cost once. In party revive on a
 * mission stage, Update shows the stage fail popup when every party actor is dead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIRevivePopup : UIContainerBase
{
    public UIRevivePopup() { }
    /// <summary>
    /// Callers ask for Revive or Pause; Setup turns a requested Revive into Revive_Party when the
    /// stage is in party play.
    /// </summary>
    public enum PopupState
    {
        Revive = 0,
        Pause,
        Revive_Party,
        Count
    }

    /// <summary>
    /// Chosen by CheckReviveMode: FreeMode spends a VIP free revive, and PayMode charges gems by
    /// tier.
    /// </summary>
    public enum eReviveMode
    {
        FreeMode = 0,
        PayMode
    }
    protected Transform _upperRightContainer;
    protected Transform _lowerCenterContainer;

    protected Transform _FreeReviveContainer;

    protected SpriteText _txtEmptyItem;
    protected SpriteText _txtMent;
    protected BTButton _imgScrListBg;
    protected UIScrollList _scrollList;
    protected UIButton _btnRightBg;
    protected UIButton _btnRevive;
    protected PackedSprite _imgPrice;
    protected SpriteText _txtPrice;
    protected SpriteText _txtRevive;
    protected SpriteText _txtFreeReviveCount;
    protected SpriteText _txtFreeReviveLimit;
    protected UIButton _btnLeftBg;
    protected UIButton _btnGiveup;
    protected UIButton _btnBg;
    protected UIBtnTitleGem _gem;
    protected UIBtnTitleGold _gold;
    protected GameObject _parentUIObj;
    protected PackedSprite _imgReviveLimit;
    protected SpriteText _txtReviveLimit;

    /// <summary>
    /// Gem cost of the next revive. It is reset to 0 on every ReSetup and set only by SetPrice's
    /// pay branch. It is compared with the gem balance and passed to the close callback.
    /// </summary>
    private int _needCashCount = 0;
    /// <summary>
    /// Result handed to the close callback: true after a pause resume or a successful revive, false
    /// after giving up.
    /// </summary>
    private bool _revive = false;
    /// <summary>
    /// Latch that stops Update once the stage fail popup has been requested, so it is shown at most
    /// once.
    /// </summary>
    private bool _showMissionFail = false;
    /// <summary>
    /// Invoked once in CloseProccess and then cleared, so a second close cannot repeat it.
    /// </summary>
    private Action<bool, int> _closeEvent = null;

    protected PopupState _curState;

    private eReviveMode _ReviveMode;
    /// <summary>
    /// VIP free-revive allowance read from the data table; 0 when the VIP code has no free_revival
    /// entry.
    /// </summary>
    private int _maxFreeReviveCount = 0;
    /// <summary>
    /// Free revives usable now: the smaller of what the stage limit and the VIP allowance leave.
    /// </summary>
    private int _remainFreeReviveCount = 0;

    /// <summary>
    /// Pauses the stage as soon as the popup wakes; CloseProccess resumes it with StagePlay.
    /// </summary>
    protected override void _Awake()
    {
        StageManager.Instance.StagePause();
    }

    public static string GetDefaultName()
    {
        return "UIRevivePopup";
    }

	/// <summary>
	/// Returns null while the stage fail popup exists, so callers must handle null. An existing
	/// instance is reconfigured rather than a second one being created.
	/// </summary>
	public static UIRevivePopup Create(PopupState state, Action<bool, int> closeEvent)
    {
        if(UIControlManager.Instance.IsExistUIContainer(UIStageFailPopup.GetDefaultName()) == true) {
            return null;
        }

        if (UIControlManager.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIRevivePopup container = UIControlManager.Instance.GetUIContainerBase(GetDefaultName()) as UIRevivePopup;
			container.Setup(state, closeEvent);
            return container;
        }

        UIRevivePopup root = Create<UIRevivePopup>(GetDefaultName());
        root.Setup(state, closeEvent);

        return root;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    /// <summary>
    /// Back in Pause behaves like pressing resume, with the click effect and sound. In either
    /// revive state it behaves like giving up.
    /// </summary>
    public override void OnInputBack()
    {
        if (_curState == PopupState.Pause)
        {
            OnClickRevive(true);
        }
        else if (_curState == PopupState.Revive || _curState == PopupState.Revive_Party)
        {
            OnClickGiveup();
        }
    }

    /// <summary>
    /// Binds the child widgets by name. The free-revive container under the revive button is
    /// optional, and its two texts are looked up only when it is found.
    /// </summary>
    protected override void SetChild()
    {
        base.SetChild();

        _upperRightContainer = transform.FindChild("_upperRightContainer");
        _lowerCenterContainer = transform.FindChild("_lowerCenterContainer");

        _txtEmptyItem = UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtEmptyItem");
        _txtMent = UIContainerRoot.FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtMent");
        _imgScrListBg = UIContainerRoot.FindChildComponent<BTButton>(_lowerCenterContainer, "_imgScrListBg");
        _scrollList = UIContainerRoot.FindChildComponent<UIScrollList>(_imgScrListBg.transform, "_scrollList");
        _btnRightBg = UIContainerRoot.FindChildComponent<UIButton>(_lowerCenterContainer, "_btnRightBg");
        _btnRevive = UIContainerRoot.AddInputDelegate<UIButton>(_lowerCenterContainer, "_btnRevive", OnClickRevive);

        if (_btnRevive != null)
        {
            _FreeReviveContainer = _btnRevive.transform.FindChild("_containerFreeRevive");
            if (_FreeReviveContainer != null)
            {
                _txtFreeReviveCount = UIContainerRoot.FindChildComponent<SpriteText>(_FreeReviveContainer.transform, "_txtFreeReviveCount");
                _txtFreeReviveLimit = UIContainerRoot.FindChildComponent<SpriteText>(_FreeReviveContainer.transform, "_txtFreeReviveLimit");
            }
        }

        _imgPrice = UIContainerRoot.FindChildComponent<PackedSprite>(_btnRevive.transform, "_imgPrice");
        _txtPrice = UIContainerRoot.FindChildComponent<SpriteText>(_imgPrice.transform, "_txtPrice");
        _txtRevive = UIContainerRoot.FindChildComponent<SpriteText>(_imgPrice.transform, "_txtRevive");

        _btnLeftBg = UIContainerRoot.FindChildComponent<UIButton>(_lowerCenterContainer, "_btnLeftBg");
        _btnGiveup = UIContainerRoot.AddInputDelegate<UIButton>(_lowerCenterContainer, "_btnGiveup", OnClickGiveup);
        _btnBg = UIContainerRoot.FindChildComponent<UIButton>(transform, "_btnBg");

        _imgReviveLimit = UIContainerRoot.FindChildComponent<PackedSprite>(_btnRevive.transform, "_imgReviveLimit");
        _txtReviveLimit = UIContainerRoot.FindChildComponent<SpriteText>(_imgReviveLimit.transform, "_txtReviveLimit");
    }

	/// <summary>
	/// Example: Setup(Revive, cb) during party play stores Revive_Party. Any other requested state
	/// leaves _curState as it was. ReSetup then rebuilds the whole popup.
	/// </summary>
	public void Setup(PopupState state, Action<bool, int> closeEvent)
	{
		switch (state)
		{
			case PopupState.Revive:
                _curState = SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay == false ? PopupState.Revive : PopupState.Revive_Party;
				break;

			case PopupState.Pause:
				_curState = PopupState.Pause;
				break;
		}
		_closeEvent = closeEvent;

		ReSetup();
	}
    /// <summary>
    /// Runs only in party revive, on a field scene, on a stage with a positive mission ment code,
    /// without a fake party, and while party play is on. Each guard returns early, and all must
    /// pass before the party is checked.
    /// </summary>
    private void Update()
    {
		if (_showMissionFail)
			return;

        if (_curState != PopupState.Revive_Party)
            return;

        if(SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() == false) {
            return;
        }

        if ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "main_mission_ment_code") <= 0)
        {
            return;
        }

        if(SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
        {
            return;
        }

        if(false == SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
            return;

        // Party members are resolved through ObjectManager; a missing actor counts as dead. The
        // first living member ends the check, so the fail popup is shown only when none is alive,
        // including when the list is empty.
        var actorsIndex = SingletonGameObjectBase<PartyNetManager>.Instance._CharacterSequences;
        for (int i = 0; i < actorsIndex.Count; i++)
        {
            Actor actor = SingletonGameObjectBase<ObjectManager>.Instance.GetActor(actorsIndex[i]);

            if (actor != null && actor._IsDie == false)
            {
                return;
            }
        }

		SingletonGameObjectBase<StageManager>.Instance.ShowStageFailPopup();
		_showMissionFail = true;
    }

    /// <summary>
    /// The background is sized to the screen plus 20 on each axis, and its scale is the inverse of
    /// the popup's own scale so it keeps that size. Example: a popup scale of 0.5 gives the
    /// background a scale of 2.
    /// </summary>
    private void ReSetup()
    {
        _btnBg.SetSize(Convert.ToInt32(SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth + 20.0f), Convert.ToInt32(SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight + 20.0f));
        _btnBg.transform.localScale = new Vector3(1.0f / (transform.localScale.x), 1.0f / (transform.localScale.y), 1.0f / (transform.localScale.z));
		// Reset so that Pause, free mode and a missing price key all report a cost of 0 to the
		// close callback.
		_needCashCount = 0;

		switch (_curState)
		{
			case PopupState.Pause:
				// The pause text differs for real or fake party play versus solo play.
				if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party || SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
				{
					_txtMent.Text = LocalizationUtil.GetMent(920267502);
				}
				else
				{
					_txtMent.Text = LocalizationUtil.GetMent(920267501);
				}
				_btnGiveup.Text = LocalizationUtil.GetMent(920267503);
				_imgPrice.gameObject.SetActive(false);
				_txtRevive.Text = string.Empty;
				_btnRevive.Text = LocalizationUtil.GetMent(920267504);
				_imgReviveLimit.gameObject.SetActive(false);
				break;

			case PopupState.Revive:
            case PopupState.Revive_Party:

                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_death);

				_btnGiveup.Text = LocalizationUtil.GetMent(920303003);

                // 파티플레이이고, 미션이 있는 곳을 찍고 있다.
                if(_curState == PopupState.Revive_Party && (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, "main_mission_ment_code") > 0)
                {
                    _txtMent.Text = LocalizationUtil.GetMent(920303010);
                    if (_btnRevive != null)
                    {
                        _btnRevive.gameObject.SetActive(false);
                    }
                }
                else {
                    _txtMent.Text = LocalizationUtil.GetMent(920303002);
                    // SetReviveLimit runs before SetPrice because both set _imgPrice's active
                    // state. SetPrice's choice wins, and it hides the price image in free mode.
                    SetReviveLimit();
                    SetPrice();
                }

                //보깅중이 아니라면
                if (!SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection && SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party)
                {
                    if (null == SingletonGameObjectBase<PartyNetManager>.Instance._Puppets)
                        break;

                    foreach (var item in SingletonGameObjectBase<PartyNetManager>.Instance._Puppets)
                    {
                        if (null == item.Value || null == item.Value._ActorRoot)
                            continue;

                        Actor temp = item.Value._ActorRoot;
                        if (0.0f < item.Value._ActorRoot._CurrentHp)
                        {
                            SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(temp.gameObject);
                        }
                    }
                }

                break;

			// Any state other than the three handled ones gets the same layout as Pause.
			default:

				if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party || SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
				{
					_txtMent.Text = LocalizationUtil.GetMent(920267502);
				}
				else
				{
					_txtMent.Text = LocalizationUtil.GetMent(920267501);
				}
				_btnGiveup.Text = LocalizationUtil.GetMent(920267503);
				_imgPrice.gameObject.SetActive(false);
				_txtRevive.Text = string.Empty;
				_btnRevive.Text = LocalizationUtil.GetMent(920267504);
				_imgReviveLimit.gameObject.SetActive(false);
				break;
		}

        

        UIContainerBase.SetAnchorPosition(_upperRightContainer, UIConstants.Anchor.Upper_Right);
        UIContainerBase.SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);

        // The gem and gold widgets are created at fixed offsets under the upper-right container
        // each time ReSetup runs, which includes every Refresh.
        _gem = UIBtnTitleGem.Create(_upperRightContainer, new Vector3(-340, -35, -10), _parentUIObj);
        _gold = UIBtnTitleGold.Create(_upperRightContainer, new Vector3(-120, -35, -10), _parentUIObj);

        RefreshProperty();

        Open();

        TransformEffect(_lowerCenterContainer.transform, null);

        // An empty inventory shows the empty-item text at once. Otherwise the coroutine builds the
        // list after a frame.
        var tempItemList = SingletonBase<ItemManager>.Instance.GetInvenItemList();
        _txtEmptyItem.gameObject.SetActive(tempItemList.Count == 0);

        if (tempItemList.Count == 0)
        {
            _txtEmptyItem.Text = LocalizationUtil.GetMent(920303006);
        }
        else
        {
            StartCoroutine(CreateGetItem());
        }

        // Gold charging is turned off. A gem tap opens gem purchase only when a cash shop
        // container already exists.
        _gold.SetEnableCharge(false);
        _gem.AttachCallback(() =>
        {
            if (UIControlManager.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
            {
                UICashShop cashShop = UIControlManager.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
                cashShop.CreateForBuyGem();
            }
        });
    }

    /// <summary>
    /// A negative limit means no cap, and the counter is hidden. Example: limit 3 and 1 revive used
    /// shows "2 / 3" in white, enables the button and plays anim "0". With 4 used, the count clamps
    /// to 0, turns red, disables the button and plays anim "1".
    /// </summary>
    private void SetReviveLimit()
    {
        int reviveLimit = SingletonGameObjectBase<FieldPlayManager>.Instance._ReviveLimit;

        if (reviveLimit < 0)
        {
            _imgReviveLimit.gameObject.SetActive(false);
            return;
        }

        StringBuilder sb = new StringBuilder();
        // The bracketed hex codes are color tags inside the text, so the remaining count switches
        // to red only when it is zero.
        sb.Append("[#FFFFFF]");
        sb.Append(LocalizationUtil.GetMent(920303008));
        sb.Append(" ");

        int reviveCount = SingletonGameObjectBase<FieldPlayManager>.Instance._RevieveCount;
        int availableCount = reviveLimit - reviveCount;

        if (availableCount < 0)
        {
            availableCount = 0;
        }

        _imgPrice.gameObject.SetActive(true);

        if (availableCount == 0)
        {
            sb.Append("[#FF0000]");
            _btnRevive.controlIsEnabled = false;
            _imgPrice.PlayAnim("1");            
        }
        else
        {
            _btnRevive.controlIsEnabled = true;
            _imgPrice.PlayAnim("0");            
        }

        sb.Append(availableCount);
        sb.Append(" / ");
        sb.Append(reviveLimit);

        _txtReviveLimit.Text = sb.ToString();
        sb.Length = 0;
    }
	/// <summary>
	/// Free mode needs both stage revives below the stage's free limit and VIP free revives left.
	/// Example: stage limit 2, 1 revive used, VIP allowance 3 with 1 used gives 1 left on the stage
	/// and 2 on the VIP side, so 1 free revive remains. Otherwise pay mode.
	/// </summary>
	private void CheckReviveMode()
	{
		int freeReviveLimit = SingletonGameObjectBase<FieldPlayManager>.Instance._FreeReviveLimit;
		int reviveCount = SingletonGameObjectBase<FieldPlayManager>.Instance._RevieveCount;
        int freeReviveUseCount = SingletonGameObjectBase<VipBenefitInfo>.Instance._FreeReviveCount;

        if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode,"free_revival"))
        {
            _maxFreeReviveCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "free_revival");
        }
        else
        {
            _maxFreeReviveCount = 0;
        }

        int useFreeReviveCount = _maxFreeReviveCount - freeReviveUseCount;

		if(reviveCount < freeReviveLimit && useFreeReviveCount > 0)
		{
			_ReviveMode = eReviveMode.FreeMode;

			int lowCount = freeReviveLimit - reviveCount;
            _remainFreeReviveCount = lowCount > useFreeReviveCount ? useFreeReviveCount : lowCount;
		}
		else
		{
			_ReviveMode = eReviveMode.PayMode;
		}
	}

    /// <summary>
    /// Calls CheckReviveMode first and clears the button's own label, because the mode decides
    /// which child texts are shown.
    /// </summary>
    private void SetPrice()
    {
		CheckReviveMode();

        _btnRevive.Text = string.Empty;

		switch (_ReviveMode)
		{
			case eReviveMode.FreeMode:

				_imgPrice.gameObject.SetActive(false);

                if(_FreeReviveContainer != null)
                {
                    _FreeReviveContainer.gameObject.SetActive(true);

                    _needCashCount = 0;

                    string mentFreeReviveCount = LocalizationUtil.GetMent(920303005);

                   
                    // Shows the VIP free revives left over the VIP allowance, for example "2 / 3".
                    _txtFreeReviveCount.Text = mentFreeReviveCount + " " + (_maxFreeReviveCount - SingletonGameObjectBase<VipBenefitInfo>.Instance._FreeReviveCount) + " / " + _maxFreeReviveCount;

                    mentFreeReviveCount = LocalizationUtil.GetMent(920303009);

                    // Shows the free revives usable now over the stage's free limit, in
                    // parentheses.
                    _txtFreeReviveLimit.Text = "(" + mentFreeReviveCount + " " +_remainFreeReviveCount + " / " + SingletonGameObjectBase<FieldPlayManager>.Instance._FreeReviveLimit+")";
                    
                }

				break;

			case eReviveMode.PayMode:

				_imgPrice.gameObject.SetActive(true);

				_txtRevive.Text = LocalizationUtil.GetMent(920303004);

				// The price tier is paid revives plus one, capped at 3. Example: 0 paid gives
				// "rebirth1_price_gem", 1 gives tier 2, and 5 gives tier 3.
				int stagenum = SingletonGameObjectBase<FieldPlayManager>.Instance._payReviveCount < 2 ? SingletonGameObjectBase<FieldPlayManager>.Instance._payReviveCount + 1 : 3;

				StringBuilder Key = new StringBuilder();
				Key.Append("rebirth" + stagenum + "_price_gem");

				// When the stage has no entry for the tier key, _needCashCount keeps its value
				// from the ReSetup reset.
				if(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, Key.ToString()))
				{
					_needCashCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode, Key.ToString());
					Key.Length = 0;
				}

				_txtPrice.Text = _needCashCount.ToString();
				break;
		}
	}

    /// <summary>
    /// Reacts only to a tap. Other pointers are detargeted before the shared give-up logic runs.
    /// </summary>
    private void OnClickGiveup(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickGiveup();
        }
    }

    /// <summary>
    /// During Pause a confirmation popup is shown, with a different message for real party play.
    /// Only OK closes the popup with revive false; Cancel has no handler and leaves it open. In
    /// revive states it closes at once.
    /// </summary>
    private void OnClickGiveup()
    {
        PlayClickAction(_btnGiveup.transform, null);
        UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

        if (_curState == PopupState.Pause)
        {
            int msgcode = 0;

            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty == false)
            {
                msgcode = 920867001;
            }
            else
            {
                msgcode = 920867002;
            }

            UISystemPopUp.Show(new SystemPopupInfo(msgcode,

            () =>
            {
                _revive = false;
                Close();
            },

            null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel), false);


        }
        else
        {
            _revive = false;
            Close();
        }
    }

    private void OnClickRevive(ref POINTER_INFO ptr)
    {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickRevive(true);
		}
    }

	/// <summary>
	/// With click false, the click effect and sounds are skipped. Outside Pause, the revive request
	/// is sent only when click is true.
	/// </summary>
	public void OnClickRevive(bool click)
	{
		if (click)
		{
			PlayClickAction(_btnRevive.transform, null);
		}

		if (_curState == PopupState.Pause)
		{
			if (click)
			{
				PlayUISound(UIConstants.UISound.button_basic);
			}

			_revive = true;
			Close();
			return;
		}

		// When gems are short, the gem shop opens. Closing the shop refreshes this popup, which
		// recomputes the price, and the potion slot if it is open.
		if (_needCashCount > SingletonBase<GameInfo>.Instance._userInfo._Gem._Value)
		{
			UISystemPopUp.ShowNotEnoughGem(() =>
			{
				UICashShop.CreateAndActiveSelectTabOnly(UICashShop.CashShopTabType.Gem, () =>
				{
					Refresh();

					if (UIControlManager.Instance.IsExistUIContainer(UIPotionSlot.GetDefaultName()))
					{
						UIPotionSlot slot = UIControlManager.Instance.GetUIContainerBase(UIPotionSlot.GetDefaultName()) as UIPotionSlot;
						slot.Refresh();
					}
				});
			});
			return;
		}

		if (click)
		{
			PlayUISound(UIConstants.UISound.effect_revive);
			// The popup stays open until the server answers, then Revive closes it with the
			// result.
			SingletonGameObjectBase<StageManager>.Instance.SendRevive((isComplete) =>
			{
				Revive(isComplete);
			});
		}
	}

    /// <summary>
    /// A successful paid revive raises _payReviveCount, which moves the next price to a higher tier
    /// up to 3. A failed request closes with revive false.
    /// </summary>
    private void Revive(bool IsRevive)
    {
		_revive = IsRevive;
		if (IsRevive && _ReviveMode == eReviveMode.PayMode)
		{
			SingletonGameObjectBase<FieldPlayManager>.Instance._payReviveCount++;
		}
		Close();
	}

    /// <summary>
    /// Clears old entries, waits for the end of the frame, and reads the inventory again. It sorts
    /// the returned list in place with GetItemSort, then creates one scroll entry per item with its
    /// code and amount in the first slot.
    /// </summary>
    protected IEnumerator CreateGetItem()
    {
        if (_scrollList.Count > 0)
        {
            _scrollList.ClearList(true);
        }

        yield return new WaitForEndOfFrame();

        List<ItemBase> successItems = new List<ItemBase>();
        List<ItemBase> tempItemList = SingletonBase<ItemManager>.Instance.GetInvenItemList();
        if (tempItemList == null || tempItemList.Count == 0)
        {
            _txtEmptyItem.gameObject.SetActive(true);
            yield break;
        }

        _txtEmptyItem.gameObject.SetActive(false);

        tempItemList.Sort(new Constants.GetItemSort());

        for (int i = 0; i < tempItemList.Count; i++)
        {
            successItems.Add(tempItemList[i]);
        }

        UIGetItemInStageRoot createItem = null;
        for (int i = 0; i < successItems.Count; i++)
        {
            createItem = UIGetItemInStageRoot.Create(_scrollList);
            if (createItem != null)
            {
                createItem._itemSlots[0].InsertItem(successItems[i]._ItemCode, successItems[i]._Amount);
            }
        }

        _scrollList.ScrollPosition = 0.0f; //맨 위로
    }

    /// <summary>
    /// In party play without a boss direction, the camera goes back to the hero. The stage is
    /// resumed, the callback is fired once, and then this container is destroyed by name.
    /// </summary>
    protected override void CloseProccess()
    {
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && (false == SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection))
        {
            SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject);
        }

        StageManager.Instance.StagePlay();

        if (_closeEvent != null)
        {
			_closeEvent(_revive, _needCashCount);
            _closeEvent = null;
        }

        UIControlManager.Instance.DestroyUIContainer(_name);
    }

    /// <summary>
    /// Rebuilds the whole popup, including the state texts, the price and the item list.
    /// </summary>
    public override void Refresh()
    {
        ReSetup();
    }

    /// <summary>
    /// Updates the gem and gold widgets if they have been created.
    /// </summary>
    public void RefreshProperty()
    {
        if (_gem != null)
        {
            _gem.Refresh();
        }
        if (_gold != null)
        {
            _gold.Refresh();
        }
    }

    /// <summary>
    /// On a tap, the gem purchase view opens either in the existing cash shop or in a new one set
    /// to the gem tab.
    /// </summary>
    protected void OnClickCharge(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIControlManager.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);

            if (UIControlManager.Instance.IsExistUIContainer(UICashShop.GetDefaultName()))
            {
                UICashShop cashShop = UIControlManager.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
                cashShop.CreateForBuyGem();
            }
            else
            {
				UICashShop.CreateAndActiveSelectTabOnly(UICashShop.CashShopTabType.Gem);
            }
        }
    }

	public PopupState GetState()
	{
		return _curState;
	}
}
