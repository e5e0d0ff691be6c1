/*
 * Sets up a tent building that records its object code as GameInfo's portal table code. On entry
 * it requests infinity mode ticket data and fills the entrance with one status entry.
 * OnModeStateReceived shows the remaining tickets outside settlement; during settlement it shows
 * the settlement window and disables button 0. It then hands the list to UIBtnModeState.Create.
 * Action 1 runs infinity content, and action 2 runs weekly dungeon content and shows a popup on
 * success.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;
using Protocol;

public class Tent : BuildingBase
{
	public Tent()
	{
	}


	public override void Initialize()
	{
		base.Initialize();

		// Portal writes this same field, so the value comes from whichever building initializes
		// last.
		GameInfo.Instance._PortalTableCode = _ObjectCode;

	}


	protected override void InitNpcController()
	{
		int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.0145f, 0.0f, 0.0419f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		TentActiveState activeState = new TentActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		base.Entering();

		// Asks only for infinity mode tickets, while Dungeon asks for all modes.
		ProtocolManager.Instance.modeProtocol.RequestInformModeTicket(ModeType.infinity, OnModeStateReceived);
	}

	private void OnModeStateReceived(bool isSuccess)
	{
		// A failed reply or a missing entrance leaves the UI untouched.
		if (false == isSuccess)
			return;

		UIBuildingEntrance entrance = UIControlManager.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
		if (null == entrance)
			return;

		ModeTicketInfo modeTicketInfo = CharacterManager.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.Infinity];

		List<UIBtnModeState.ModeState_Info> stateInfoList = new List<UIBtnModeState.ModeState_Info>();
		// Remaining tickets are limit minus count, so limit 3 and count 1 show 2; button 0 is not
		// changed in this branch.
		if (false == modeTicketInfo.IsSettlementTime())
		{
			stateInfoList.Add(new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.Infinity, 920233003, modeTicketInfo._TicketLimit - modeTicketInfo._TicketCount, modeTicketInfo._TicketLimit, 0f, modeTicketInfo._TicketRemain));
		}
		else
		{
			// Button 0 is disabled only during settlement, before the settlement entry is added.
			entrance.SetButtonControllEnable(0, false);

            stateInfoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.Infinity, 920233602, modeTicketInfo._SettlementStartTimeStr, modeTicketInfo._SettlementEndTimeStr, 920233606));
		}


		UIBtnModeState.Create(stateInfoList);
	}

	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Infinity);
	}

	protected override void BuildingAction2()
	{
		// The popup type named for infinity is shown only after the weekly dungeon content starts
		// successfully.
		bool isSucceess = ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WeeklyDungeon);

        if (isSucceess)
            IgaworksManager.Instance.ShowPopup(IgaworksManager.eNOTICE_POPUP_TYPE.MODE_INFINITY);
	}
}
