/*
 * Sets up a mercenary guild building. Its first action runs the base action and then opens skill
 * learning. Its second action runs the base action and then shows a system popup with an OK
 * button.
 */
using UnityEngine;
using Constants;
using Protocol;

public class MercenaryGuild : BuildingBase
{
	public MercenaryGuild()
	{
	}

	protected override void InitNpcController()
	{
		int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.015f, 0.0f, 0.03f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		MercenaryGuildActiveState activeState = new MercenaryGuildActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void BuildingAction1()
	{
        base.BuildingAction1();

        ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.LearnSkill);
	}

	protected override void BuildingAction2()
	{
        base.BuildingAction2();

        // The popup takes a text code, no second value and an OK button; this action does nothing
        // else after showing it.
        SystemPopupInfo info = new SystemPopupInfo(920101001, null, UISystemPopUp.ButtonTextCode.OK);
		UISystemPopUp.Show(info);
    }
}
