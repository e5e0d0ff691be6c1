/*
 * Sets up a notice board building with an NPC at a fixed offset. Its two actions open the
 * attendance window and the special attendance content, and entry adds nothing to the base entry.
 */
using UnityEngine;
using Constants;
using Protocol;

public class NoticeBoard : BuildingBase
{
	public NoticeBoard()
	{
	}

	protected override void InitNpcController()
	{
        int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		// The NPC offset here is the same one GuildAgit and RuneStone use.
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.008873845f, 0.004280956f, 0.03658149f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		NoticeBoardActiveState activeState = new NoticeBoardActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void Entering()
	{
		base.Entering();
	}

	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AttendenceWindow);
	}

	protected override void BuildingAction2()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.SpecialAttendence);
	}
}
