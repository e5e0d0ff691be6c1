/*
 * Active state for the item auction shop, adding nothing to the base state.
 */
using UnityEngine;

public class ItemAuctionShopActiveState : BuildingActiveState 
{

	public ItemAuctionShopActiveState(BuildingBase owner)
		: base(owner)
	{	}

}
