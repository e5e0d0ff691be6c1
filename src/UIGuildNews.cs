/*
 * Shows a guild news log in a scroll list and puts a date header before each run of entries that
 * share a day. Create builds the container, and Setup sets the title text and opens it. The list
 * is filled only by SetNews, which other code can reach through the static CallSetNews while the
 * window exists. Closing destroys the container by name.
 */
using UnityEngine;
using System.Collections.Generic;
using Fsm.Cond;
using Fsm.Event;
using EnumerateUtility;

public class UIGuildNews : UIContainerBase {
    protected BTButton _btOut;
    protected BTButton _btIn;
    protected UIScrollList _scrList;
    protected UIButton _btnClose;
    protected SpriteText _txtNews;
    
    public static string GetDefaultName()
    {
        return "UIGuildNews";
    }

    public static UIGuildNews Create()
    {
        UIGuildNews ui = UIContainerBase.Create<UIGuildNews>(GetDefaultName(), 4281, false, null);
        if (ui == null)
            return null;
        ui.Setup();

        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
         Close();
    }

    protected override void CloseProccess()
    {
        base.CloseProccess();
        // After the base close steps the container is destroyed, so the next Create builds a fresh
        // instance instead of reusing this one.
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    protected override void SetChild()
    {
        base.SetChild();

        _btOut = FindChildComponent<BTButton>(transform, "_btOut");
        // Each lookup searches under the transform found before it, so the order matters: _btIn
        // sits under _btOut, and the scroll list sits under _btIn.
        _btIn = FindChildComponent<BTButton>(_btOut.transform, "_btIn");
        _scrList = FindChildComponent<UIScrollList>(_btIn.transform, "_scrList");
        _btnClose = AddInputDelegate<UIButton>(_btOut.transform, "_btnClose", OnClickClose);
        _txtNews = FindChildComponent<SpriteText>(_btOut.transform, "_txtNews");
    }

    public void Setup()
    {
        _txtNews.Text = LocalizationUtil.GetMent(920275801);
        Open();
    }

    public static void CallSetNews()
    {
        // Does nothing when no news window is open or when the registered container is not a
        // UIGuildNews.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            UIGuildNews uiGuildNews = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIGuildNews;
            if (uiGuildNews != null)
            {
                uiGuildNews.SetNews();
            }
        }
    }

    /// <summary>
    /// The list is cleared first, so a second call rebuilds every entry rather than adding them
    /// again.
    /// </summary>
    public void SetNews()
    {
        _scrList.ClearList(true);
        List<GuildUtil.NewsInfo> newsList = SingletonBase<GuildManager>.Instance._guildManagement.GetNewsList();
        // Starts at the default DateTime, so the first entry always gets a header unless its date
        // is that default value.
        System.DateTime dt = new System.DateTime();
        for(int i=0;i<newsList.Count;++i)
        {
            // Example: entries dated on days A, A, B give header A, entry, entry, header B, entry.
            // Headers follow the list order, so an entry whose day differs from the entry before
            // it gets its own header even if that day appeared earlier.
            if (dt.Date != newsList[i]._logDate.Date)
            {
                dt = newsList[i]._logDate;
                AddDayListItem(dt);
            }

            AddLogListItem(newsList[i]);
        }
        // Moves the view to position 1.0, the far end of the list.
        _scrList.ScrollListTo(1.0f);
    }

    private void AddDayListItem(System.DateTime logDate)
    {
        UIGuildNewsSlotRoot slotRoot = UIGuildNewsSlotRoot.Create(_scrList);
        UIGuildNewsSlotBase itemSlot = slotRoot._itemSlot;
        // If the created root has no item slot, one more root is created and its slot is used with
        // no further check.
        if (itemSlot == null)
        {
            slotRoot = UIGuildNewsSlotRoot.Create(_scrList);
            itemSlot = slotRoot._itemSlot;
        }

        itemSlot.InsertItem(logDate);
    }

    private void AddLogListItem(GuildUtil.NewsInfo logInfo)
    {
        UIGuildNewsSlotRoot slotRoot = UIGuildNewsSlotRoot.Create(_scrList);
        UIGuildNewsSlotBase itemSlot = slotRoot._itemSlot;
        if (itemSlot == null)
        {
            slotRoot = UIGuildNewsSlotRoot.Create(_scrList);
            itemSlot = slotRoot._itemSlot;
        }

        itemSlot.InsertItem(logInfo);
    }

    protected void OnClickClose(ref POINTER_INFO ptr)
    {
        // Only a tap closes the window; other pointer events are ignored.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_return);

            Close();
        }
    }
}
