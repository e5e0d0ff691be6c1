/*
 * Links one item slot to a child object taken from the PrefabPoolManager under the
 * UIStageInstantCompleteItemSlot type name, and gives that child back to the pool on detach.
 * SetChildObject finds the lock sprite and the icon and clears them. InsertSlot stores the item
 * and the lock flag, marks the slot in use and enables the child. Initialize shows the data only
 * when both a child and an item are present.
 */
using UnityEngine;

public class UIStageInstantCompleteItemSlotBase : UILItemChildContainerBase
{
	protected UIStageInstantCompleteItemSlot _uiRoot;

	private ItemBase _item;

	private bool _isLock;

	private UIIconHelper _uiItem;

	private PackedSprite _imgLock;

	public UIStageInstantCompleteItemSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override void DetachChildObject()
	{
		// The root component is looked up from the child when SetChildObject has not cached it
		// yet.
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.GetComponent<UIStageInstantCompleteItemSlot>();
		}
		if (this._uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIStageInstantCompleteItemSlot).ToString(), this._uiRoot);
			// The component goes back to the pool first and only then is its path key released.
			this._uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIStageInstantCompleteItemSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIStageInstantCompleteItemSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIStageInstantCompleteItemSlot).ToString()) as UIStageInstantCompleteItemSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (this._child == null)
		{
			return;
		}
		this._uiRoot = this._child.GetComponent<UIStageInstantCompleteItemSlot>();
		this._imgLock = UIContainerRoot.FindChildComponent<PackedSprite>(this._child.transform, "_imgLock");
		this._uiItem = UIContainerRoot.FindChildComponent<UIIconHelper>(this._child.transform, UIIconHelper.GetDefaultName());
		if (this._uiItem == null)
		{
			// The icon is created once per child and found again when the pooled child is reused;
			// its scale is a tenth of the lock image width, e.g. a width of 90 gives 9.
			this._uiItem = UIIconHelper.Create(this._child.transform, Vector2.zero, this._imgLock.ImageSize.x * 10f / 100f);
		}
		// A reused child starts with the lock image hidden and the icon cleared before any item is
		// shown.
		this.Reset();
	}

	protected override void Initialize()
	{
		if (this._child == null)
		{
			return;
		}
		if (this._item == null)
		{
			return;
		}
		this.SetInfo();
	}

	/// <summary>
	/// The fields are set before EnableChildObject so that Initialize, when it runs, sees the new
	/// item and lock flag.
	/// </summary>
	public void InsertSlot(ItemBase item, bool isLock)
	{
		this._isInit = true;
		this._item = item;
		this._isLock = isLock;
		this.EnableChildObject();
		this._uiLitemRoot.RefreshClipedRect();
	}

	private void Reset()
	{
		this._imgLock.gameObject.SetActive(false);
		this._uiItem.Clear();
	}

	private void SetInfo()
	{
		this._uiItem.SetData(this._item._ItemCode, this._item._Amount);
		// The lock image is shown only when InsertSlot was called with isLock true.
		this._imgLock.gameObject.SetActive(this._isLock);
	}
}
