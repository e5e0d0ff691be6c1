/*
 * Sets up a rune building whose three actions open rune management, rune composition and rune
 * purchase content through ContentsExcuteManager. It places an NPC at a fixed offset, registers
 * one active state, and adds nothing to the base entry.
 */
using UnityEngine;
using Constants;
using Protocol;

public class RuneStone : BuildingBase
{
	public RuneStone()
	{
	}

	protected override void InitNpcController()
	{
        int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.008873845f, 0.004280956f, 0.03658149f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		RuneStoneActiveState activeState = new RuneStoneActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		// ChangeState switches to the key that was just registered.
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		base.Entering();
	}

	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ManageRune);
	}

	protected override void BuildingAction2()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.ComposeRune);
	}

	protected override void BuildingAction3()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BuyRun);
	}
}
