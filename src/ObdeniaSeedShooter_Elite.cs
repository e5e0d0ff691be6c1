// Monster - SeedShooter Boss
public class ObdeniaSeedShooter_Elite : ObdeniaSeedShooter
{
	#region public funcs
	public ObdeniaSeedShooter_Elite() : base()
	{
	}
	#endregion
	
	#region protected funcs
	protected override void SetTypes()
	{
		// Using Elite in place of Normal makes the inherited GetEffectPathKey read the boss effect
		// table.
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		base.InitStateMachine();

		// Skill 0 exists only on the elite. Unlike skills 1 to 4, it is given skill info without a
		// buff list.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaSeedShooterSkillAction0State action = new ObdeniaSeedShooterSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, action);
			action.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}

		// 보스 연출 상태
		ObdeniaMonsterBossDirectionState bossDirectionState = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState( Constants.ObjectState.ActorBossDirection, bossDirectionState );
	}
	#endregion
}
