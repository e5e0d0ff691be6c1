/*
 * Sets up a dungeon building. On entry it asks the server for ticket data for all modes, then
 * fills the entrance UI with status entries for a boss relay mode and a boss raid mode.
 * InitStateMachine registers one active state and switches to it. Entering runs the base entry and
 * then sends the request; its callback, OnModeStateReceived, reads the hero's ticket info and the
 * raid manager's raid info and builds a list that it passes to UIBtnModeState.Create. Three
 * building actions hand work to ContentsExcuteManager, and the first one sets a rune design type
 * beforehand.
 */
using UnityEngine;
using System.Collections.Generic;
using FlatBuffers;
using Protocol;
using Constants;

public class Dungeon : BuildingBase
{
	protected float _recordTick;
	protected float _remainTick;
	protected bool _isLock;
	protected bool _isRaidCheck;
	protected int _raidState;

	public Dungeon()
	{
	}

	protected override void InitNpcController()
	{
		// Reads the NPC code from the data table row for this object's code and casts it to int;
		// the NPC is then placed at a fixed local offset from the building.
		int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.015f, 0.0f, 0.045f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		DungeonActiveState activeState = new DungeonActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		// The active state is added before ChangeState, so a state is registered under the key
		// being switched to.
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		base.Entering();

		// OnModeStateReceived runs when the reply arrives and builds the mode buttons from the
		// ticket data that is stored by then.
		ProtocolManager.Instance.modeProtocol.RequestInformModeTicket(ModeType.all, OnModeStateReceived);
	}

	private void OnModeStateReceived(bool isSuccess)
	{
		// On a failed request no entries are built and the entrance buttons keep their current
		// state.
		if (false == isSuccess)
			return;

		UIBuildingEntrance entrance = UIControlManager.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
		if (null == entrance)
			return;

		List<UIBtnModeState.ModeState_Info> stateInfoList = new List<UIBtnModeState.ModeState_Info>();

		// boss relay
		ModeTicketInfo boss_relay_modeTicketInfo = CharacterManager.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.BossRelay];
		// Outside the relay's settlement window, the entry shows remaining tickets as limit minus
		// count, so limit 5 and count 2 show 3, and button 2 is enabled. During settlement the
		// entry shows the settlement start and end strings and button 2 is disabled.
		if (false == boss_relay_modeTicketInfo.IsSettlementTime())
		{

			stateInfoList.Add(new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.BossRelay, 920233004, boss_relay_modeTicketInfo._TicketLimit - boss_relay_modeTicketInfo._TicketCount, boss_relay_modeTicketInfo._TicketLimit, 0f, boss_relay_modeTicketInfo._TicketRemain));
			 entrance.SetButtonControllEnable(2,true );
		}
		else
		{

			stateInfoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.BossRelay, 920233603, boss_relay_modeTicketInfo._SettlementStartTimeStr, boss_relay_modeTicketInfo._SettlementEndTimeStr, 920233607));
			entrance.SetButtonControllEnable(2, false);
		}

		// boss raid
		RaidInfo raidInfo = BossRaidManager.Instance._RaidInfo;
		// When the raid is not playable, the entry shows the settlement window if the raid is in
		// settlement, and otherwise its available start and end times.
		if (!raidInfo.IsPlayableTime())
		{
			if (raidInfo.IsSettlementTime())
			{
				stateInfoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.Raid, 920233609, raidInfo._SettlementStartTimeStr, raidInfo._SettlementEndTimeStr, 920233610));
			}
			else
			{
                stateInfoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.Raid, 920278031, raidInfo._availableStartTimeStr, raidInfo._availableEndTimeStr, 920233610));
			}
		}
		else if (raidInfo._StartTime + raidInfo._RecordTime < Time.realtimeSinceStartup && raidInfo._EndTime + raidInfo._RecordTime > Time.realtimeSinceStartup)
		{
			stateInfoList.Add(new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.Raid, 920233007, BossRaidManager.Instance._Enter, 1));
		}
		else
		{
			UIBtnModeState.Ticket_Info ticket_Info = new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.Raid, 920233007, BossRaidManager.Instance._Enter, 1);
			ticket_Info.SetRaidStatus(true);
			stateInfoList.Add(ticket_Info);
		}

		// Button 1 is enabled after every raid branch, whichever entry was added.
		entrance.SetButtonControllEnable(1, true);

		UIBtnModeState.Create(stateInfoList);
	}


	protected override void BuildingAction1()
	{
		RuneConstant.RuneDesignType runeDesignType = RuneConstant.RuneDesignType.DesignAdvancement;
		// The design type is stored on RuneManager before the item design content is run.
		RuneManager.Instance.SetRuneDesignType(runeDesignType);

		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CreateItemDesign);
	}

	protected override void BuildingAction2()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRaid);
	}

	protected override void BuildingAction3()
	{
		bool isSucceess = ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRelay);

        // The popup is shown only when TryExcuteContents reports that the relay content ran.
        if(isSucceess)
            IgaworksManager.Instance.ShowPopup(IgaworksManager.eNOTICE_POPUP_TYPE.MODE_BOSS_RELAY);
	}

	protected override void BuildingAction4()
	{

	}
}
