/*
 * Scroll-list item that holds one UIPartyInviteSlotBase, created in _Awake, and forwards enable,
 * release and update calls to it. GetEmptySlot and GetSlot let callers find the slot to fill
 * through InsertUser.
 */
using UnityEngine;

public class UIPartyInviteSlotRoot : UILItemRoot
{
    /// <summary>
    /// Fixed at one element, but every loop below iterates over its length.
    /// </summary>
    public UIPartyInviteSlotBase[] _slot = new UIPartyInviteSlotBase[1];


    #region
    public UIPartyInviteSlotRoot()
    {
        
    }

    #endregion

    public static string GetDefaultName()
    {
        return "UIPartyInviteSlotRoot";
    }

    public static UIPartyInviteSlotRoot Create(UIScrollList targetScroll)
    {
        // Creates the root under the default name in the given scroll list, passing sizes 584 and
        // 104.
        UIPartyInviteSlotRoot root = Create<UIPartyInviteSlotRoot>(GetDefaultName(), targetScroll, 584f, 104f);
        return root;
    }

    protected override void _Awake()
    {
        _slot[0] = new UIPartyInviteSlotBase("slot", this, new UnityEngine.Vector3(0, 0, 0));
    }

    protected override void EnableChildObject()
    {
        for (int i = 0; i < _slot.Length; i++)
        {
            _slot[i].EnableChildObject();
        }
    }

    protected override void ReleaseChildObject()
    {
        for (int i = 0; i < _slot.Length; i++)
        {
            _slot[i].ReleaseChildObject();
        }
    }

    /// <summary>
    /// Returns the first slot whose _isInit is false, or null when every slot already holds a
    /// friend.
    /// </summary>
    public UIPartyInviteSlotBase GetEmptySlot()
    {
        for (int i = 0; i < _slot.Length; i++)
        {
            if (_slot[i]._isInit == false)
            {
                return _slot[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns null for an index at or past the end.
    /// </summary>
    public UIPartyInviteSlotBase GetSlot(int idx = 0)
    {
        if (_slot.Length <= idx)
        {
            return null;
        }

        return _slot[idx];
    }

    protected override void _Upate()
    {
        for (int i = 0; i < _slot.Length; i++)
        {
            _slot[i].Update();
        }
    }
}
