/*
 * Scroll-list item root with a single UILItemChildContainerBaseEx slot. CreateEx builds the root
 * through Create and gives it a new slot of type T placed at z -10. Enable and per-frame updates
 * are forwarded to that slot.
 */
using UnityEngine;

/// <summary>
/// CreateEx를 하면 UIScrollListEx의 스크롤리스트 리스트로 관리되지 않고
/// UIScrollItemRootEx에서 관리가 된다.
/// </summary>
public class UIScrollItemRootEx : UILItemRoot {
    public UILItemChildContainerBaseEx _itemSlot = null;

    public static UIScrollItemRootEx CreateEx<T>(string name, UIScrollList scroll, float w, float h) where T : UILItemChildContainerBaseEx, new() {
        UIScrollItemRootEx cont = UILItemRoot.Create<UIScrollItemRootEx>(name, scroll, w, h);
        cont.Setup<T>();
        return cont;
    }

    public void Setup<T>() where T : UILItemChildContainerBaseEx, new() {
        var slot = new T();
        _itemSlot = slot;
        _itemSlot.SetData("slot", this, new Vector3(0,0,-10));
    }

    protected override void EnableChildObject() {
        if (_itemSlot == null)
            return;

        _itemSlot.EnableChildObject();
        RefreshClipedRect();
    }

    protected override void _Upate() {
        if (_itemSlot == null)
            return;

         _itemSlot.Update();
    }

    /// <summary>
    /// Left empty, so disabling this root leaves the slot's object in place.
    /// </summary>
    protected override void ReleaseChildObject() {
    }
}
