/*
 * Sets up a jewelry craft building with an NPC and one active state. Action 1 runs equipment
 * extraction and action 3 runs equipment transfer through ContentsExcuteManager. Actions 2 and 4
 * do nothing, and entry only runs the base behaviour.
 */
using UnityEngine;
using Constants;
using Protocol;

public class JewelryCraft : BuildingBase
{
	public JewelryCraft()
	{
	}

	protected override void InitNpcController()
	{
		int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.016f, 0.0f, 0.03f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		JewelryCraftActiveState activeState = new JewelryCraftActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		base.Entering();
	}

	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipExtract);
	}

	protected override void BuildingAction2()
	{

	}

	protected override void BuildingAction3()
	{
		// Passes three explicit nulls for the optional arguments, while action 1 passes only the
		// content type.
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipTransfer, null, null, null);
	}

	protected override void BuildingAction4()
	{

	}
}
