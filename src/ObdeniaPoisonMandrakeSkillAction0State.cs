using UnityEngine;

using OBTARIX;

/// <summary>
/// Mandrake skill 0 state built on ObdeniaMonsterSkillAction5Base.
/// </summary>
public class ObdeniaPoisonMandrakeSkillAction0State :	ObdeniaMonsterSkillAction5Base
{
	public ObdeniaPoisonMandrakeSkillAction0State(MonsterRootBase owner) : base(owner) { }
}
