/*
 * Item slot whose visible part is a pooled prefab instance. InsertItem stores the code and count
 * and enables the child; SetChildObject looks up the widgets and attaches the icon; Initialize
 * pushes the stored code, count and lock state into them. DetachChildObject returns the prefab to
 * the pool but keeps the icon under the list item root.
 */
using UnityEngine;

public class UIGetItemInStageSlot : UILItemChildContainerBase
{
    protected UIGetItemInStageSlotObj _uiRoot;

    protected int _itemCode;
    protected int _itemCount;

    /// <summary>
    /// Kept so that a lock set while no child is attached is applied later by Initialize.
    /// </summary>
    protected bool _isLock = false;

    protected UIButton _btnBackground;
    protected PackedSprite _imgItemLock;
    private UIIconHelper _uiItem;

    public UIGetItemInStageSlot(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    { }

    public void InsertItem(int itemCode, int count)
    {
        _itemCode = itemCode;
        _itemCount = count;

        _isInit = true;
        EnableChildObject();
        _uiLitemRoot.RefreshClipedRect();
    }

    public void RemoveItem()
    {
        // Only clears the flag that GetEmptySlot checks; the child and icon are left as they are.
        _isInit = false;
    }

    protected override GameObject GetChildResource()
    {
        // Takes an instance from the pool keyed by the type name, the same key DetachChildObject
        // uses to return it.
        UIGetItemInStageSlotObj uiRoot = (SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIGetItemInStageSlotObj).ToString())) as UIGetItemInStageSlotObj;
        if (uiRoot == null)
            return null;

        return uiRoot.gameObject;
    }

    protected override int GetChildObjectPathKey()
    {
        return UIGetItemInStageSlotObj.GetPrefabPathKey();
    }

    protected override void SetChildObject()
    {
        if (_child == null)
            return;

        _uiRoot = _child.GetComponent<UIGetItemInStageSlotObj>();
        _btnBackground = UIContainerRoot.FindChildComponent<UIButton>(_child.transform, "_btnBackground");
        _imgItemLock = UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgItemLock");

        // The icon is created once per slot and moved onto whichever pooled child is attached.
        if (_uiItem == null)
        {
            _uiItem = UIIconHelper.Create(_btnBackground.transform, Vector2.zero);
        }
        else
        {
            _uiItem.transform.parent = _btnBackground.transform;
            // A reused icon is placed at z -10 under the background button, while a new one is
            // created at a zero 2D position.
            _uiItem.transform.localPosition = new Vector3(0f, 0f, -10f);
        }
        // Registered with the list item root on every attach, whether the icon is new or reused.
        _uiLitemRoot.AddChildren(_uiItem.gameObject);

        // Hook for subclasses, run after all lookups are done.
        Reset();
    }

    protected virtual void Reset()
    { }

    protected override void Initialize()
    {
        _uiItem.SetData(_itemCode, _itemCount);
        SetLock(_isLock);
    }

    protected override void DetachChildObject()
    {
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIGetItemInStageSlotObj>();

        // The icon stays with this slot, not with the pooled child that another slot may take.
        if (_uiItem != null)
            _uiItem.transform.parent = _uiLitemRoot.transform;

        if (_uiRoot != null)
        {
            // TryUnloadPathKey is called only after the instance is back in the pool.
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIGetItemInStageSlotObj).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    public void SetLock(bool isLock)
    {
        _isLock = isLock;
       
        if (_imgItemLock != null)
        {
            _imgItemLock.gameObject.SetActive(isLock);
        }
    }
}
