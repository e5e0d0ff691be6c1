/*
 * Boss form of the magma lava monster that chooses its hit test through _CheckType. The options
 * are the base test alone, the base test plus a second circle around the head bone, or a chain of
 * segments between four named bones. Initialisation sets up the nav agent, reports max HP to the
 * stage as boss HP, and sets height from scale. InitMeshObjectComponent creates the shadow and
 * animation controller and fills _Bones, which the segment test reads. The state machine is built
 * before entering ActorStart. DieProcess removes the hole stone effect and ends every
 * GrowPoisonPuddle trap.
 */
using UnityEngine;
using OBTARIX;

public class ObdeniaMagmaLava : ObdeniaMonsterRootBase
{
    /// <summary>
    /// Selects the strategy that IsValidPoint uses.
    /// </summary>
    public enum CheckType
    {        
        Default,
        DoubleCircle,
        Rectangles,
    }

    /// <summary>
    /// Left unassigned, this field is 0, which is CheckType.Default.
    /// </summary>
    public CheckType _CheckType;

    /// <summary>
    /// Looked up by name on the first DoubleCircle check and reused after that.
    /// </summary>
    protected Transform _headBone = null;

    /// <summary>
    /// DieProcess deletes this effect through the EffectManager and then clears the field.
    /// </summary>
    public SimpleEffect _hole_stone = null;

    /// <summary>
    /// Uses the MagmaLava effect table first and accepts only a positive key; 0 or less falls
    /// through to the base lookup.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int pathKey = MagmaLavaEffect.GetEffectPathKey(effectName);
        if (0 < pathKey)
            return pathKey;

