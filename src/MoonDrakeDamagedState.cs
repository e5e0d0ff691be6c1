/*
 * Moon drake damaged state; all behaviour comes from MonsterDamagedState through the owner-taking
 * constructor.
 */
using UnityEngine;

public class MoonDrakeDamagedState : MonsterDamagedState
{
    //--------------------------------------------------------------------------
    public MoonDrakeDamagedState(MonsterRootBase owner) : base(owner) { }
}
