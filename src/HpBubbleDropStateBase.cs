using UnityEngine;

/// <summary>
/// Base of the heal bubble's states: the bubble and its model's animation.
/// </summary>
public class HpBubbleDropStateBase : State<DropItemBase>
{
	protected HpBubbleDropItem _item;
	protected Animation _ani;

	public HpBubbleDropStateBase(DropItemBase item)
	{
		if (item == null)
			return;

		_item = item as HpBubbleDropItem;
		_ani = _item._DropItem.GetComponent<Animation>();
	}
}
