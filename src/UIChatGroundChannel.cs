/*
 * Manages a chat channel list inside the large chat window, holding ten channel slots in a scroll
 * list. Init stores the parent window and binds the list and close button. It must run before
 * Refresh, because Refresh builds the slots into that bound scroll list. Refresh builds the slots
 * on its first call only.
 */
using UnityEngine;

public class UIChatGroundChannel : UIContainerRoot
{
    #region Control Variables
    protected Transform _imgScrListBg;
    protected UIScrollList _scrollList;
    private UIButton _btnListClose;
    
    #endregion

    private const int ChannelCount = 10;
    private UIChatLarge _parentUI;
    private bool _isInitialed;

    public static string GetDefaultName()
    {
        return "UIChatGroundChannel";
    }

    public void Init(UIChatLarge uiChatLarge)
    {
        this._parentUI = uiChatLarge;

        SetChild();
    }

    private void SetChild()
    {
        _imgScrListBg = this.transform.FindChild("_imgScrListBg");
        _scrollList = FindChildComponent<UIScrollList>(_imgScrListBg, "_scrList");
        _btnListClose = AddInputDelegate<UIButton>(this.transform, "_btnListClose", OnClickCloseList);
    }

    public void OnClickItemDelegate(int channel)
    {
    }

    private void OnClickCloseList(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
        }
    }
    
    private void InitialList()
    {
        // Channels are numbered 1 through ChannelCount; each slot receives its number and the
        // click delegate.
        for (int i = 1; i <= ChannelCount; ++i)
        {
            UIChatChannelListSlotRoot root = UIChatChannelListSlotRoot.Create(_scrollList);
            UIChatChannelListSlotBase slot = root._itemSlot;
            // A root created without a slot is followed by exactly one more attempt, and that
            // second slot is used as is.
            if (slot == null)
            {
                root = UIChatChannelListSlotRoot.Create(_scrollList);
                slot = root._itemSlot;
            }

            slot._clickDelegate = new UIChatChannelListSlotBase.OnClickListItemDelegate(OnClickItemDelegate);
            slot.InsertItem(i);
        }
    }

    public void Refresh()
    {
        // _isInitialed keeps later calls from adding a second set of slots.
        if (!_isInitialed)
        {
            InitialList();
            _isInitialed = true;
        }
    }
}
