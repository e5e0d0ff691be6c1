/*
 * Specializes the hydra raid boss. Effect names are looked up in FuryHydraEffect first and fall
 * back to the base lookup. The mesh gets an AnimationControllerBase set up with the fire_hydra_
 * prefix and an animation folder. The state machine is filled with the hydra's global, start,
 * idle, combat, delay, think, death, intro and stone-awakening states, plus up to four skill
 * states. Each skill state is added only when the data table holds a valid code for it.
 * InitStateMachine then switches to idle, so every state must be registered before that call.
 */
using Constants;
using UnityEngine;

public class FuryHydra: HydraBase
{
	public override int GetEffectPathKey(string effectName)
	{
		int effectPathKey = FuryHydraEffect.GetEffectPathKey(effectName);
		// A result of zero or below counts as not found, so the name falls through to the base
		// lookup.
		if(0 < effectPathKey)
			return effectPathKey;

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
		// _MeshObject comes from the base call; without it the method returns before any animation
		// controller is attached.
		if(_PartsController._MeshObject == null)
		{
			Debug.LogWarning("objectparts null");
			return;
		}

		// An existing AnimationControllerBase on the mesh is reused, and a new one is added only
		// when none is present, so repeated calls don't stack components.
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if(_AnimationController == null)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();

		// The skill and start states play their clips through this controller.
		_AnimationController.Initialize(this, "fire_hydra_", "SP_reserve/characters/raidmonster/hydra/animation/");
	}

	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new HydraBaseGlobalState(this));
		_StateMachine.AddState(ObjectState.ActorStart, new HydraBaseStartState(this));
		_StateMachine.AddState(ObjectState.ActorIdle, new HydraBaseIdleState(this));
		_StateMachine.AddState(ObjectState.ActorPrepareCombat, new HydraBasePrepareCombatState(this));

		// Each skill block runs only when its monster_skillN_code column is valid for _ObjectCode;
		// otherwise that ActorSkillAction slot stays empty.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			var skill1State = new FuryHydraSkill1State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction, skill1State);
			// The buff list is built from the same skill code, read back as an int, with this
			// actor as owner.
			skill1State.SetActionValue(GetSkillInfo("monster_skill1_code")
									   , GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this, null));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			var skill2State = new FuryHydraSkill2State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction2, skill2State);
			skill2State.SetActionValue(GetSkillInfo("monster_skill2_code")
									   , GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this, null));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			// Skills 3 and 4 use the shared hydra and raid states; only skills 1 and 2 have fire
			// subclasses that set bone names.
			var skill3State = new HydraSkill3State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction3, skill3State);
			skill3State.SetActionValue(GetSkillInfo("monster_skill3_code")
									   , GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this, null));
		}

		if(IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			var skill4State = new RaidMonsterSkill4State(this);
			_StateMachine.AddState(ObjectState.ActorSkillAction4, skill4State);
			skill4State.SetActionValue(GetSkillInfo("monster_skill4_code")
									   , GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this, null));
		}

		_StateMachine.AddState(ObjectState.ActorAttackDelay, new HydraBaseAttackDelayState(this));
		_StateMachine.AddState(ObjectState.ActorNextActionThink, new HydraBaseNextActionThinkState(this));
		_StateMachine.AddState(ObjectState.ActorDie, new RaidMonsterBaseDiesState(this));
		_StateMachine.AddState(ObjectState.ActorBossIntro, new HydraBaseIntroState(this));
		// The stone-awakening state is stored under the AutoPlayerDetour key.
		_StateMachine.AddState(ObjectState.AutoPlayerDetour, new HydraBaseAwakeFromStone(this));

		// The machine starts in idle, so the start state is not entered here.
		ChangeState(ObjectState.ActorIdle);
	}
}
