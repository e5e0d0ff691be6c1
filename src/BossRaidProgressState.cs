/*
 * Raid state entered from Start after StartCombat; it overrides nothing from BossRaidStateBase.
 */
using UnityEngine;

public class BossRaidProgressState : BossRaidStateBase {
}
