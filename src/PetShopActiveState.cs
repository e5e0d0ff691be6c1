/*
 * Shows the pet shop's preview model while the shop is active, refreshing it on Enter and
 * destroying it on Leave.
 */
using UnityEngine;

public class PetShopActiveState : BuildingActiveState 
{
	public PetShopActiveState(BuildingBase owner)
		: base(owner)
	{
	
	}

	public override void Enter()
	{
		base.Enter();

		// The owner is cast to PetShop, so this state is only meant for a PetShop building.
		PetShop petShop = _owner as PetShop;
		petShop.RefreshPetPreviewModel();
	}

	public override void Leave()
	{
		base.Leave();

		PetShop petShop = _owner as PetShop;
		petShop.DestroyPetPreviewModel();
	}
}
