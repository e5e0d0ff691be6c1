/*
 * Raid state whose Enter does nothing, so entering it changes no manager state.
 */
using UnityEngine;

public class BossRaidAssetBundleLoadState : BossRaidStateBase {
	public override void Enter()
	{

	}
}