        return base.GetEffectPathKey(effectName);
    }

    public override bool IsValidPoint(Vector3 checkFoward, Vector3 findingPoint, float defalutDistance, float findingDistance,
        Constants.ForceGroupType findingForceGroup = Constants.ForceGroupType.All, float findingAngle = 360.0f, float findingHeight = 0.049999997f, Constants.ObjectType objType = Constants.ObjectType.All)
    {
        bool isHit = false;

        // Any CheckType outside the three cases leaves isHit false.
        switch(_CheckType)
        {
            case CheckType.Default:
                {
                    isHit = base.IsValidPoint(checkFoward, findingPoint, defalutDistance, findingDistance, findingForceGroup, findingAngle, findingHeight, objType);
                }
                break;

            case CheckType.DoubleCircle:
                {
                    if(_headBone == null)
                        _headBone = GameUtil.FindTransformByName(transform, "Bone11");

                    // The base test runs first, and the head circle is tried only on a miss while
                    // the actor is enabled and searchable for the given group and type.
                    isHit = base.IsValidPoint(checkFoward, findingPoint, defalutDistance, findingDistance, findingForceGroup, findingAngle, findingHeight, objType);
                    if(!isHit && enabled && IsSearchable(findingForceGroup, objType))
                    {
                        // Takes x and z from the head bone but y from the actor root, so the
                        // height test below compares against the root height.
                        Vector3 headPos = new Vector3(_headBone.position.x, transform.position.y, _headBone.position.z);
                        Vector3 dirTo;

                        Vector3 noheight = findingPoint;
                        noheight.y = 0;

                        float hAngle = findingAngle * 0.5f;                        
                        
                        Vector3 monsterVec = headPos;
                        monsterVec.y = 0;

                        // The reach is the search distance plus this actor's radius, measured on
                        // the XZ plane. For example, findingDistance 0.3 and _Radius 0.1 give 0.4,
                        // so a point 0.35 away on the flat plane passes.
                        float rangeCheckDis = findingDistance + _Radius;
                        float dis = Vector3.Distance(noheight, monsterVec);

                        if (dis <= rangeCheckDis)
                        {
                            dirTo = headPos - findingPoint; //오브젝트 방향
                            dirTo.y = 0;

                            // dirTo points from the finding point to the head, and the angle is
                            // measured against checkFoward.
                            float angle = Vector3.Angle(checkFoward, dirTo.normalized);
                            // With the default findingAngle of 360, hAngle is 180, and since
                            // Vector3.Angle never exceeds 180 the test always passes. A point
                            // inside _Radius passes at any angle.
                            if (angle <= hAngle || dis <= _Radius)
                            {
                                // The vertical gap must be within findingHeight, which defaults to
                                // about 0.05.
                                float height = GameUtil.CustomAbs(findingPoint.y - headPos.y);
                                if (height <= findingHeight)
                                    isHit = true;
                            }
                        }                        
                    }
                }
                break;

            case CheckType.Rectangles:
                {                    
                    // A null _Bones means InitMeshObjectComponent has not filled it, so this case
                    // returns false.
                    if(_Bones == null)
                        break;
                    // An empty list is refilled with the same four bones; the "00" format pads the
                    // numbers, giving names such as "Bone03".
                    if(_Bones.Count == 0)
                    {
                        int[] bonesNum = new int[] { 3, 6, 8, 10};

                        foreach(int boneNum in bonesNum)
                            _Bones.Add(GameUtil.FindTransformByName(transform, "Bone" + boneNum.ToString("00")));
                    }

                    // Every gate below must hold. Force group and object type are masks, and a
                    // zero AND means the two share no bit.
                    bool isValid = true;
                    if (enabled == false)
                    {
                        isValid = false;
                    }
                    Constants.ForceGroupType group = _ForceGroup & findingForceGroup;
                    if ((int)group == 0)
                    {
                        isValid = false;
                    }
                    if (_IsDetect == false)
                    {
                        isValid = false;
                    }
                    if (_IsCompleteCreate == false)
                    {
                        isValid = false;
                    }
                    Constants.ObjectType type = _ObjectType & objType;
                    if ((int)type == 0)
                    {
                        isValid = false;
                    }

                    if(isValid)
                    {
                        // Walks the segments from the last bone back to the first. With four bones
                        // this tests pairs (3,2), (2,1) and (1,0), and it stops at the first hit.
                        for(int i = _Bones.Count-1; 0 < i; --i)
                        {
                            // The segment direction is flattened to XZ, while its length uses the
                            // full 3D distance between the bones.
                            Vector3 forward = (new Vector3(_Bones[i].position.x, 0, _Bones[i].position.z)-new Vector3(_Bones[i-1].position.x, 0, _Bones[i-1].position.z)).normalized;
                            float distance = Vector3.Distance(_Bones[i].position, _Bones[i-1].position);
                            // Each segment is tested as a plane that starts at bone i-1 at root
                            // height and has _Radius as its width.
                            isHit = GameUtil.IsInthePlaneStart(
                                findingPoint,
                                new Vector3(_Bones[i-1].position.x, transform.position.y, _Bones[i-1].position.z),
                                forward,
                                distance, //길이
                                _Radius, //넓이
                                findingDistance, //공격자와의 거리
                                0.05f);

                            if(isHit)
                                break;
                        }
                    }
                }
                break;
        }

        return isHit;
    }
	/// <summary>
	/// Filled in InitMeshObjectComponent; it has a public getter and a protected setter.
	/// </summary>
	public System.Collections.Generic.List<Transform> _Bones { get; protected set; }

	/// <summary>
	/// Marks this actor as Boss and Monster by ORing both flags into _ExistType.
	/// </summary>
	protected override void SetTypes ()
    {
        _ExistType |= Constants.ActorExistType.Boss;
        _ExistType |= Constants.ActorExistType.Monster;
    }

    protected override void InitNavMeshAgent()
    {
        base.InitNavMeshAgent();
        // Unity's angularSpeed is in degrees per second, so the agent turns at most 90 degrees a
        // second.
        _NavAgentController.angularSpeed = 90f;
        _NavAgentController.radius = GameUtil.GetRadius(0.02f, this);
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // Reports _MaxHp, cut to an int, to the stage playing info as the boss HP.
        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height scales linearly with size; for example, _Scale 2 gives 0.13.
        _Height = 0.065f * _Scale;
    }
    
    /// <summary>
    /// Static, so the key can be read without an instance; it always returns the same fixed key.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 455402;
    }

    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // With no mesh object this returns early, leaving the shadow, animation controller and
        // _Bones unset; a null _Bones makes the Rectangles check miss.
        if(_PartsController._MeshObject == null)
            return;

        // The shadow is created and then hidden straight away.
        _Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 4f, 0f, Constants.ShadowType.Default);
        _Shadow.SetActive(false);
                
        // Reuses an AnimationControllerBase already on the mesh object and adds one only when none
        // exists.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        // The resource path is concatenated to "SP/Characters/Monster/magma_lava/Animation/", with
        // "magma_lava_" as the name prefix.
        _AnimationController.Initialize(this, "magma_lava_", "SP/" + "Characters/" + "Monster/magma_lava/Animation/");

		// Replaces any previous list with the four bones 03, 06, 08 and 10, in that order, which
		// sets the segment order used by IsValidPoint.
		_Bones = new System.Collections.Generic.List<Transform>();
		int[] bones = new int[] { 3, 6, 8, 10 };
		foreach (int i in bones)
			_Bones.Add(GameUtil.FindTransformByName(transform, "Bone" + i.ToString("00")));
    }

	/// <summary>
	/// The boss table uses the regular start state and adds the Obdenia chase, ready-order,
	/// boss-intro and armor-break states on top of the common MagmaLava and Monster ones.
	/// </summary>
	public override void InitStateMachine ()
	{
		_StateMachine.SetGlobalState(new MagmaLavaGlobalState(this));

		MagmaLavaStartState startState = new MagmaLavaStartState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStart, startState);
		
		MagmaLavaIdleState idleState = new MagmaLavaIdleState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		
		MagmaLavaPatrolState patrolState = new MagmaLavaPatrolState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		
		MagmaLavaPrepareCombatState prepareCombatState = new MagmaLavaPrepareCombatState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombatState);
		
		MagmaLavaMoveToPositionState moveToPositionState = new MagmaLavaMoveToPositionState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			MagmaLavaSkillActionState skillActionState = new MagmaLavaSkillActionState(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillActionState);
			skillActionState.SetActionValue(new object[]{GetSkillInfo("monster_skill1_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill1_code"),this,null)});
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			MagmaLavaSkillAction2State skillAction2State = new MagmaLavaSkillAction2State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2State);
			skillAction2State.SetActionValue(new object[]{GetSkillInfo("monster_skill2_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill2_code"),this,null)});
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			MagmaLavaSkillAction3State skillAction3State = new MagmaLavaSkillAction3State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3State);
			skillAction3State.SetActionValue(new object[]{GetSkillInfo("monster_skill3_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill3_code"),this,null)});
		}
		
		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			MagmaLavaSkillAction4State skillAction4State = new MagmaLavaSkillAction4State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4State);
			skillAction4State.SetActionValue(new object[]{GetSkillInfo("monster_skill4_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill4_code"),this,null)});
		}
		
		if(IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
		{
			MagmaLavaSkillAction5State skillAction5State = new MagmaLavaSkillAction5State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, skillAction5State);
			skillAction5State.SetActionValue(new object[]{GetSkillInfo("monster_skill5_code"),GameUtil.GetBuffs((int)OBTARIX.DataTable.Instance.GetData(_ObjectCode,"monster_skill5_code"),this,null)});
		}
		
		// Skill 0 receives only its skill info, with no buff list.
		if(IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
		{
			MagmaLavaSkillAction0State skillAction0State = new MagmaLavaSkillAction0State(this);
			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0State);
			skillAction0State.SetActionValue(new object[]{GetSkillInfo("monster_skill0_code")});
		}

		MagmaLavaAttackDelayState attackDelayState = new MagmaLavaAttackDelayState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelayState);
		
		MagmaLavaDamagedState damageState = new MagmaLavaDamagedState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damageState);
		
		MagmaLavaKnockBackState knockBackState = new MagmaLavaKnockBackState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBackState);
		
		MagmaLavaStunState stunState = new MagmaLavaStunState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		
		MagmaLavaReturnToSpawnPosState returnToSpawnPosState = new MagmaLavaReturnToSpawnPosState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnToSpawnPosState);
		
		MagmaLavaDieState dieState = new MagmaLavaDieState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		
		MagmaLavaNextActionThinkState nextActionThinkState = new MagmaLavaNextActionThinkState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionThinkState);
		
		MonsterMagnetState magetState = new MonsterMagnetState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magetState);
		
		MonsterStoneState stoneState = new MonsterStoneState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
		
		MonsterFrozenState frozenState = new MonsterFrozenState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		
		MonsterFearState fearState = new MonsterFearState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		
		MonsterSleepState sleepState = new MonsterSleepState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);

		// Chase uses the Obdenia chase state, while the detour chase uses the shared Monster
		// state.
		ObdeniaMonsterChaseState chaseState = new ObdeniaMonsterChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);

		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);

		ObdeniaMonsterReadyOrderState readyOrderState = new ObdeniaMonsterReadyOrderState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, readyOrderState);

		MagmaLavaIntroBossState introBossState = new MagmaLavaIntroBossState(this);
		_StateMachine.AddState(Constants.ObjectState.ActorBossIntro, introBossState);

		MonsterArmorBreaked armorBreakState = new MonsterArmorBreaked(this);
		_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreakState);

		// 스테이트 초기화
		ChangeState(Constants.ObjectState.ActorStart, true);
	}

	/// <summary>
	/// Maps skills 1 to 4 to the shared MonsterRootBase names and skill 5 to the literal "atk05";
	/// any other number returns string.Empty.
	/// </summary>
	public override string GetSkillAnimationName(int skillNum)
	{
		string returnName = string.Empty;

		switch(skillNum)
		{
		case 1:
			returnName = MonsterRootBase._atk01;
			break;
		case 2:
			returnName = MonsterRootBase._atk02;
			break;
		case 3:
			returnName = MonsterRootBase._atk03;
			break;
		case 4:
			returnName = MonsterRootBase._atk04;
			break;
		case 5:
			returnName = "atk05";
			break;
		}

		return returnName;
	}

	public override void DieProcess()
	{
		// Base death handling runs before the cleanup of this class.
		base.DieProcess();

		if(_hole_stone != null)
		{
			// Deletes the effect by its hash code and then nulls the field, so a second call skips
			// this step.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_hole_stone.GetHashCode());
			_hole_stone = null;
		}

		// Ends every GrowPoisonPuddle in the trap list, with no check on which actor created it;
		// all other trap types are left alone.
		System.Collections.Generic.List<ObjectBase> trapBaseList = SingletonGameObjectBase<ObjectManager>.Instance.GetObjectList(Constants.ObjectType.Trap);
		for (int i = trapBaseList.Count - 1; 0 <= i; i--)
		{
			GrowPoisonPuddle grow = trapBaseList[i] as GrowPoisonPuddle;
			if (null != grow)
			{
				grow.ChangeState(Constants.ObjectState.CommonEnd, true);
			}
		}
	}
}
