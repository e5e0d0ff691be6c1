/*
 * Counterpart of the fail state for a win. It marks the raid as a success and resets the raid
 * timer, then removes any result panel and hides chat. It ends by showing notice type 1, whose
 * callback requests the raid result.
 */
using UnityEngine;

public class BossRaidSuccessState : BossRaidStateBase {
	public override void Enter ()
	{
		SingletonGameObjectBase<BossRaidManager>.Instance.SetRaidFromSuccess();
		SingletonGameObjectBase<BossRaidManager>.Instance.InitTime();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBossRaidResult.GetDefaultName());
		SingletonGameObjectBase<UIControlManager>.Instance.HideChatting();
		UIBossRaidNotice.Create(1, () =>
		{
			SingletonGameObjectBase<BossRaidManager>.Instance.RequestRaidResult();
		});
	}
}
