/*
 * Base window for event screens. It shows a row of tab buttons, each tied to an event code.
 * Selecting a tab sends that code into a single UIEventForm, built on first use, which draws the
 * banner, NPC and explanation panels under this window. The back input closes the window; closing
 * also closes the title element and destroys the container by name. Static helpers format product
 * prices and report the seconds since the last event window woke.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIEventBase : UIContainerBase
{
	/// <summary>
	/// Command that remembers a window and a tab index so a later execute call can switch that
	/// window to the tab; a null window makes it do nothing.
	/// </summary>
	public class CmdSelectTab
	{
		private UIEventBase _wnd;

		private int _idx;

		public CmdSelectTab(UIEventBase wnd, int idx)
		{
			this._wnd = wnd;
			this._idx = idx;
		}

		public void execute()
		{
			if (this._wnd == null)
			{
				return;
			}
			this._wnd.ChangeTab(this._idx);
		}
	}

	protected Transform _posPage;

	protected List<UIBtnEventPackageTab> _tabBtns = new List<UIBtnEventPackageTab>();

	protected UIScrollListEx _tabList;

	protected UIText _desc;

	protected UICommonBase _uiTitle;

	private bool _isRefresh;

	public static float _openTime;

	private UIEventForm _eventForm;

	protected Action<bool> _afterAction;

	protected override void _Awake()
	{
		// _openTime is static, so GetPassedTime measures from whichever event window woke last,
		// not from this instance.
		UIEventBase._openTime = Time.realtimeSinceStartup;
		base.BackStepUI();
	}

	protected override void SetActivatedInputBack()
	{
		this._IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		this.Close();
	}

	protected override void SetChild()
	{
		this._posPage = base.transform.FindChild("_posPage");
		this._desc = UIContainerRoot.FindChildComponent<UIText>(this._posPage, "_description");
		if (this._desc != null)
		{
			this._desc.transform.gameObject.SetActive(false);
		}
		this._tabList = UIContainerRoot.FindChildComponent<UIScrollListEx>(base.transform, "_buttonList");
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		if (this._uiTitle != null)
		{
			this._uiTitle.Close();
		}
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._name, null);
	}

	public override void Refresh()
	{
		// Refreshes only while the window is visible in the hierarchy; a hidden window just
		// records a pending refresh in _isRefresh.
		if (base.transform.gameObject.activeInHierarchy)
		{
			base.Refresh();
			if (this._uiTitle != null)
			{
				this._uiTitle.RefreshProperty();
			}
		}
		else
		{
			this._isRefresh = true;
		}
	}

	public virtual void ChangeTab(int pageIdx)
	{
		if (this._tabBtns == null)
		{
			return;
		}
		// Every tab other than pageIdx is unselected, so an out-of-range index unselects all tabs
		// and loads no event form.
		for (int i = 0; i < this._tabBtns.Count; i++)
		{
			if (i == pageIdx)
			{
				this._tabBtns[i].SelectSlot();
				this.SetEventForm(this._tabBtns[i].GetCode());
			}
			else
			{
				if (this._tabBtns[i] == null)
				{
					continue;
				}
				this._tabBtns[i].UnSelect();
			}
		}
	}

	private void SetEventForm(int eventCode)
	{
		// The form is built with code 0 and draws nothing until SetEventForm supplies a real code;
		// later tab changes reuse the same form.
		if (this._eventForm == null)
		{
			this._eventForm = new UIEventForm(this, 0);
		}
		this._eventForm.SetEventForm(eventCode);
	}

	public static float GetPassedTime()
	{
		return Time.realtimeSinceStartup - UIEventBase._openTime;
	}

	public static string GetPriceString(int productCode)
	{
		// Gem-bought products return the bare gem amount without comma grouping; other products
		// get their price type and amount from GetPriceInfo.
		if (ShopItemDataTable.GetData(productCode).IsGemBuyProduct)
		{
			return ShopItemDataTable.GetData(productCode).PriceGemValue.ToString();
		}
		string priceText = string.Empty;
		UICashShopSlotBase.PriceType priceType = UICashShopSlotBase.PriceType.None;
		float price = 0f;
		UICashShopSlotBase.GetPriceInfo(productCode, ref priceType, ref price);
		// Cash prices combine the money symbol from LocalizationUtil with the price through
		// GameUtil.InsertName; every other price type is shown as a comma-grouped number.
		if (priceType == UICashShopSlotBase.PriceType.Cash)
		{
			string moneySymbol = LocalizationUtil.GetMoneySymbol();
			priceText = GameUtil.InsertName(moneySymbol, new string[]
			{
				price.ToString()
			});
		}
		else
		{
			priceText = UIEventBase.SetPriceText(price.ToString(), 0);
		}
		return priceText;
	}

	public static string SetPriceText(string price, int stopIndex = 0)
	{
		// Inserts a comma every three digits from the right, but only while the insert position is
		// greater than stopIndex, so no leading comma appears. With stopIndex 0, "1234567" gets
		// commas at positions 4 and then 1, giving "1,234,567"; "123" stays unchanged.
		for (int i = price.Length - 3; stopIndex < i; i -= 3)
		{
			price = price.Insert(i, ",");
		}
		return price;
	}
}
