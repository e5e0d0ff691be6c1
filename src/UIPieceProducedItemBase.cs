/*
 * Fills a pooled list row with up to six craft entries and a title. SetData copies the entries,
 * stores the craft index and raises _isInit before enabling the child object. SetChildObject then
 * looks up the title text, the root component and the numbered slot anchors. Initialize builds or
 * reuses one slot child per entry, fills it, writes the title and clears _isInit.
 * DetachChildObject returns the root component to the prefab pool under its type name, and
 * GetChildResource takes it back from the pool under that same key. Refresh feeds the stored
 * entries again to the slots that already exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPieceProducedItemBase : UILItemChildContainerBase
{
	private UIPieceProducedItemSlot	_root = null;
	private Transform[]				_slotPos = null;
	private UIPieceProducedItemSlotChild[]	_slot = null;

	private UIText					_txtTitle = null;

	/// <summary>
	/// Private copy of the caller's list, so later changes to the caller's list do not reach the
	/// slots.
	/// </summary>
	private List<ItemEquipCraft.CraftData> _listSlotData = null;
	private int _craftIndex = 0;

	/// <summary>
	/// Number of anchor transforms looked up, named _slot0 to _slot5.
	/// </summary>
	private readonly int			SLOT_MAX = 6;

	//==========================================
	public UIPieceProducedItemBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}
	//==========================================
	protected override void DetachChildObject()
	{
		// _root may already be cleared, so it is fetched again from the child before pooling.
		if ( null == _root )
			_root = _child.GetComponent<UIPieceProducedItemSlot>();

		if ( null != _root ) {
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab( typeof(UIPieceProducedItemSlot).ToString(),	_root );
			_root.TryUnloadPathKey();
			_root = null;
		}
	}
	//==========================================
	protected override int		GetChildObjectPathKey()
	{
		return UIPieceProducedItemSlot.GetPrefabPathKey();
	}
	//==========================================
	protected override GameObject	GetChildResource()
	{
		UIPieceProducedItemSlot	root = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource( typeof(UIPieceProducedItemSlot).ToString() ) as UIPieceProducedItemSlot;
		if ( null == root )	return null;

		return root.gameObject;
	}
	//==========================================
	protected override void		SetChildObject()
	{
		if ( null == _child )	return;
		// A non-null _root means the lookups already ran for this child; DetachChildObject clears
		// it, so the next child is looked up again.
		if ( null != _root )	return;

		_txtTitle = UIContainerRoot.FindChildComponent<UIText>(_child.transform, "_txtTitle");

		_root = _child.GetComponent<UIPieceProducedItemSlot>();

		if ( null == _slotPos )
			_slotPos = new Transform[SLOT_MAX];

		for ( int i = 0; i < SLOT_MAX; ++ i )
			_slotPos[i] = UIContainerRoot.FindChildComponent<Transform>(_root.transform, "_slot" + i);
	}
	//==========================================
	protected override void		Initialize()
	{
		if ( null == _listSlotData || _listSlotData.Count <= 0 )
			return;

		if ( null == _slot )
			_slot = new UIPieceProducedItemSlotChild[_listSlotData.Count];

		for ( int i = 0; i < _slot.Length; ++ i ) {
			_slot[i] = UIContainerRoot.FindChildComponent<UIPieceProducedItemSlotChild>(_slotPos[i], typeof(UIPieceProducedItemSlotChild).ToString());

			if ( null == _slot[i] ) {
				_slot[i] = UIPieceProducedItemSlotChild.Create(_slotPos[i].transform, Vector3.zero);
				_uiLitemRoot.AddChildren( _slot[i].gameObject );
			}

			_slot[i].SetData(_listSlotData[i]);
		}

		_txtTitle.Text = SingletonGameObjectBase<ItemEquipCraft>.Instance.ItemName(_craftIndex) + " - " + SingletonGameObjectBase<ItemEquipCraft>.Instance.Description(_craftIndex);

		_uiLitemRoot.RefreshClipedRect();
		_isInit = false;
	}
	//==========================================
	public void		SetData(int craftIdx, List<ItemEquipCraft.CraftData> data)
	{
		_listSlotData = new List<ItemEquipCraft.CraftData>();
		_listSlotData.AddRange(data);
		_craftIndex = craftIdx;
		_isInit = true;

		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}
	//==========================================
	public override void	Refresh()
	{
		for (int i = 0; i < _slot.Length; ++i) {
			if (null == _slot[i])
				continue;
			if (null == _listSlotData)
				continue;
			if (_listSlotData.Count <= i)
				continue;

			_slot[i].SetData(_listSlotData[i]);
		}
	}
}
