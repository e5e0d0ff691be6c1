/*
 * On entering, starts combat through the raid manager and then moves at once to the Progress
 * state.
 */
using UnityEngine;

public class BossRaidStartState : BossRaidStateBase {
	#region Public Method
	public override void Enter ()
	{
		SingletonGameObjectBase<BossRaidManager>.Instance.StartCombat();
		SingletonGameObjectBase<BossRaidManager>.Instance.ChangeState(BossRaidStateType.Progress);
	}
	#endregion
}
