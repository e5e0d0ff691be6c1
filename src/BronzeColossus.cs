/*
 * Configures the bronze colossus raid boss. Effect names are looked up in BronzeColossusEffect
 * first and then in the base. Animations are bound with the bronze_colossus_ prefix. The state
 * machine is filled with colossus states. Skill states 1 to 3 and a shared raid skill-4 state are
 * registered only when the data table holds a valid code for them. Each of these gets its skill
 * info and that skill's buffs. After registration, the boss enters its idle state, not its start
 * state.
 */
using UnityEngine;
using Holoville.HOTween;

public class BronzeColossus : ColossusBase
{
	public BronzeColossus()
	{
	}

	public override int GetEffectPathKey(string effectName)
	{
		// Returns 0 for names not in its table. Any value of 0 or less is treated as a miss.
		int _effectPathKey = BronzeColossusEffect.GetEffectPathKey(effectName);
		if(0 < _effectPathKey)
			return _effectPathKey;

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

		// Without a mesh there is nothing to attach an animation controller to, so setup stops
		// after the warning.
		if(_PartsController._MeshObject == null)
		{
			Debug.LogWarning("objectparts null");
			return;
		}

		{
			// Reuses a controller already on the mesh and adds one only when none is present.
			_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
			if(_AnimationController == null)
				_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
			
			// Clips are resolved with this name prefix and asset folder.
			_AnimationController.Initialize(this, "bronze_colossus_", "SP8/characters/raidmonster/colossus/animation/");
		}		
	}

	public override void InitStateMachine()
	{
		// The global state is set apart from the regular states registered below.
		_StateMachine.SetGlobalState(new ColossusBaseGlobalState(this));
		
		{
			ColossusBaseStartState colossus_start = new ColossusBaseStartState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorStart, colossus_start);
		}
		
		{
			ColossusBaseIdleState colossus_idle = new ColossusBaseIdleState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorIdle, colossus_idle);
		}

		{
			ColossusBasePrepareCombatState colossus_prepareCombat = new ColossusBasePrepareCombatState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, colossus_prepareCombat);
		}

		// A skill whose code is invalid is left unregistered, and its state key stays empty.
		if(IsVaildSkillCode(_ObjectCode, "skill1"))
		{
			ColossusSkill1State _state = new ColossusSkill1State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, _state);
			// The same data-table column supplies both the skill info and the skill code that
			// GetBuffs uses to build the buff list.
			_state.SetActionValue(GetSkillInfo("skill1"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "skill1"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "skill2"))
		{
			ColossusSkill2State _state = new ColossusSkill2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, _state);
			_state.SetActionValue(GetSkillInfo("skill2"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "skill2"), this));
			// Only skill 2 gets a weapon string.
			_state.SetWeaponString("blonze_colossus_weapon");
		}

		if(IsVaildSkillCode(_ObjectCode, "skill3"))
		{
			ColossusSkill3State _state = new ColossusSkill3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, _state);
			_state.SetActionValue(GetSkillInfo("skill3"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "skill3"), this));
		}

		if(IsVaildSkillCode(_ObjectCode, "skill4"))
		{
			// Skill 4 uses the general RaidMonsterSkill4State rather than a colossus-specific
			// class.
			RaidMonsterSkill4State _state = new RaidMonsterSkill4State(this);
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction4, _state);
			_state.SetActionValue(GetSkillInfo("skill4"), GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "skill4"), this));
		}

		{
			ColossusBaseAttackDelayState colossus_attackDelayState = new ColossusBaseAttackDelayState(this);
			_StateMachine.AddState( Constants.ObjectState.ActorAttackDelay, colossus_attackDelayState );
		}

		{
			ColossusBaseNextActionThinkState colossus_nextActionThinkState = new ColossusBaseNextActionThinkState(this);
			_StateMachine.AddState( Constants.ObjectState.ActorNextActionThink, colossus_nextActionThinkState );
		}

		{
			ColossusBaseDieState _state = new ColossusBaseDieState( this );
			_StateMachine.AddState( Constants.ObjectState.ActorDie, _state);
		}

		{
			ColossusBaseIntroState colossus_bossIntro = new ColossusBaseIntroState(this);
			_StateMachine.AddState( Constants.ObjectState.ActorBossIntro, colossus_bossIntro );
		}


		// Entered only after every state is registered. The ActorStart state is registered but not
		// entered here.
		ChangeState(Constants.ObjectState.ActorIdle, true);
	}
}
