/*
 * Defines a monster actor that sets up its state machine, animation controller, shadow and bone
 * list, and chooses how hit tests are done from a mode field. IsValidPoint switches on _CheckType.
 * Default defers to the base test. DoubleCircle adds a second circle around a head bone.
 * Rectangles tests segments between four bones. MagmaLavaSkillActionState switches _CheckType
 * between DoubleCircle and Default through animation events. Rectangles reports no hit until
 * InitMeshObjectComponent has built _Bones. DieProcess ends every GrowPoisonPuddle trap when the
 * monster dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagmaLava : MonsterRootBase
{
	// ------------------------------------------------
	// property
	// ------------------------------------------------
	public List<Transform> _Bones { get; protected set; }

	public enum CheckType
	{
		Default,
		DoubleCircle,
		Rectangles
	};
	/// <summary>
	/// Public so that skill states can switch the hit-test mode while an attack plays. It is read
	/// on every IsValidPoint call.
	/// </summary>
	public CheckType _CheckType;

	/// <summary>
	/// Cached head bone for the DoubleCircle test. It is looked up by name on the first
	/// DoubleCircle call.
	/// </summary>
	protected Transform		_headBone;

	/// <summary>
	/// Ground effect created by the start states' Enter and shown by their OnBottom and StartAni
	/// handling.
	/// </summary>
	public SimpleEffect _hole_stone;
	

	// ------------------------------------------------
	// function
	// ------------------------------------------------
	public override int GetEffectPathKey(string effectName)
	{
		// The MagmaLava-specific table is consulted first, with a flag taken from _ExistType. A
		// positive key wins; zero or a negative result falls back to the base lookup.
		int pathKey = MagmaLavaEffect.GetEffectPathKey(effectName, GameUtil.IsMarked((int)_ExistType, 10));
		if (0 < pathKey)
			return pathKey;

		return base.GetEffectPathKey(effectName);
	}
	
	public override bool IsValidPoint(Vector3 checkFoward, Vector3 findingPoint, float defalutDistance, float findingDistance, Constants.ForceGroupType findingForceGroup = Constants.ForceGroupType.All, float findingAngle = 360.0f, float findingHeight = 0.05f, Constants.ObjectType objType = Constants.ObjectType.All)
	{
		bool isInPoint = false;
		switch (_CheckType)
		{
			case CheckType.Default :		isInPoint = base.IsValidPoint(checkFoward, findingPoint, defalutDistance, findingDistance, findingForceGroup, findingAngle, findingHeight, objType);		break;
			case CheckType.DoubleCircle :	
				// The lookup runs only while the field is null, so a found bone is reused on later
				// calls.
				if (_headBone == null)
				{
					_headBone = GameUtil.FindTransformByName(transform, "Bone11");		
				}
				isInPoint = base.IsValidPoint(checkFoward, findingPoint, defalutDistance, findingDistance, findingForceGroup, findingAngle, findingHeight, objType); 
				// The head circle is tried only when the base test missed, the component is
				// enabled and IsSearchable accepts the group and type filters.
				if (false == isInPoint && enabled && IsSearchable(findingForceGroup, objType))
				{
					// The head's X and Z are combined with the actor's own Y, so the later height
					// test compares against the body's ground level rather than the bone height.
					Vector3	 headPos = new Vector3(_headBone.position.x, transform.position.y, _headBone.position.z);
					Vector3	point;
					Vector3	foundPoint = findingPoint;
					foundPoint.y = 0.0f;

					Vector3	foundHeadPos;
					float	half			= findingAngle * .5f;
					foundHeadPos = headPos;
					foundHeadPos.y = 0.0f;

					// The reach is the search distance plus this actor's radius. For example,
					// findingDistance 2 and _Radius 0.5 accept points within 2.5 on the flattened
					// XZ plane.
					float 	dist		= findingDistance + _Radius;

					float dis = Vector3.Distance(foundPoint, foundHeadPos);

					if (dis <= dist)
					{
						// Vector3.Angle returns 0 to 180 degrees. With the default findingAngle of
						// 360, half is 180 and every direction passes. A point within _Radius of
						// the head passes whatever the angle.
						point = (headPos - findingPoint);
						point.y = 0.0f;
						float		angle		= Vector3.Angle(checkFoward, point.normalized);
						if (angle <= half || dis <= _Radius)
						{
							// With the default findingHeight of 0.05, a point more than 0.05 above
							// or below the actor's Y is rejected.
							float	abs_height	= GameUtil.CustomAbs(findingPoint.y - headPos.y);
							if (abs_height <= findingHeight)
							{
								isInPoint = true;
							}
						}
					}
				}
			break;
			case CheckType.Rectangles :	
				// Refills the list only if it is empty; InitMeshObjectComponent normally fills it
				// first, and before that the list is null and no hit is reported.
				if (_Bones == null)
					break;
				if (_Bones.Count == 0)
				{
					// These are the same bone numbers that InitMeshObjectComponent uses, so a
					// refill rebuilds the same order.
					int []	bonesNum = new int[] {3, 6, 8, 10};
					for (int i = 0; i < bonesNum.Length; i++)
					{
						_Bones.Add(GameUtil.FindTransformByName(transform, "Bone" + bonesNum[i].ToString("00")));		
					}
				}

				// Each check can only clear the flag. Any of these rejects the test: a disabled
				// component, the Pet flag, no shared force-group or object-type bit, not
				// detectable, or not fully created.
				bool condition = true;
				if (!enabled)													condition = false;
				if (0 != (_ExistType & Constants.ActorExistType.Pet))		condition = false;
				if (0 == (_ForceGroup & findingForceGroup))					condition = false;
				if (!_IsDetect)												condition = false;
				if(!_IsCompleteCreate)										condition = false;
				if (0 == (_ObjectType & objType))							condition = false;
				if (condition)
				{
					// Walks the pairs from the end. With four bones it tests 3→2, 2→1 and 1→0 and
					// stops at the first hit. Each segment starts at the earlier bone at the
					// actor's height and points on XZ toward the later bone. Its length is the 3D
					// bone distance, and _Radius and findingDistance are passed as the widths.
					for (int i = _Bones.Count - 1; i > 0; i--)
					{
						Vector3 dir = ((new Vector3(_Bones[i].position.x, 0.0f, _Bones[i].position.z)) - (new Vector3(_Bones[i - 1].position.x, 0.0f, _Bones[i - 1].position.z))).normalized;
						if (GameUtil.IsInthePlaneStart(findingPoint, new Vector3(_Bones[i - 1].position.x, transform.position.y, _Bones[i - 1].position.z), dir, Vector3.Distance(_Bones[i].position, _Bones[i - 1].position), _Radius, findingDistance))
						{
							isInPoint = true;
							break;
						}
					}
				}
			break;
		}
		return isInPoint;
	}

	protected override void SetTypes()
	{
		// OR keeps any flags already set and adds these two.
		_ExistType			 |= Constants.ActorExistType.Normal;
		_ExistType			 |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();
		// Unity treats lower avoidance priorities as more important. The same value is kept in
		// _OriAvoidancePriority.
		_OriAvoidancePriority = _NavAgentController.avoidancePriority = 1;
		_NavAgentController.radius = GameUtil.GetRadius(0.005f, this);
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		// Height scales with the actor; a _Scale of 2 gives 0.05.
		_Height = 0.025f * _Scale;
		IgnoreMovingDebuff(true);
	}

	public static int GetDamageSoundPathKey()
	{
		return 455402;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		// Without a mesh, no shadow, animation controller or bone list is built, so Rectangles hit
		// tests stay off.
		if (null == _PartsController._MeshObject)			return;

		// The shadow starts hidden; the start states show it on the StartAni animation event.
		_Shadow					= SingletonBase<ShadowManager>.Instance.CreateShadow(gameObject, 7.0f, 0.0f, Constants.ShadowType.Default);				// 동적 그림자
		_Shadow.SetActive(false);
		// An existing controller on the mesh is reused; one is added only when none is present.
		_AnimationController	= _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		if (null == _AnimationController)
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		_AnimationController.Initialize(this, "magma_lava_", "SP/" + "Characters/" + "Monster/magma_lava/Animation/");
		
		// A new list replaces any earlier one on each call.
		_Bones = new List<Transform>();
		int []	bonesNum = new int[] {3, 6, 8, 10};
		for (int i = 0; i < bonesNum.Length; i++)
		{
			_Bones.Add(GameUtil.FindTransformByName(transform, "Bone" + bonesNum[i].ToString("00")));		
		}
	}

	public override void InitStateMachine()
	{
		// Registers a state for each ObjectState key, then enters ActorStart. The order within the
		// method does not matter, because the states are only looked up by key.
		_StateMachine.SetGlobalState(new MagmaLavaGlobalState(this));
		
		MagmaLavaStartState			start			= new MagmaLavaStartState(this);			_StateMachine.AddState(Constants.ObjectState.ActorStart, start);
		MagmaLavaIdleState			idleState		= new MagmaLavaIdleState(this);				_StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);
		MagmaLavaPatrolState		patrolState		= new MagmaLavaPatrolState(this);			_StateMachine.AddState(Constants.ObjectState.ActorPatrol, patrolState);
		MagmaLavaPrepareCombatState	prepareCombat	= new MagmaLavaPrepareCombatState(this);	_StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, prepareCombat);
		MagmaLavaChaseState			chaseState		= new MagmaLavaChaseState(this);			_StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
		MonsterDetourChaseState		detourChaseState = new MonsterDetourChaseState(this);			_StateMachine.AddState(Constants.ObjectState.ActorDetourChase, detourChaseState);
		MagmaLavaMoveToPositionState moveToPositionState = new MagmaLavaMoveToPositionState(this);	_StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, moveToPositionState);

		// A skill state is added only when its data-table skill code is valid. Its action value
		// and buffs come from the same column.
		if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
		{
			MagmaLavaSkillActionState		skillState		= new MagmaLavaSkillActionState(this);			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillState);
			skillState.SetActionValue(GetSkillInfo("monster_skill1_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
		{
			MagmaLavaSkillAction2State		skillState2		= new MagmaLavaSkillAction2State(this);			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillState2);
			skillState2.SetActionValue(GetSkillInfo("monster_skill2_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
		{
			MagmaLavaSkillAction3State		skillState3		= new MagmaLavaSkillAction3State(this);			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillState3);
			skillState3.SetActionValue(GetSkillInfo("monster_skill3_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
		}

		if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
		{
			MagmaLavaSkillAction4State		skillState4		= new MagmaLavaSkillAction4State(this);			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillState4);
			skillState4.SetActionValue(GetSkillInfo("monster_skill4_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
		}
		
		if (IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
		{
			MagmaLavaSkillAction5State		skillState5		= new MagmaLavaSkillAction5State(this);			_StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, skillState5);
			skillState5.SetActionValue(GetSkillInfo("monster_skill5_code"),
				GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill5_code"), this));
		}
		
		MagmaLavaAttackDelayState		delayState	= new MagmaLavaAttackDelayState(this);		_StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, delayState);
		MagmaLavaDamagedState			damaged		= new MagmaLavaDamagedState(this);			_StateMachine.AddState(Constants.ObjectState.ActorDamaged, damaged);
		MagmaLavaKnockBackState			knockBack	= new MagmaLavaKnockBackState(this);		_StateMachine.AddState(Constants.ObjectState.ActorKnockBack, knockBack);
		MagmaLavaStunState				stunState	= new MagmaLavaStunState(this);				_StateMachine.AddState(Constants.ObjectState.ActorStun, stunState);
		MagmaLavaReturnToSpawnPosState	returnPos	= new MagmaLavaReturnToSpawnPosState(this);	_StateMachine.AddState(Constants.ObjectState.ActorReturnPosition, returnPos);
		MagmaLavaDieState				dieState	= new MagmaLavaDieState(this);				_StateMachine.AddState(Constants.ObjectState.ActorDie, dieState);
		MagmaLavaNextActionThinkState	nextActionState = new MagmaLavaNextActionThinkState(this);	_StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextActionState);

		MonsterMagnetState				magneticState	= new MonsterMagnetState(this);				_StateMachine.AddState(Constants.ObjectState.ActorMagnet, magneticState);
		MonsterStoneState				stoneState		= new MonsterStoneState(this);				_StateMachine.AddState(Constants.ObjectState.ActorStone, stoneState);
		MonsterFrozenState				frozenState		= new MonsterFrozenState(this);				_StateMachine.AddState(Constants.ObjectState.ActorFrozen, frozenState);
		MonsterFearState				fearState		= new MonsterFearState(this);				_StateMachine.AddState(Constants.ObjectState.ActorFear, fearState);
		MonsterSleepState				sleepState		= new MonsterSleepState(this);				_StateMachine.AddState(Constants.ObjectState.ActorSleep, sleepState);
		MonsterArmorBreaked				armorBreak		= new MonsterArmorBreaked(this);			_StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorBreak);

		// Entering the start state last ensures that every state it might move to is already
		// registered.
		ChangeState(Constants.ObjectState.ActorStart, true);
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string t = string.Empty;
		// Skill numbers 1 to 5 map to _atk01 to _atk05; any other number returns an empty string.
		switch (skillNum)
		{
			case 1 :	t = _atk01;		break;
			case 2 :	t = _atk02;		break;
			case 3 :	t = _atk03;		break;
			case 4 :	t = _atk04;		break;
			case 5 :	t = _atk05;		break;
		}
		return t;
	}

	public override string GetDirectionIdleClipName()
	{
		// No directional clips are used, so both lookups return an empty string.
		return string.Empty;
	}

	public override string GetDirectionSkillActionClipName()
	{
		return string.Empty;
	}

	public override void DieProcess()
	{
		base.DieProcess();

		// Iterating from the end keeps the remaining indices valid if ending a trap removes it
		// from this list. Traps of other classes are skipped by the cast.
		List<ObjectBase> objs = SingletonGameObjectBase<ObjectManager>.Instance.GetObjectList(Constants.ObjectType.Trap);
		for (int i = objs.Count - 1; i >= 0; i--)
		{
			GrowPoisonPuddle migmaPencil = objs[i] as GrowPoisonPuddle;
			if (null != migmaPencil)
			{
				migmaPencil.ChangeState(Constants.ObjectState.CommonEnd, true);
			}
		}
	}
}
