using UnityEngine;

using Constants;


/// <summary>
/// 도라곤트미니언 Skill0 상태
/// </summary>
public class ObdeniaDragonuteMinionSkillAction0State : ObdeniaMonsterSkillAction5Base
{
    /// <summary>
    /// Skill 0 behaviour comes entirely from the Obdenia skill-action-5 base.
    /// </summary>
    public ObdeniaDragonuteMinionSkillAction0State( MonsterRootBase owner ) : base( owner ) { }
}
