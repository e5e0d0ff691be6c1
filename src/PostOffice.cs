/*
 * Sets up a post office building with an NPC at a fixed offset and one active state; its single
 * action opens the post window through ContentsExcuteManager.
 */
using UnityEngine;
using Constants;
using Protocol;

public class PostOffice : BuildingBase
{
	public PostOffice()
	{
	}

	protected override void InitNpcController()
	{
        int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		// The NPC code comes from the data table row for this object's code and is cast to int.
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.007f, 0.0f, 0.03f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		PostOfficeActiveState activeState = new PostOfficeActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PostWindow);
	}
}
