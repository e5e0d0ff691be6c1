/*
 * Skill state built on MonsterSkillAction5Base with no behaviour of its own.
 */
using UnityEngine;
using Constants;

public class PoisonMandrakeSkillAction0State : MonsterSkillAction5Base
{
    public PoisonMandrakeSkillAction0State(MonsterRootBase owner)
        : base(owner) {}
}
