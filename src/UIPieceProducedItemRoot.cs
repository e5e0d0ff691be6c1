/*
 * A scroll-list row that owns one UIPieceProducedItemBase. Create builds the row through the base
 * factory with the given size, stores size.y in _width and calls Setup. Setup places the item at
 * half that value minus 40 from the centre, so a y of 200 gives 60. The row forwards enable and
 * update calls to the item.
 */
using UnityEngine;

public class UIPieceProducedItemRoot : UILItemRoot
{
	public UIPieceProducedItemBase		_itemSlot = null;
	public float _width = 0f;

	//==========================================
	public static string GetdefaultName()
	{
		return "UIPieceProducedItemRoot";
	}
	//==========================================
	public static UIPieceProducedItemRoot		Create(UIScrollList targetScroll, Vector2 size)
	{
		UIPieceProducedItemRoot root = Create<UIPieceProducedItemRoot>(GetdefaultName(), targetScroll, size.x, size.y);
		root._width = size.y;
		root.Setup();

		return root;
	}
	//==========================================
	public void	 Setup()
	{
		_itemSlot = new UIPieceProducedItemBase("slot", this, new Vector3(0f, _width * 0.5f - 40.0f, 0f));
	}
	//==========================================
	protected override void	EnableChildObject()
	{
		if ( _itemSlot != null )
			_itemSlot.EnableChildObject();
	}
	//==========================================
	protected override void	ReleaseChildObject()
	{
	}
	//==========================================
	protected override void	_Upate()
	{
		if ( null != _itemSlot )
			_itemSlot.Update();
	}
}
