using UnityEngine;

/// <summary>
/// Slot of a summon product of the cash shop; it shows and sells the product as the plain shop slot
/// does.
/// </summary>
public class UICashShopSummonSlotBase : UICashShopSlotBase
{
	public UICashShopSummonSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}
}
