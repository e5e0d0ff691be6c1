using UnityEngine;
using Constants;

// 몬스터 스킬 액션 base
// __2015_SEASON2__
public class SkeletonArcherSkillAction0State : MonsterSkillAction5Base
{
    /// <summary>
    /// Skill 0 uses the shared skill base unchanged.
    /// </summary>
    public SkeletonArcherSkillAction0State( MonsterRootBase owner ) : base( owner )
    { }
}
