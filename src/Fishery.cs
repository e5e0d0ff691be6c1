/*
 * Sets up a fishery building with no NPC. On entry it waits for the server's rod info, then runs
 * the base entry and hides the entrance exit button. Action 1 opens fishing content and passes
 * this building along; action 2 closes the fish log if it is open and opens the cash shop.
 */
using UnityEngine;
using Constants;
using Protocol;

public class Fishery : BuildingBase
{
	public Fishery()
	{
	}

	protected override void InitNpcController()
	{
	}

	public override void InitStateMachine()
	{
		FisheryActiveState activeState = new FisheryActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		// base.Entering runs inside the callback, so the whole entry setup waits for the rod info
		// reply; the response value itself is not read.
		ProtocolManager.Instance.fishingProtocol.RequestRodInfo((res) => {
			base.Entering();

			// The entrance's existence is checked first, so the exit button is hidden only when
			// that UI is present.
			if (UIControlManager.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
			{
				UIBuildingEntrance buildingEntrance = UIControlManager.Instance.GetUIContainer<UIBuildingEntrance>(UIBuildingEntrance.GetDefaultName());
				if (buildingEntrance)
				{
					buildingEntrance.SetActiveExitButton(false);
				}
			}
		});
	}

	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Fishing, null, null, this);
	}

	protected override void BuildingAction2()
	{
		// An open fish log is closed before the cash shop opens on its consumables tab.
		if (FishingManager.Instance._uiFishLog != null)
			FishingManager.Instance._uiFishLog.CloseUI();

		UICashShop.Create(UICashShop.CashShopTabType.Expend);
	}
}
