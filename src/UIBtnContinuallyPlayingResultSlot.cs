/*
 * Shows a row of item icons inside a list item. SetData stores the item list and the scroll list,
 * flags the slot as initialised and enables a child built from a fixed prefab path key. Initialize
 * then creates one UIItem per entry at scale 0.8 under the "_slotStartPos" node.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBtnContinuallyPlayingResultSlot : UILItemChildContainerBaseEx
{
	readonly int SLOT_GAP_X = 5;
	readonly int SLOT_SIZE = 78;
	
	List<ItemBase> _data;
	
	// Node List
	Transform _slotStartPos;
	UIScrollListEx _scr;
	
	public UIBtnContinuallyPlayingResultSlot()
	{}

	protected override GameObject GetChildResource()
	{
		// This slot offers no pooled instance.
		return null;
	}

	protected override int GetChildObjectPathKey()
	{
		return 351382;
	}
	
	protected override void SetChildObject()
	{
		if(_child == null) return;
		_slotStartPos = UIContainerRoot.FindChildComponent<Transform>(_child.transform, "_btBg/_slotStartPos");
	}
	
	public void SetData(List<ItemBase> data, UIScrollListEx scr)
	{
		_data = data;
		_scr = scr;
		_isInit = true;
		EnableChildObject();
		_uiLitemRoot.RefreshClipedRect();
	}
	
	protected override void Initialize()
	{
		int Length = _data.Count;
		float posX = 0;
		UIItem item = null;
		
		for(int i=0; i<Length; ++i)
		{
			// Positions repeat every five items: x = (i % 5) * 83, so i = 5 lands back at x 0 like
			// i = 0, and y is always 0.
			posX = (i%5) * (SLOT_GAP_X + SLOT_SIZE);
			item = UIItem.Create(_slotStartPos, new Vector2(posX, 0), 0.8f);
			_uiLitemRoot.AddChildren(item.gameObject);
			item.SetData(_data[i]);
		}
	}
}
