/*
 * Empty raid state that adds nothing to BossRaidStateBase, so only base behaviour applies.
 */
using UnityEngine;

public class BossRaidGloablState : BossRaidStateBase {

}
