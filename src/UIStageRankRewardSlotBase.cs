/*
 * Links a rank-reward slot to a UIStageRankRewardSlot child taken from the PrefabPoolManager and
 * given back to it on detach. SetChildObject finds the "UIItem" icon under the child or creates
 * one. InsertSlot records the reward type, marks the slot in use and enables the child. Initialize
 * shows the matching reward item unless the type is NONE.
 */
using UnityEngine;

public class UIStageRankRewardSlotBase : UILItemChildContainerBase
{
	protected UIStageRankRewardSlot _uiRoot;

	private UIItem _uiItem;

	private Constants.StageRankRewardType _resType;

	public GameObject _Child
	{
		get
		{
			return this._child;
		}
	}

	public UIStageRankRewardSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override void DetachChildObject()
	{
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.GetComponent<UIStageRankRewardSlot>();
		}
		if (this._uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIStageRankRewardSlot).ToString(), this._uiRoot);
			this._uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIStageRankRewardSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIStageRankRewardSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIStageRankRewardSlot).ToString()) as UIStageRankRewardSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (this._child != null)
		{
			this._uiRoot = this._child.GetComponent<UIStageRankRewardSlot>();
			this._uiItem = UIContainerRoot.FindChildComponent<UIItem>(this._child.transform, "UIItem");
			if (this._uiItem == null)
			{
				this._uiItem = UIItem.Create(this._child.transform, Vector2.zero, 1f);
				// A newly created icon is registered with the item root so that the root tracks it
				// along with its other children.
				this._uiLitemRoot.AddChildren(this._uiItem.gameObject);
			}
		}
	}

	public virtual void InsertSlot(Constants.StageRankRewardType resType)
	{
		this._isInit = true;
		this._resType = resType;
		this.EnableChildObject();
		this._uiLitemRoot.RefreshClipedRect();
	}

	protected override void Initialize()
	{
		if (this._resType != Constants.StageRankRewardType.NONE)
		{
			this.SetInfo();
		}
	}

	private void SetInfo()
	{
		// The reward code is built from the enum value, e.g. a type value of 1 gives 150300 and a
		// value of 3 gives 150302.
		int rewardCode = 150300 + (int)this._resType - 1;
		this._uiItem.SetData(rewardCode, 0, 0, null);
	}
}
