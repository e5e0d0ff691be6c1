/*
 * Sets up the guild building. On entry it configures two entrance buttons according to level locks
 * and guild membership. Button 0 founds a guild and button 1 shows guild ranking, and both actions
 * go through ContentsExcuteManager. IsLock wraps the manager's level-lock check.
 */
using UnityEngine;
using Constants;
using Protocol;

public class GuildAgit : BuildingBase
{
	public GuildAgit()
	{
	}

	protected override void InitNpcController()
	{
		int npcTableCode = (int)OBTARIX.DataTable.Instance.GetData(_ObjectCode, "npc_code");
		_NpcController = BuildingNpcController.Create(this, npcTableCode, new Vector3(0.008873845f, 0.004280956f, 0.03658149f), new Quaternion(0.0f, 0.0f, 0.0f, 0.0f));
	}

	public override void InitStateMachine()
	{
		GuildAgitActiveState activeState = new GuildAgitActiveState(this);
		_StateMachine.AddState(ObjectState.BuildingActive, activeState);
		ChangeState(ObjectState.BuildingActive);
	}

	protected override void BuildingAction1()
	{
        ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.FoundingGuild);
	}

	protected override void BuildingAction2()
	{
		ContentsExcuteManager.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GuildRanking);
	}

	protected override void Entering()
	{
		base.Entering();

		if (UIControlManager.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
		{
			UIBuildingEntrance entrance = UIControlManager.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
			if (entrance != null)
			{
				// When guild founding is level-locked, button 0 stays usable if the hero has
				// joined a guild or is waiting on one; otherwise it is locked with a text code.
				// When founding is not locked, button 0 is simply enabled.
				bool defaultAction = IsLock(ContentsExcuteManager.ContentsType.FoundingGuild);
				if (defaultAction)
				{
					if (GuildManager.Instance._guildManagement.IsJoinGuild() || GuildManager.Instance._guildManagement.IsWatingGuild())
					{
						entrance.SetButtonControllEnable(0, true);
					}
					else
					{
						entrance.SetBtnLock(0, 800204015);
					}
				}
				else
				{
					entrance.SetButtonControllEnable(0, true);
				}

				// The ranking button is locked with its own code while ranking is level-locked,
				// and enabled otherwise.
				bool guildRanking = IsLock(ContentsExcuteManager.ContentsType.GuildRanking);
				if (guildRanking)
				{
					entrance.SetBtnLock(1, 800204016);
				}
				else
				{
					entrance.SetButtonControllEnable(1, true);
				}

			}
		}
	}

	bool IsLock(ContentsExcuteManager.ContentsType targetType)
	{
		// Returns the manager's level-lock result for the given content type; callers treat true
		// as locked.
		return ContentsExcuteManager.Instance.IsLevelLock(targetType);
	}
}
