/*
 * Shared base for the boss raid states: a State over Object with no added members.
 */
using UnityEngine;

public class BossRaidStateBase : State<Object> {

}
