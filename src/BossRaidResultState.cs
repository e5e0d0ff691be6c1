/*
 * On entering, only creates the boss raid result UI panel.
 */
using UnityEngine;

public class BossRaidResultState : BossRaidStateBase {
	public override void Enter ()
	{
		UIBossRaidResult.Create();
	}
}
