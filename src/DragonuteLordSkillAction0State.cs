/// <summary>
/// 드라곤트 로드 몬스터, 콤보스킬 공격
/// </summary>
public class DragonuteLordSkillAction0State : MonsterSkillAction5Base
{
	#region INIT
	/// <summary>
	/// Adds nothing; combo attack behaviour comes from MonsterSkillAction5Base.
	/// </summary>
	public DragonuteLordSkillAction0State(MonsterRootBase owner) : base(owner)
	{ }
	#endregion
}
