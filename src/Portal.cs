/*
 * Sets up a portal building. On initialize it records its object code as the portal table code in
 * GameInfo. It places its NPC at the building origin and opens the world map window on its first
 * action.
 */
using UnityEngine;
using Constants;
using Protocol;

public class Portal : BuildingBase
{
	public Portal()
	{
	}


	public override void Initialize()
	{
		base.Initialize();

		// This is written after base initialization, using _ObjectCode as it stands at that point;
		// Tent writes the same field, so the value comes from whichever building initializes last.
		GameInfo.Instance._PortalTableCode = _ObjectCode;

	}

	protected override void InitNpcController()
	{
		int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.0f, 0.0f, 0.0f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		PortalActiveState activeState = new PortalActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void BuildingAction1()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.WorldMapWindow);
	}

	protected override void BuildingAction2()
	{

	}
}
