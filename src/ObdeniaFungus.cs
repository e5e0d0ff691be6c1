/// <summary>
/// Configures the Obdenia fungus as a normal monster: type flags, a small nav agent radius, height,
/// damage sound, shadow and animation controller, and its full state machine.
/// InitMeshObjectComponent needs a mesh object; without one it sets up neither the shadow nor the
/// animation controller. InitStateMachine registers the fungus states together with Obdenia's chase
/// and ready-order states, then enters ActorReadyOrder or ActorStart. The fungus skill states call
/// GetSkillAnimationName to pick their animation and GetEffectPathKey to look up effect keys.
/// </summary>
public class ObdeniaFungus : ObdeniaMonsterRootBase {
	public ObdeniaFungus() : base() {
	}

	public override int GetEffectPathKey(string effectName) {
		// The fungus effect table is asked first, with a flag taken from _ExistType. A positive
		// key is used; zero or a negative value falls back to the base lookup.
		int pathKey = FungusEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)this._ExistType, 10));
		
		if (0 < pathKey) {
			
			return pathKey;
		}
		return base.GetEffectPathKey(effectName);
	}

	protected override void SetTypes() {
		// ORed into the existing flags; the elite subclass overrides this method to set Elite
		// instead of Normal.
		this._ExistType |= Constants.ActorExistType.Normal;
		this._ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent() {
		base.InitNavMeshAgent();
		// The radius is set after the base setup, so it replaces whatever the base assigned.
		this._NavAgentController.radius = GameUtil.GetRadius(0.004f, this);
	}

	public override void InitActorParameter() {
		base.InitActorParameter();
		this._damageSoundPathKey = GetDamageSoundPathKey();
		// Height scales with the actor's scale: a scale of 2 gives 0.0085 times 2, which is 0.017.
		this._Height = 0.0085f * this._Scale;
	}

	/// <summary>
	/// Static, so the key can be read without an instance.
	/// </summary>
	public static int GetDamageSoundPathKey() {
		return 455400;
	}

	public override void InitMeshObjectComponent() {
		base.InitMeshObjectComponent();
		// Everything below needs the mesh, so without it the method stops after the base setup.
		if (this._PartsController._MeshObject == null) {
			return;
		}
		this._Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(base.gameObject, 0.8f, 0f, Constants.ShadowType.Default);
		this._AnimationController = this._PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// An AnimationControllerBase already on the mesh is reused; one is added only if none is
		// found.
		if (this._AnimationController == null) {
			this._AnimationController = this._PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		// The controller is given the "fungus_" prefix and the fungus animation folder.
		this._AnimationController.Initialize(this, "fungus_", "Characters/" + "Monster/fungus/Animation/");
	}

	public override void InitStateMachine() {
		this._StateMachine.SetGlobalState(new FungusGlobalState(this));
		FungusStartState startState = new FungusStartState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
		FungusIdleState idleState = new FungusIdleState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		FungusPatrolState patrolState = new FungusPatrolState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		FungusPrepareCombatState prepareCombatState = new FungusPrepareCombatState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		FungusMoveToPositionState moveToPositionState = new FungusMoveToPositionState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill1_code")) {
			// Skill states 1 to 3 are registered only when their code is valid. Each receives
			// skill info and buffs from the data table entry for that code.
			FungusSkillActionState skillActionState = new FungusSkillActionState(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill1_code"), this, null)
			});
		}
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill2_code")) {
			FungusSkillAction2State skillActionState2 = new FungusSkillAction2State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillActionState2);
			skillActionState2.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill2_code"), this, null)
			});
		}
		if (this.IsVaildSkillCode(this._ObjectCode, "monster_skill3_code")) {
			FungusSkillAction3State skillActionState3 = new FungusSkillAction3State(this);
			this._StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillActionState3);
			skillActionState3.SetActionValue(new object[] {
				this.GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "monster_skill3_code"), this, null)
			});
		}
		FungusAttackDelayState attackDelayState = new FungusAttackDelayState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		FungusDamagedState damagedState = new FungusDamagedState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDamaged, damagedState);
		FungusKnockBackState knockBackState = new FungusKnockBackState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		FungusStunState stunState = new FungusStunState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		FungusReturnToSpawnPosState returnToSpawnPosState = new FungusReturnToSpawnPosState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
		FungusDieState dieState = new FungusDieState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		FungusNextActionThinkState nextActionThinkState = new FungusNextActionThinkState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		MonsterMagnetState magnetState = new MonsterMagnetState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorMagnet, magnetState);
		MonsterStoneState stoneState = new MonsterStoneState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		MonsterFearState fearState = new MonsterFearState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		MonsterSleepState sleepState = new MonsterSleepState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
		// Chase and ready-order use Obdenia-specific states; the rest are the fungus or generic
		// monster states.
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);
		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		this._StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);
		// Without direction the monster goes straight to ActorReadyOrder; otherwise
		// FungusStartState runs first.
		if (this.IsNoDirection()) {
			this.ChangeState(Constants.ObjectState.ActorReadyOrder, true, new object[0]);
		}
		else {
			this.ChangeState(Constants.ObjectState.ActorStart, true, new object[0]);
		}
	}

	/// <summary>
	/// Fixed at 0.7 for every Obdenia fungus, the elite included, since the elite subclass does not
	/// override it.
	/// </summary>
	protected override float GetHpbarRatio() {
		return 0.7f;
	}

	/// <summary>
	/// Maps skill numbers 1, 2 and 3 to their attack animations; any other number returns an empty
	/// string. Skill 2 depends on the Elite flag in _ExistType: ObdeniaFungus_Elite sets that flag
	/// in SetTypes, so it gets "atk02_boss", while a normal fungus gets _atk02.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum) {
		string result = string.Empty;
		switch (skillNum) {
			case 1: {
				result = MonsterRootBase._atk01;
				break;
			}
			case 2: {
				bool isElite = GameUtil.IsMarked((int)this._ExistType, (int)Constants.ActorExistType.Elite);
				if (!isElite) {
					result = MonsterRootBase._atk02;
				}
				else {
					result = "atk02_boss";
                }
				break;
			}
			case 3: {
				result = MonsterRootBase._atk03;
				break;
			}
		}
		return result;
	}
}
