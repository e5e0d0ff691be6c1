/*
 * Marks the raid as failed and resets the raid timer. It then removes any result panel and hides
 * chat, and shows notice type 2, whose callback asks the raid manager for the raid result.
 */
using UnityEngine;

public class BossRaidFailState : BossRaidStateBase {
	public override void Enter ()
	{
		SingletonGameObjectBase<BossRaidManager>.Instance.SetRaidFromFail();
		SingletonGameObjectBase<BossRaidManager>.Instance.InitTime();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBossRaidResult.GetDefaultName());
		SingletonGameObjectBase<UIControlManager>.Instance.HideChatting();
		UIBossRaidNotice.Create(2, () =>
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.RequestRaidResult();
		});
	}
}
