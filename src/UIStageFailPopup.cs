/*
 * Shows the stage-fail popup. It pauses the game while open, lists the items in the inventory, and
 * lets the player continue or return. The choice goes to a caller's callback as a bool, true for
 * continue. Create removes any revive popup and reuses an open fail popup if there is one. Setup
 * stores the callback and ReSetup lays out the screen and fills the list. Closing goes through
 * ClickEvent and CloseProccess, which restore the time scale, call the callback once and destroy
 * the container.
 */
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIStageFailPopup : UIContainerBase
{
	private Transform _lowerCenterContainer;

	private Transform _middleCenterContainer;

	private BTButton _imgScrListBg;

	private UIScrollList _scrollList;

	private PackedSprite _imgFailed;

	private UIButton _btnRightBg;

	private UIButton _btnLeftBg;

	private UIButton _btnBg;

	private UIButton _btnContinue;

	private UIButton _btnReturn;

	private UIText _txtEmptyItem;

	private bool _reTry;

	private Action<bool> _closeEvent;

	private float _prevTimeSacle = 1f;

	protected override void _Awake()
	{
		// The current scale is saved only when it is positive. If the game was already paused, the
		// default of 1 is kept, so closing does not restore a scale of zero.
		if (Time.timeScale > 0f)
		{
			this._prevTimeSacle = Time.timeScale;
		}
		Time.timeScale = 0f;
	}

	public static string GetDefaultName()
	{
		return "UIStageFailPopup";
	}

	public static UIStageFailPopup Create(Action<bool> closeEvent)
	{
		// A revive popup and a fail popup are never left open together. An existing fail popup
		// only has its callback replaced and its content rebuilt.
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRevivePopup.GetDefaultName()))
		{
			UIRevivePopup revivePopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRevivePopup.GetDefaultName()) as UIRevivePopup;
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(revivePopup._name, null);
		}
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageFailPopup.GetDefaultName()))
		{
			UIStageFailPopup failPopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStageFailPopup.GetDefaultName()) as UIStageFailPopup;
			failPopup.Setup(closeEvent);
			return failPopup;
		}
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_end, 1f, false);
		UIStageFailPopup ui = UIContainerBase.Create<UIStageFailPopup>(UIStageFailPopup.GetDefaultName(), 351262, false, null);
		ui.Setup(closeEvent);
		return ui;
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = true;
	}

	/// <summary>
	/// The back input counts as Return, not Continue.
	/// </summary>
	public override void OnInputBack()
	{
		this.ClickEvent(false);
	}

	protected override void SetChild()
	{
		base.SetChild();
		this._middleCenterContainer = base.transform.FindChild("_MiddleCenterContainer");
		this._lowerCenterContainer = base.transform.FindChild("_lowerCenterContainer");
		if (this._lowerCenterContainer != null)
		{
			this._imgScrListBg = UIContainerRoot.FindChildComponent<BTButton>(this._lowerCenterContainer, "_imgScrListBg");
			if (this._imgScrListBg != null)
			{
				this._scrollList = UIContainerRoot.FindChildComponent<UIScrollList>(this._imgScrListBg.transform, "_scrollList");
			}
			this._txtEmptyItem = UIContainerRoot.FindChildComponent<UIText>(this._lowerCenterContainer, "_txtEmptyItem");
			this._btnRightBg = UIContainerRoot.FindChildComponent<UIButton>(this._lowerCenterContainer, "_btnRightBg");
			this._btnLeftBg = UIContainerRoot.FindChildComponent<UIButton>(this._lowerCenterContainer, "_btnLeftBg");
			this._btnContinue = UIContainerRoot.AddInputDelegate<UIButton>(this._lowerCenterContainer, "_btnContinue", new EZInputDelegate(this.OnClickContinue));
			this._btnReturn = UIContainerRoot.AddInputDelegate<UIButton>(this._lowerCenterContainer, "_btnReturn", new EZInputDelegate(this.OnClickReturn));
			this._btnBg = UIContainerRoot.FindChildComponent<UIButton>(base.transform, "_btnBg");
		}
		if (this._middleCenterContainer != null)
		{
			this._imgFailed = UIContainerRoot.FindChildComponent<PackedSprite>(this._middleCenterContainer, "_imgFailed");
		}
	}

	public void Setup(Action<bool> closeEvent)
	{
		this._closeEvent = closeEvent;
		this.ReSetup();
	}

	private void ReSetup()
	{
		// The background is made 20 units larger than the screen each way. Its scale is the
		// inverse of the root's, so a root scale of 0.5 gives it a scale of 2 and the screen stays
		// covered.
		this._btnBg.SetSize((float)Convert.ToInt32(SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth + 20f), (float)Convert.ToInt32(SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight + 20f));
		this._btnBg.transform.localScale = new Vector3(1f / base.transform.localScale.x, 1f / base.transform.localScale.y, 1f / base.transform.localScale.z);
		UIContainerBase.SetAnchorPosition(this._lowerCenterContainer, UIConstants.Anchor.Lower_Center);
		UIContainerBase.SetAnchorPosition(this._middleCenterContainer, UIConstants.Anchor.Middle_Center);
		this.Open();
		// An empty inventory shows the empty text. Otherwise the coroutine builds the list,
		// checking the inventory again after one frame.
		int count = SingletonBase<ItemManager>.Instance.GetInvenItemList(int.MinValue).Count;
		this._txtEmptyItem.gameObject.SetActive(count == 0);
		if (count == 0)
		{
			this._txtEmptyItem.Text = LocalizationUtil.GetMent(920303006);
		}
		else
		{
			base.StartCoroutine(this.CreateGetItem());
		}
	}

	private void OnClickReturn(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(this._btnReturn.transform, null);
		this.ClickEvent(false);
	}

	private void OnClickContinue(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
		{
			return;
		}
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(this._btnContinue.transform, null);
		this.ClickEvent(true);
	}

	private void ClickEvent(bool reTry)
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic, 1f, false);
		// Stored so that CloseProccess can pass it to the callback when the popup closes.
		this._reTry = reTry;
		this.Close();
	}

	protected IEnumerator CreateGetItem()
	{
		if (this._scrollList.Count > 0)
		{
			this._scrollList.ClearList(true);
		}
		// Waits for the end of the frame after clearing, so the old rows are gone before new ones
		// are added.
		yield return new WaitForEndOfFrame();
		List<ItemBase> successItems = new List<ItemBase>();
		List<ItemBase> tempItemList = SingletonBase<ItemManager>.Instance.GetInvenItemList(int.MinValue);
		if (tempItemList == null || tempItemList.Count == 0)
		{
			this._txtEmptyItem.gameObject.SetActive(true);
		}
		else
		{
			this._txtEmptyItem.gameObject.SetActive(false);
			tempItemList.Sort(new Constants.GetItemSort());
			for (int i = 0; i < tempItemList.Count; i++)
			{
				successItems.Add(tempItemList[i]);
			}
			UIGetItemInStageRoot createItem = null;
			// Each sorted item gets its own row, and its code and amount go into that row's first
			// slot.
			for (int j = 0; j < successItems.Count; j++)
			{
				createItem = UIGetItemInStageRoot.Create(this._scrollList);
				if (createItem != null)
				{
					createItem._itemSlots[0].InsertItem(successItems[j]._ItemCode, successItems[j]._Amount);
				}
			}
			// The list returns to the top after a rebuild.
			this._scrollList.ScrollPosition = 0f;
		}
	}

	protected override void CloseProccess()
	{
		if (this._prevTimeSacle > 0f)
		{
			Time.timeScale = this._prevTimeSacle;
		}
		if (this._closeEvent != null)
		{
			// The callback is set to null after it runs, so it fires only once even if closing
			// runs again.
			this._closeEvent(this._reTry);
			this._closeEvent = null;
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
	}

	/// <summary>
	/// Rebuilds the layout and list but keeps the stored callback.
	/// </summary>
	public override void Refresh()
	{
		this.ReSetup();
	}
}
