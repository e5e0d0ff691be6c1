/*
 * WillOWisp skill 0 state; all behaviour is inherited from MonsterSkillAction5Base.
 */
using UnityEngine;
using OBTARIX;

public class WillOWispSkillAction0State : MonsterSkillAction5Base
{
    public WillOWispSkillAction0State(MonsterRootBase owner)
        : base(owner)
    {
        
    }	
}
