/*
 * Sets up a storage building with an NPC at a fixed offset and one active state; entry adds
 * nothing to the base entry, and its single action runs the Square content type.
 */
using UnityEngine;
using Constants;
using Protocol;

public class Storage : BuildingBase
{
	public Storage()
	{
	}

	protected override void InitNpcController()
	{
		int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.018f, 0.0f, 0.035f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		StorageActiveState activeState = new StorageActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		base.Entering();
	}

	protected override void BuildingAction1()
	{
		// The content run here is the Square type, opened through ContentsExcuteManager.
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.Square);
	}
}
