/*
 * Shows a tabbed window of purchasable packages. SetUp builds one tab button and one page for each
 * package in EventManager's package list that still has remaining time, then selects tab 0 and
 * opens. Pages are stored by event code in _dicTabPage. ChangeTab shows only the page of the
 * chosen code and remembers that code. Refresh rebuilds every tab and page, then reselects by
 * code, so the selection survives packages expiring.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEventPackage : UIEventBase
{
	private int _SelectEventCode = 0;
	private Dictionary<int, UIContainerRoot> _dicTabPage = new Dictionary<int, UIContainerRoot>();

	public UIEventPackage()
	{
	}

	public static string GetDefaultName()
	{
		return "UIEventPackage";
	}
	
	public static UIEventPackage Create(System.Action<bool> afterAction = null)
	{
		// When base creation yields null, SetUp is skipped and null is returned.
		UIEventPackage newObject = UIContainerBase.Create<UIEventPackage>(
			GetDefaultName(),
			351391,
			false
			);
		if (newObject != null)
		{
			newObject.SetUp(afterAction);
		}
		return newObject;
	}

	protected override void SetChild()
	{
		base.SetChild();
	}

	public void SetUp(System.Action<bool> afterAction = null)
	{
		_afterAction = afterAction;
		// Reuses an existing title bar so calling SetUp again does not create a second one.
		if(_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEventPackage, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.HeroCoin, UIConstants.Property.Stamina);
		}
		SingletonGameObjectBase<IgaworksManager>.Instance.ShowPopup(IgaworksManager.eNOTICE_POPUP_TYPE.PACKAGE);

		SetTab();
		ChangeTab(0);
		Open();
	}

	private void SetTab()
	{
		if (_tabList == null)
			return;
		// Old pages are destroyed before the dictionary is cleared; otherwise they would stay in
		// the scene with no reference left to them.
		_tabList.ClearList(true);
		if (_dicTabPage.Count > 0)
		{
			foreach (var page in _dicTabPage)
			{
				if (page.Value == null)
					continue;
				page.Value.DestroyContainer();
			}
		}
		_dicTabPage.Clear();
		_tabBtns.Clear();

		// Tab index i matches the button's position in _tabBtns, not the package list index,
		// because expired packages are skipped; CmdSelectTab receives that button position.
		int listSize = SingletonGameObjectBase<EventManager>.Instance._listPackage._arrList.Count;
		int eventCode = 0;
		for (int i = 0; i < listSize; i++)
		{
			if (SingletonGameObjectBase<EventManager>.Instance._listPackage._arrList[i]._remianTime <= 0)
				continue;

			UIBtnEventPackageTab item = _tabList.AddItem<UIBtnEventPackageTab>();
			UIEventBase.CmdSelectTab cmd = new UIEventBase.CmdSelectTab(this, _tabBtns.Count);
			eventCode = SingletonGameObjectBase<EventManager>.Instance._listPackage._arrList[i]._code;
			item.SetData(eventCode, cmd.execute);
			_tabBtns.Add(item);

			MakePage(eventCode);
		}
	}

	public override void Refresh()
	{
		SetTab();
		ChangeTab(GetPageIndex(_SelectEventCode));
	}

	/// <summary>
	/// Falls back to tab 0 when the remembered code is no longer among the tabs, for example after
	/// that package expired.
	/// </summary>
	private int GetPageIndex(int EventCode)
	{
		if (_tabBtns == null)
			return 0;

		for (int i = 0; i < _tabBtns.Count;i++)
		{
			if (_tabBtns[i].GetCode() == EventCode)
				return i;
		}

		return 0;
	}

	private void MakePage(int EventCode)
	{
		int eventtype = EventDataTable.GetData(EventCode).Type;
		UIContainerRoot containerPage = null;
		// Charge and Consumable share the same page type. Any other type yields no page, but its
		// tab button was already added by SetTab.
		switch ((PackageFormType)eventtype)
		{
			case PackageFormType.Monthly:
				containerPage = UIEventMonthlyPackage.Create(_posPage, EventCode);
				break;
			case PackageFormType.LevelUp:
				containerPage = UIEventLevelUpPackage.Create(_posPage, EventCode);
				break;
			case PackageFormType.Special:
				containerPage = UIEventSpecialPackge.Create(_posPage, EventCode);
				break;
			case PackageFormType.FirstPurchase:
				containerPage = UIEventFirstCharge.Create(_posPage, EventCode);
				break;
			case PackageFormType.Charge:
				containerPage = UIEventChargeEvent.Create(_posPage, EventCode);
				break;
			case PackageFormType.Consumable:
				containerPage = UIEventChargeEvent.Create(_posPage, EventCode);
				break;
		}

		if (containerPage == null)
			return;
		// A repeated event code replaces the stored page rather than throwing on Add.
		if (!_dicTabPage.ContainsKey(EventCode))
			_dicTabPage.Add(EventCode, containerPage);
		else
			_dicTabPage[EventCode] = containerPage;
	}

	public override void ChangeTab(int pageIdx)
	{
		if (_tabBtns == null || _tabBtns.Count <= pageIdx)
			return;

		int eventCode = _tabBtns[pageIdx].GetCode();

		// A tab whose event is no longer active is ignored, so the previously shown page stays
		// visible.
		if (!SingletonGameObjectBase<EventManager>.Instance._listPackage.IsActiveEvent(eventCode))
			return;

		base.ChangeTab(pageIdx);

		// Pages are matched by event code rather than by index, because the dictionary order need
		// not match the button order.
		foreach (var page in _dicTabPage)
		{
			if (page.Value == null)
				continue;
			if (page.Key == eventCode)
			{
				page.Value.gameObject.SetActive(true);
				_SelectEventCode = eventCode;
			}
			else
				page.Value.gameObject.SetActive(false);
		}

		SetNewBadge();
	}

	public void SetNewBadge()
	{
		if (_tabBtns == null)
			return;
		// Badge becomes true once any page reports a badge. For pages reporting false, true,
		// false, the window flag ends up true.
		bool Badge = false;
		for(int i = 0; i < _tabBtns.Count;i++)
		{
			INewBadgeChecker check = (_dicTabPage[_tabBtns[i].GetCode()]) as INewBadgeChecker;
			if (check == null)
				continue;
			if (check.ToString().CompareTo("null") == 0)
				continue;
			_tabBtns[i].SetNewBadge(check.NeedNewBadge());
			if (!Badge)
				Badge = check.NeedNewBadge();
		}
		// Publishes the combined result so code outside this window can show a package badge.
		SingletonGameObjectBase<EventManager>.Instance._NewPackage = Badge;
	}
}
