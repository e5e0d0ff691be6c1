/*
 * Drives a boss worm monster: it resolves effect keys, sets up its nav agent, boss health-bar
 * value, mesh, shadow, bone chain and animation, registers the states its state machine can enter,
 * and on death clears leftover effects and poison puddles. Hit testing is chosen by _CheckType.
 * Default uses the base test alone. DoubleCircle adds a second circle around the head bone.
 * Rectangles tests flat strips between neighbouring bones of _Bones, which InitMeshObjectComponent
 * fills. InitStateMachine enters ActorStart only after all states are added.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;


////////////////////////////////////////////////////////////boss
public class ObdeniaPurpleWorm : ObdeniaMonsterRootBase
{
	/// <summary>
	/// Selects how IsValidPoint tests a point against the worm's long body; set per instance
	/// through _CheckType, which starts at Default.
	/// </summary>
	public enum CheckType
	{
		Default,
		DoubleCircle,
		Rectangles,
	}
	public CheckType _CheckType = CheckType.Default;

	/// <summary>
	/// Head transform for the DoubleCircle test, looked up by name on first use and reused after
	/// that.
	/// </summary>
	protected Transform _headBone = null;

	/// <summary>
	/// Ordered bone chain used as the spine for the Rectangles test; each neighbouring pair of
	/// entries forms one strip.
	/// </summary>
	public List<Transform> _Bones { get; protected set; }

	/// <summary>
	/// Looks the name up in the worm's own effect table first, so a worm entry wins over a base
	/// entry of the same name; the base class is asked only when the worm table yields no key.
	/// </summary>
	public override int GetEffectPathKey( string effectName )
	{
		int retVal = PurpleWormEffect.GetEffectPathKey( effectName );

		if ( 0 < retVal ) {
			return retVal;
		}

		return base.GetEffectPathKey( effectName );
	}

	/// <summary>
	/// Returns whether findingPoint counts as touching this worm for a search along checkFoward.
	/// With DoubleCircle a base hit is kept as is, and the head circle is tried only on a miss.
	/// </summary>
	public override bool IsValidPoint(
			Vector3 checkFoward, Vector3 findingPoint,
			float defalutDistance, float findingDistance,
			Constants.ForceGroupType findingForceGroup = Constants.ForceGroupType.All,
			float findingAngle = 360f, float findingHeight = 0.049999997f, Constants.ObjectType objType = Constants.ObjectType.All )
	{
		bool isFind = false;
		switch ( _CheckType ) {
		case CheckType.Default:
			isFind = base.IsValidPoint( checkFoward, findingPoint,
																			defalutDistance, findingDistance,
																			findingForceGroup,
																			findingAngle, findingHeight, objType );
			break;

		case CheckType.DoubleCircle:

			// Found once and cached; later calls reuse the same transform.
			if ( null == _headBone ) {
				_headBone = GameUtil.FindTransformByName( transform, "Bone11" );
			}

			isFind = base.IsValidPoint( checkFoward, findingPoint,
																			defalutDistance, findingDistance,
																			findingForceGroup,
																			findingAngle, findingHeight, objType );
			// The head test runs only when the base test missed, the component is enabled and
			// IsSearchable accepts the force group and object type.
			if ( false == isFind && enabled && IsSearchable( findingForceGroup, objType ) ) {
				// Centre of the second circle: the head bone's horizontal position at the worm's
				// own ground height, so a raised head does not lift the circle.
				Vector3 standardPos = new Vector3( _headBone.position.x, transform.position.y, _headBone.position.z );

				Vector3 targetP;
				Vector3 distancee = findingPoint;
				Vector3 targetP2;
				distancee.y = 0.0f;
				// A full 360 search gives a half angle of 180, which any result of Vector3.Angle
				// meets, so only distance and height then decide.
				float halfAngle = findingAngle * 0.5f;
				// 높이 제거
				targetP2 = standardPos;
				targetP2.y = 0.0f;
				// 대상의 반지름을 고려 하여서 비교 하여 줌.
				float slength = findingDistance + this._Radius;
				// 거리 재고
				float distance = Vector3.Distance( distancee, targetP2 );
				// Range is the search distance widened by the worm's radius; for example
				// findingDistance 1 and _Radius 0.5 allow a flat distance up to 1.5 between the
				// point and the head.
				if ( distance <= slength ) {
					targetP = standardPos - findingPoint; // 방향을 구하기 위한 푠
					targetP.y = 0.0f; // 높이 제거
					// The angle is between checkFoward and the flat direction from the point
					// toward the head; a point within the worm's own radius passes whatever the
					// angle.
					float angle = Vector3.Angle( checkFoward, targetP.normalized );
					if ( angle <= halfAngle || distance <= this._Radius ) {
						// The height gap is measured against the worm's ground height, not the
						// head bone's height, and must not exceed findingHeight.
						float yd = GameUtil.CustomAbs( findingPoint.y - standardPos.y );
						if ( yd <= findingHeight ) {
							isFind = true;
						}
					}
				}
			}
			break;

		case CheckType.Rectangles:
			// _Bones is filled in InitMeshObjectComponent. This refills it if that found nothing,
			// and reports no hit if _Bones was never created.
			if ( null == _Bones ) {
				break;
			}
			if ( 0 == _Bones.Count ) {
				int[] findKey = new int[4] {
					3, 6, 8, 10
				};

				foreach ( var item in findKey ) {
					// Names come out zero-padded to two digits: Bone03, Bone06, Bone08, Bone10.
					_Bones.Add( GameUtil.FindTransformByName( transform, "Bone" + item.ToString( "00" ) ) );
				}
			}


			// 공통코드
			{
				// These gates repeat the searchability conditions inline; any false one leaves
				// isFind false and skips the bone loop.
				bool isPass = true;
				if ( false == this.enabled ) {
					isPass = false;
				}
				// Both masks are bit flags; the search must share at least one force group flag
				// and one object type flag with this worm.
				Constants.ForceGroupType mask = this._ForceGroup & findingForceGroup;
				if ( ( int ) mask == 0 ) {
					isPass = false;
				}
				if ( false == this._IsDetect ) {
					isPass = false;
				}
				if ( false == this._IsCompleteCreate ) {
					isPass = false;
				}
				Constants.ObjectType targetObjType_Mask = this._ObjectType & objType;
				if ( ( int ) targetObjType_Mask == 0 ) {
					isPass = false;
				}


				if ( isPass ) {
					// Walks segments from the end of the list toward the first bone; four bones
					// give three strips, (3,2), (2,1) and (1,0), and the first strip that contains
					// the point ends the loop.
					for ( int i = _Bones.Count - 1; i >= 1; --i ) {
						// The segment direction is taken on the flat plane, so bone height does
						// not tilt the strip.
						Vector3 vectora = new Vector3( _Bones[i].position.x, 0, _Bones[i].position.z )
															- new Vector3( _Bones[i - 1].position.x, 0, _Bones[i - 1].position.z );
						var getNor = vectora.normalized;

						// Each strip starts at the earlier bone set to the worm's ground height
						// and runs along the flat direction; its length is the full 3D distance
						// between the two bones, so a height difference makes it a little longer
						// than the flat span.
						if ( GameUtil.IsInthePlaneStart( findingPoint, 
								new Vector3( _Bones[i - 1].position.x, transform.position.y, _Bones[i - 1].position.z ),
								getNor,
								Vector3.Distance( _Bones[i].position, _Bones[i - 1].position ), _Radius, findingDistance, 0.05f ) ) {
							isFind = true;
							break;
						}
					}
				}
			}

			break;
		}

		return isFind;
	}

	/// <summary>
	/// OR-ing keeps any flags _ExistType already holds and adds Boss and Monster.
	/// </summary>
	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Boss;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	/// <summary>
	/// The agent gets avoidance priority 1, also stored in _OriAvoidancePriority so it can be
	/// restored; in Unity a lower value makes other agents yield to this one. Turning is limited to
	/// 90 degrees per second.
	/// </summary>
	protected override void InitNavMeshAgent()
	{
		base.InitNavMeshAgent();

		_OriAvoidancePriority = _NavAgentController.avoidancePriority = 1;
		_NavAgentController.angularSpeed = 90.0f;

		_NavAgentController.radius = GameUtil.GetRadius( 0.02f, this );
	}

	/// <summary>
	/// After the base setup, reports _MaxHp truncated to int to the stage's boss health-bar info
	/// and caches the damage sound key.
	/// </summary>
	public override void InitActorParameter()
	{
		base.InitActorParameter();

		// 보스 체력바 인원 맞추기 수치 예외처리
		SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp( ( int ) _MaxHp );

		_damageSoundPathKey = GetDamageSoundPathKey();


		// Height scales with the actor, for example _Scale 2 gives 0.065 * 2 = 0.13.
		_Height = 0.065f * _Scale;
	}

	/// <summary>
	/// Static, so the key can be read without an instance; the same key is one of the entries in
	/// PurpleWormSound's list.
	/// </summary>
	public static int GetDamageSoundPathKey()
	{
		return 452211;
	}

	/// <summary>
	/// If the base setup left no mesh object, this returns before the shadow, animation controller
	/// and bone list are made, so _Bones is not created here.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();

		if ( null == _PartsController._MeshObject ) {
			return;
		}

		// The shadow is created hidden.
		_Shadow = SingletonBase<ShadowManager>.Instance.CreateShadow( gameObject, 4f, 0 );
		_Shadow.SetActive( false );

		// Animation
		_AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
		// Reuses an animation controller already on the mesh and adds one only when none exists.
		if ( null == _AnimationController ) {
			_AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
		}

		_AnimationController.Initialize( this, "purpleworm_", "Characters/" + "Monster/purpleworm/Animation/" );

		// A new list on each call, so a repeated call rebuilds the chain instead of appending to
		// it.
		_Bones = new List<Transform>();

		// Names are zero-padded to two digits, Bone03, Bone06, Bone08, Bone10, in this order,
		// which the Rectangles loop relies on to pair neighbours.
		int[] findKey = new int[4] {
			3, 6, 8, 10
		};

		foreach ( var item in findKey ) {
			_Bones.Add( GameUtil.FindTransformByName( transform, "Bone" + item.ToString( "00" ) ) );
		}
	}

	// StateMachine 초기화 함수
	public override void InitStateMachine()
	{
		// 글로벌
		_StateMachine.SetGlobalState( new PurpleWormGlobalState( this ) );

		// Core states are always added; each skill state below is added only when the data table
		// holds a valid code for this object.
		PurpleWormStartState startState = new PurpleWormStartState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStart, startState );

		PurpleWormIdleState idleState = new PurpleWormIdleState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorIdle, idleState );

		PurpleWormPatrolState patrolState = new PurpleWormPatrolState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorPatrol, patrolState );

		PurpleWormPrepareCombatState combatState = new PurpleWormPrepareCombatState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorPrepareCombat, combatState );

		PurpleWormMoveToPositionState moveToPositionState = new PurpleWormMoveToPositionState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorMoveToPosition, moveToPositionState );

		// 돌진하면서 깨무는공격 // 돌진하면서 깨무는공격
		// 패턴 공격
		if ( IsVaildSkillCode( _ObjectCode, "monster_skill1_code" ) ) {
			// Skill states get two values: the skill info and the buff list built from the same
			// table code.
			PurpleWormSkillActionState wormSkillState = new PurpleWormSkillActionState( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction, wormSkillState );

			wormSkillState.SetActionValue( new object[] { GetSkillInfo( "monster_skill1_code" ),
																								GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill1_code"), this)} );
		}


		// 원거리산성액 // 원거리산성액
		if ( IsVaildSkillCode( _ObjectCode, "monster_skill2_code" ) ) {
			PurpleWormSkillAction2State wormSkillState = new PurpleWormSkillAction2State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction2, wormSkillState );

			wormSkillState.SetActionValue( new object[] { GetSkillInfo( "monster_skill2_code" ),
																								GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill2_code"), this)} );
		}

		// 라이즈웜 폭발독 // 라이즈웜 폭발독
		if ( IsVaildSkillCode( _ObjectCode, "monster_skill3_code" ) ) {
			PurpleWormSkillAction3State wormSkillState = new PurpleWormSkillAction3State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction3, wormSkillState );

			wormSkillState.SetActionValue( new object[] { GetSkillInfo( "monster_skill3_code" ),
																								GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill3_code"), this)} );
		}

		// 웜의 분노 // 웜의 분노
		if ( IsVaildSkillCode( _ObjectCode, "monster_skill4_code" ) ) {
			PurpleWormSkillAction4State wormSkillState = new PurpleWormSkillAction4State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction4, wormSkillState );

			wormSkillState.SetActionValue( new object[] { GetSkillInfo( "monster_skill4_code" ),
																								GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill4_code"), this)} );
		}

		// 라이즈웜 독이빨 // 라이즈웜 독이빨
		if ( IsVaildSkillCode( _ObjectCode, "monster_skill5_code" ) ) {
			PurpleWormSkillAction5State wormSkillState = new PurpleWormSkillAction5State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction5, wormSkillState );

			wormSkillState.SetActionValue( new object[] { GetSkillInfo( "monster_skill5_code" ),
																								GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "monster_skill5_code"), this)} );
		}

		// 원거리틱뎀 사이클책변경 클릭
		if ( IsVaildSkillCode( _ObjectCode, "monster_skill0_code" ) ) {
			// The skill0 state is given only the skill info, with no buff list.
			PurpleWormSkillAction0State state = new PurpleWormSkillAction0State( this );
			_StateMachine.AddState( Constants.ObjectState.ActorSkillAction0, state );

			state.SetActionValue( new object[] { GetSkillInfo( "monster_skill0_code" ) } );
		}


		PurpleWormAttackDelayState atkDelayState = new PurpleWormAttackDelayState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorAttackDelay, atkDelayState );

		PurpleWormDamagedState damagedState = new PurpleWormDamagedState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorDamaged, damagedState );

		PurpleWormKnockBackState knockBackState = new PurpleWormKnockBackState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorKnockBack, knockBackState );

		PurpleWormStunState stunState = new PurpleWormStunState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStun, stunState );

		PurpleWormReturnToSpawnPosState backSpawnPosState = new PurpleWormReturnToSpawnPosState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorReturnPosition, backSpawnPosState );

		PurpleWormDieState dieState = new PurpleWormDieState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorDie, dieState );

		PurpleWormNextActionThinkState thinkState = new PurpleWormNextActionThinkState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorNextActionThink, thinkState );

		MonsterMagnetState magnetState = new MonsterMagnetState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorMagnet, magnetState );

		MonsterStoneState soneState = new MonsterStoneState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorStone, soneState );

		MonsterFrozenState frozenState = new MonsterFrozenState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorFrozen, frozenState );

		MonsterFearState fearState = new MonsterFearState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorFear, fearState );

		MonsterSleepState sleepState = new MonsterSleepState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorSleep, sleepState );

		ObdeniaMonsterChaseState ObdeniaMonsterChaseState = new ObdeniaMonsterChaseState( this );

		_StateMachine.AddState( Constants.ObjectState.ActorChase, ObdeniaMonsterChaseState );


		MonsterDetourChaseState detourChaseState = new MonsterDetourChaseState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorDetourChase, detourChaseState );

		ObdeniaMonsterReadyOrderState ReadyOrderState = new ObdeniaMonsterReadyOrderState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorReadyOrder, ReadyOrderState );

		// 보스 전용 진입씬
		PurpleWormIntroBossState introBossState = new PurpleWormIntroBossState( this );
		_StateMachine.AddState( Constants.ObjectState.ActorBossIntro, introBossState );

		// 갑옷파괴 
		MonsterArmorBreaked armorBreak = new MonsterArmorBreaked( this );
		_StateMachine.AddState( Constants.ObjectState.ActorArmorBreak, armorBreak );

		// Entered last, so each state the start state may switch to is already registered.
		ChangeState( Constants.ObjectState.ActorStart, true );
	}

	/// <summary>
	/// Maps skill numbers 1 to 4 to the stored attack animation names and 5 to a fixed name; any
	/// other number, including 0, returns an empty string.
	/// </summary>
	public override string GetSkillAnimationName( int skillNum )
	{
		string animName = string.Empty;

		switch ( skillNum ) {
		case 1:
			animName = _atk01;
			break;
		case 2:
			animName = _atk02;
			break;
		case 3:
			animName = _atk03;
			break;
		case 4:
			animName = _atk04;
			break;
		case 5:
			animName = "atk05";
			break;
		}

		return animName;
	}

	/// <summary>
	/// Effect handle that DieProcess deletes, if still set, when the worm dies.
	/// </summary>
	public SimpleEffect _hole_stone = null;

	/// <summary>
	/// After the base death handling, removes the hole stone effect and ends each GrowPoisonPuddle
	/// found among trap objects, with no check of which actor made it.
	/// </summary>
	public override void DieProcess()
	{
		base.DieProcess();

		if ( null != _hole_stone ) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _hole_stone.GetHashCode() );
			_hole_stone = null;
		}

		// 장판 죽이기
		List<ObjectBase> getList = SingletonGameObjectBase<ObjectManager>.Instance.GetObjectList(
				Constants.ObjectType.Trap );

		// Other kinds of trap in the list fail the cast and are left alone.
		for ( int i = getList.Count - 1; i >= 0; --i ) {
			GrowPoisonPuddle puddle = getList[i] as GrowPoisonPuddle;

			if ( null != puddle ) {
				puddle.ChangeState( Constants.ObjectState.CommonEnd, true );
			}
		}
	}

	/// <summary>
	/// Repaints an effect's renderers, inactive children included: a missing _ToonShade texture is
	/// filled with the shared toon cube map, and _Color, where present, becomes opaque black.
	/// </summary>
	public void SetStoneColor( SimpleEffect effect )
	{
		if ( null == effect ) {
			return;
		}

		Renderer[] renderers = effect._RootObject.GetComponentsInChildren<Renderer>( true );

		for ( int i = 0; i < renderers.Length; i++ ) {
			// Renderer.material gives each renderer its own material instance, so these edits do
			// not change the shared material asset.
			if ( null != renderers[i].material ) {
				//color
				if ( renderers[i].material.HasProperty( "_ToonShade" ) ) {
					if ( null == renderers[i].material.GetTexture( "_ToonShade" ) ) {
						renderers[i].material.SetTexture(
								"_ToonShade",
								SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap );
					}
				}

                if ( renderers[i].material.HasProperty( "_Color" ) ) {
                    // Components work out to (0, 0, 0, 1): black with full alpha.
                    renderers[i].material.SetColor( "_Color", new Color( 0f / 255f, 0f / 255f, 0f / 255f, 255f/255f ) );
                }
            }
		}
	}
}
