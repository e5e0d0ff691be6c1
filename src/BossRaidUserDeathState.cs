/*
 * When the player dies, removes any result panel and shows notice type 0, whose callback requests
 * the raid result; the timer and chat are left untouched.
 */
using UnityEngine;

public class BossRaidUserDeathState : BossRaidStateBase {

	public override void Enter()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBossRaidResult.GetDefaultName());
		UIBossRaidNotice.Create(0, () =>
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.RequestRaidResult();
		});
	}
}
