using UnityEngine;

/// <summary>
/// 마그마 엘리멘탈 스킬5 State
/// 
/// 0번이 5번과 동일해서 5번으로 합쳐짐.
/// </summary>
public class MagmaElementalSkillAction0State : MonsterSkillAction5Base
{
	public MagmaElementalSkillAction0State(MonsterRootBase owner) : base (owner)
	{		
	}	
}
