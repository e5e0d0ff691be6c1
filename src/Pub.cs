/*
 * Sets up a pub building with one NPC and one active state; action 1 runs equipment transfer
 * content and action 2 does nothing.
 */
using UnityEngine;
using Constants;
using Protocol;

public class Pub : BuildingBase
{
	public Pub()
	{
	}

	protected override void InitNpcController()
	{
        int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.01660256f, 0.0f, 0.03569011f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		PubActiveState activeState = new PubActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void BuildingAction1()
	{
		// JewelryCraft runs this same content type from its third action.
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.EquipTransfer);
	}

	protected override void BuildingAction2()
	{
	}
}
