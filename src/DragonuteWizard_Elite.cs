/*
 * Elite variant of DragonuteWizard. It ORs the Elite and Monster flags into _ExistType. Its state
 * machine holds only the common states plus skills 2, 3 and 0. Each skill is added only when the
 * data table gives a valid code for it. Skills 2 and 3 are put into boss mode, which for skill 2
 * gives the projectile the smaller 0.015 radius, and both pass the flag on to their wave move
 * states.
 */
using UnityEngine;
using MonsterStateManager;
using ProjHelper;

public class DragonuteWizard_Elite : DragonuteWizard
{
	public DragonuteWizard_Elite()
	{

	}
	
	protected override void SetTypes ()
	{
		_ExistType |= Constants.ActorExistType.Elite;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	public override void InitStateMachine()
	{
		// base.InitStateMachine is not called, so only InitCommonState's states and the skills
		// below are registered.
		InitCommonState ();

		//class DragonuteWizardSkillAction2State : MonsterSkillStateBase
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			DragonuteWizardSkillAction2State state = new DragonuteWizardSkillAction2State(this);
			_StateMachine.AddState (Constants.ObjectState.ActorSkillAction2, state);
			// The buff list is looked up from the same skill code the data table returned for this
			// object.
			state.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
			// Boss mode must be set before the attack event fires, because the state reads _isBoss
			// only at that moment.
			state.SetBoss(true);
		}
		
		//class DragonuteWizardSkillAction3State : MonsterSkillStateBase
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			DragonuteWizardSkillAction3State state = new DragonuteWizardSkillAction3State(this);
			_StateMachine.AddState (Constants.ObjectState.ActorSkillAction3, state);
			state.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
			state.SetBoss(true);
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			DragonuteWizardSkillAction0State state = new DragonuteWizardSkillAction0State(this);
			
			_StateMachine.AddState (Constants.ObjectState.ActorSkillAction0, state);
			// Skill 0 gets its skill info but no buff list, unlike skills 2 and 3.
			state.SetActionValue(GetSkillInfo("monster_skill0_code"));
		}
	}
}
