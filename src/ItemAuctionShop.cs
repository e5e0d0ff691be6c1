/*
 * Sets up an auction shop building whose single action opens daily shop content. On entry, when
 * the daily shop is level-locked, it finds the first action button in the entrance UI by child
 * names and disables it.
 */
using UnityEngine;
using Constants;
using Protocol;

public class ItemAuctionShop : BuildingBase
{
	public ItemAuctionShop()
	{
	}

	protected override void InitNpcController()
	{
        int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.015f, 0.0f, 0.03f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		ItemAuctionShopActiveState activeState = new ItemAuctionShopActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		base.Entering();

		if(ContentsExcuteManager.Instance.IsLevelLock(ContentsExcuteManager.ContentsType.DailyShop))
		{
			// The entrance is looked up by a literal name, and the button is then found under the
			// child _lowerRightContainer as _uiBtnAction0.
			UIBuildingEntrance buildingEntrance = UIControlManager.Instance.GetUIContainer<UIBuildingEntrance>("UIBuildingEntrance");
			Transform lowerRightContainer = null;
			UIButton button = null;
			lowerRightContainer = UIContainerRoot.FindChildComponent<Transform>(buildingEntrance.transform, "_lowerRightContainer");
			button = UIContainerRoot.FindChildComponent<UIButton>(lowerRightContainer, "_uiBtnAction0");

			// Only controlIsEnabled is cleared; the button object itself stays where it is.
			button.controlIsEnabled = false;
		}
	}


	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.DailyShop);
	}
}
