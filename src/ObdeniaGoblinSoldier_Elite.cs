/// <summary>
/// Elite Obdenia soldier: it runs the full base state setup, then adds an optional skill-0 state
/// and a boss-direction state.
/// </summary>
public class ObdeniaGoblinSoldier_Elite : ObdeniaGoblinSoldier
{
	public ObdeniaGoblinSoldier_Elite()
	{
		
	}
	
	protected override void SetTypes()
	{
		_ExistType	|=	Constants.ActorExistType.Elite;
		
		_ExistType	|=	Constants.ActorExistType.Monster;
	}
	
	public override void InitStateMachine()
	{
		// The base call ends by entering ReadyOrder, so the states below are added after the
		// soldier is already in it.
		base.InitStateMachine();
		
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			ObdeniaGoblinSoldierSkillAction0State SkillAction0 = new ObdeniaGoblinSoldierSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, SkillAction0);
			SkillAction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
		
		ObdeniaMonsterBossDirectionState BossDirection = new ObdeniaMonsterBossDirectionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossDirection, BossDirection);
	}
}
