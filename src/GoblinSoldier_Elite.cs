/// <summary>
/// Makes the goblin soldier an elite monster, then adds an optional skill-0 state after all
/// inherited states are registered.
/// </summary>
public class GoblinSoldier_Elite : GoblinSoldier
{
	public GoblinSoldier_Elite()
	{
		
	}
	
	protected override void SetTypes()
	{
		// Elite replaces the Normal flag because base SetTypes is not called.
		_ExistType	|=	Constants.ActorExistType.Elite;
		
		_ExistType	|=	Constants.ActorExistType.Monster;
	}
	
	public override void InitStateMachine()
	{
		base.InitStateMachine();
		
		if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			GoblinSoldierSkillAction0State SkillAction0 = new GoblinSoldierSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, SkillAction0);
			SkillAction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
