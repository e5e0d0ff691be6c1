/*
 * Shows one tab per event listed in EventManager, each with a page built for that event's form
 * type, and switches which page is visible. SetTab rebuilds the tab buttons and the pages keyed by
 * event code. ChangeTab shows only the page of the chosen tab. SetNewBadge copies each page's
 * new-badge state to its tab and sets EventManager's _NewEvent when any page needs a badge.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHeroEvent : UIEventBase
{
    /// <summary>
    /// Maps event code to page; only events whose form type MakePage handles get an entry.
    /// </summary>
    private Dictionary<int, UIContainerRoot> _dicTabPage = new Dictionary<int, UIContainerRoot>();

    public static string GetDefaultName()
    {
        return "UIHeroEvent";
    }

    public static UIHeroEvent Create(System.Action<bool> afterAction = null)
    {
        UIHeroEvent ui = UIContainerBase.Create<UIHeroEvent>(GetDefaultName(), 351391, false, null);
        if (ui != null)
            ui.SetUp(afterAction);
        return ui;
    }
    protected override void SetChild()
    {
        base.SetChild();
    }
    public void SetUp(System.Action<bool> afterAction = null)
    {
        _afterAction = afterAction;

        // The title bar is made once and kept when SetUp runs again.
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIHeroEvent,
                                            UIConstants.Property.Gold,
                                            UIConstants.Property.Gem,
                                            UIConstants.Property.HeroCoin,
                                            UIConstants.Property.Stamina);
        }
        SetTab();
        Open();
    }

    private void SetTab()
    {
        if (_tabList == null)
            return;

        // The list and both collections are cleared first, so a rebuild keeps no tabs or pages
        // from an earlier call.
        _tabList.ClearList(true);

        _dicTabPage.Clear();
        _tabBtns.Clear();

        int eventCnt = SingletonGameObjectBase<EventManager>.Instance._listEvent._arrList.Count;
        int eventCode = 0;
        for (int i = 0; i < eventCnt; i++) //< 이벤트 수만큼 탭을 만든다.
        {
            UIBtnEventPackageTab slot = _tabList.AddItem<UIBtnEventPackageTab>();
            // Each command carries its tab index, which becomes the pageIdx later passed to
            // ChangeTab.
            CmdSelectTab tabAction = new CmdSelectTab(this, i);
            eventCode = SingletonGameObjectBase<EventManager>.Instance._listEvent._arrList[i]._code;
            slot.SetData(eventCode, tabAction.execute);
            _tabBtns.Add(slot);

            MakePage(eventCode);
        }

        // Opens the first tab by default.
        ChangeTab();
    }

    private void MakePage(int EventCode)
    {
        int Type = EventDataTable.GetData(EventCode).Type;
        UIContainerRoot tempPage = null;
        switch ((EverntFormType) Type)
        {
            case EverntFormType.AttendanceEvent:
                tempPage = UIEventPackage_AttendanceEvent.Create(this, EventCode);
                break;
            
            case EverntFormType.GrowthEvent:
                tempPage = UIEventPackage_GrowthEvent.Create(this, EventCode);
                break;

            case EverntFormType.LoginEvent:
                tempPage = UIEventPackage_LoginEvent.Create(this, EventCode);
                break;
            case EverntFormType.TreasureChestEvent:
                tempPage = UIEventPackage_TreasureChestEvent.Create(this, EventCode);
                break;
        }
        // Other form types leave their tab without a page.
        if (tempPage == null) return;

        // A repeated event code replaces the earlier page in the dictionary.
        if (_dicTabPage.ContainsKey(EventCode) == false)
            _dicTabPage.Add(EventCode, tempPage);
        else
            _dicTabPage[EventCode] = tempPage;
    }

    // Callback
    public override void ChangeTab(int pageIdx = 0)
    {
        // An out-of-range index or an inactive event leaves the current tab and pages as they are.
        if (_tabBtns == null || _tabBtns.Count <= pageIdx) return;

        int eventCode = _tabBtns[pageIdx].GetCode();

        if (!SingletonGameObjectBase<EventManager>.Instance._listEvent.IsActiveEvent(eventCode)) return;

        base.ChangeTab(pageIdx);

        // Example: tabs for codes 101 and 205 with pageIdx 1 show page 205 and hide page 101.
        Dictionary<int, UIContainerRoot>.Enumerator e = _dicTabPage.GetEnumerator();
        while (e.MoveNext())
        {
            if (e.Current.Value == null)
            {
                continue;
            }
            else if (e.Current.Key == eventCode)
            {
                e.Current.Value.gameObject.SetActive(true);
            }
            else
            {
                e.Current.Value.gameObject.SetActive(false);
            }
        }

        SetNewBadge();
    }

    public void SetNewBadge()
    {
        bool badge = false;
        // A tab with no page, or with a page that is not an INewBadgeChecker, keeps its badge
        // unchanged.
        for (int i = 0; i < _tabBtns.Count; ++i)
        {
            UIContainerRoot page;
            if (!_dicTabPage.TryGetValue(_tabBtns[i].GetCode(), out page))
                continue;

            INewBadgeChecker temp = page as INewBadgeChecker;
            if (temp == null)
                continue;

            if(temp.ToString().CompareTo("null") == 0)
            {
                continue;
            }
            _tabBtns[i].SetNewBadge(temp.NeedNewBadge());
            // 탭 안에 하나라도 newbadge가 있으면 UIHome 아이콘도 newbadge 처리해준다.
            if (!badge) badge = temp.NeedNewBadge();
        }
        // Written even when false, so the flag clears once no page needs a badge.
        SingletonGameObjectBase<EventManager>.Instance._NewEvent = badge;
    }

    public override void Refresh()
    {
        Dictionary<int, UIContainerRoot>.Enumerator e = _dicTabPage.GetEnumerator();
        while (e.MoveNext())
        {
            // Only visible pages are refreshed; the badges are then recomputed for all tabs.
            if (e.Current.Value.gameObject.active)
               e.Current.Value.Refresh();
        }
        SetNewBadge();
    }
}
