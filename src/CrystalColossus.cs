/*
 * Sets up the crystal variant of the colossus raid boss on top of ColossusBase. Effect names
 * resolve first through CrystalColossusEffect. The mesh gets an animation controller bound to the
 * crystal clip prefix. The state machine gets the shared colossus states plus one skill state for
 * each skill code that IsVaildSkillCode accepts, and it ends by entering idle, so the idle state
 * must be registered before that call.
 */
using UnityEngine;
using Constants;
using OBTARIX;

[System.Serializable]
public class CrystalColossus : ColossusBase
{

	public CrystalColossus()
	{
		
	}
	
	/// <summary>
	/// A positive key from CrystalColossusEffect is used directly; zero, which that lookup gives
	/// for unknown names, falls through to the ColossusBase lookup.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		int result = CrystalColossusEffect.GetEffectPathKey(effectName);
		if (0 < result) return result;
		return base.GetEffectPathKey(effectName);
	}


	protected override void SetTypes()
	{
		base.SetTypes();
	}
	
	public override void InitActorParameter()
	{
		base.InitActorParameter();
	}
	
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		
		// Without a mesh object there is nothing to attach the controller to, so the method
		// returns after the warning and leaves _AnimationController as it was.
		if(_PartsController._MeshObject == null)
		{
			Debug.LogWarning("objectparts null");
			return;
		}
		
		// An existing controller on the mesh is reused, and a new one is added only when none is
		// found, so repeated calls don't stack controllers.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
		{
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
				
		}
		_AnimationController.Initialize(this, "crystal_colossus_", "RALSAZO/characters/raidmonster/colossus/animation/");
	}
	
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new ColossusBaseGlobalState(this));
		
		_StateMachine.AddState(ObjectState.ActorStart, new ColossusBaseStartState(this));
		_StateMachine.AddState(ObjectState.ActorIdle, new ColossusBaseIdleState(this));
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, new ColossusBasePrepareCombatState(this));
		
		// Each skill state is added only when IsVaildSkillCode accepts it, so a missing skill
		// leaves its ObjectState slot empty.
		if (IsVaildSkillCode(_ObjectCode, "skill1"))
		{
			ColossusSkill1State iColossusSkill1State = new ColossusSkill1State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, iColossusSkill1State);	
			iColossusSkill1State.SetActionValue(GetSkillInfo("skill1"), 
												GameUtil.GetBuffs(SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "skill1"), this));		
		}
		
		if (IsVaildSkillCode(_ObjectCode, "skill2"))
		{
			ColossusSkill2State iColossusSkill2State = new ColossusSkill2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, iColossusSkill2State);	
			iColossusSkill2State.SetActionValue(GetSkillInfo("skill2"), 
												GameUtil.GetBuffs(SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "skill2"), this));		
			iColossusSkill2State.SetWeaponString("crystal_colossus_weapon");
		}
		
		if (IsVaildSkillCode(_ObjectCode, "skill3"))
		{
			ColossusSkill3State iColossusSkill3State = new ColossusSkill3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, iColossusSkill3State);	
			iColossusSkill3State.SetActionValue(GetSkillInfo("skill3"), 
												GameUtil.GetBuffs(SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "skill3"), this));		
		}
		
		if (IsVaildSkillCode(_ObjectCode, "skill4"))
		{
			RaidMonsterSkill4State iColossusSkill4State = new RaidMonsterSkill4State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction4, iColossusSkill4State);	
			iColossusSkill4State.SetActionValue(GetSkillInfo("skill4"), 
												GameUtil.GetBuffs(SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "skill4"), this));		
		}
		
		_StateMachine.AddState(ObjectState.ActorAttackDelay, new ColossusBaseAttackDelayState(this));    
    	_StateMachine.AddState(ObjectState.ActorNextActionThink, new ColossusBaseNextActionThinkState(this));
		_StateMachine.AddState(ObjectState.ActorDie, new ColossusBaseDieState(this));
		
		_StateMachine.AddState(ObjectState.ActorBossIntro, new ColossusBaseIntroState(this));
		
		ChangeState(ObjectState.ActorIdle);
	}
}
