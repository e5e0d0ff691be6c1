/*
 * A recovery pond stage object that starts in the filled state with its animations, particles and
 * navigation obstacle turned on. Each update, the filled state looks for player-group objects near
 * the pond. When a qualifying player enters, it heals every living recruit actor by a percentage
 * and switches to the empty state. Leaving the filled state hides its effects, registers the pond
 * as dead and sets its HP to 0.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using OBTARIX;

using Constants;

/// <summary>
/// Builds a new one-element array on every call.
/// </summary>
public class RecoveryPondSound
{
	public static int[] GetSoundPaths()
	{
		return new int[] { 454210 };
	}
}

public class RecoveryPondEffect
{
	/// <summary>
	/// Built once on first use and then shared: every caller receives the same array instance.
	/// </summary>
	private static int[] _effectPaths = null;

	private static void SetEffects()
	{
		if ( _effectPaths == null )
		{
			_effectPaths = new int[2] {567600, 567601};
		}
	}
	
	public static int[] GetEffectPaths()
	{
		SetEffects();
		return _effectPaths;
	}
}

/// <summary>
/// The open state maps to empty and the close state maps to filled.
/// </summary>
public class RecoveryPond : StageObjectBase, IOpenCloseObject
{
	protected bool							_isSetObstacle = false;

    /// <summary>
    /// Filled by InitMeshObjectComponent, which appends without clearing first.
    /// </summary>
    protected List<UnityEngine.Animation> _animations = new List<UnityEngine.Animation>();
	#region Properties
    public ParticleController _ParticleController
    {
        get;
        protected set;
    }


	/// <summary>
	/// Percent of max HP and MP that a recovery restores, read from the data table and truncated to
	/// int.
	/// </summary>
	public int _RecoveryPercent
	{
		get;
		protected set;
	}

	public BuffEvent _RecoveryBuff
	{
		get;
		protected set;
	}

	#endregion
	

	#region Functions

	public override void InitStateMachine()
	{
		RecoveryPondEmptyState openState = new RecoveryPondEmptyState ( this );
		_StateMachine.AddState( ObjectState.StageObjectOpen, openState );

        RecoveryPondFilledState closeState = new RecoveryPondFilledState(this);
		_StateMachine.AddState( ObjectState.StageObjectClose, closeState );

		// The pond starts filled, so Enter of the filled state sets up the obstacle, animations
		// and particles.
		ChangeState( ObjectState.StageObjectClose );
	}

	protected override void _Spawn ()
	{
		// When auto-battle search is off, the pond is spawned as not detected.
		if(_IsAutoBattleSearch == false)
		{
			_IsDetect = false;
		}
	}

	/// <summary>
	/// Returns early when there is no mesh object. Otherwise it reuses or adds a ParticleController
	/// and collects animations, including ones on inactive children.
	/// </summary>
	public override void InitMeshObjectComponent()
	{
        // ---------------- Particle
        if (_PartsController._MeshObject == null)
            return;
        _ParticleController = _PartsController._MeshObject.GetComponent<ParticleController>();
		if(_ParticleController == null)
		{
			_ParticleController = _PartsController._MeshObject.AddComponent<ParticleController>();
		}

        var animations = _PartsController._MeshObject.GetComponentsInChildren<UnityEngine.Animation>(true);

        for (var i = 0; i < animations.Length; ++i)
        {
            _animations.Add( animations[i] );
        }
	}
	
	public override void InitStageObjectParameter()
	{
		AddStatusBuffValue( ObjectStatusType.Total_Vision, 0.03f );

		// The cast truncates the table value, so 30.9 becomes 30.
		_RecoveryPercent = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _statDataTableCode, "recovery_value" );
	}

    /// <summary>
    /// Sets the wrap mode on every collected animation and then plays it, looping by default.
    /// </summary>
    public void AllAnimationPlay( WrapMode mode = WrapMode.Loop )
    {
        for (var i = 0; i < _animations.Count; ++i)
        {
            _animations[i].wrapMode = mode;
            _animations[i].Play();
        }
    }

    public void AllAnimationStop()
    {
        for (var i = 0; i < _animations.Count; ++i)
        {
            _animations[i].Stop();
        }
    }

	/// <summary>
	/// The obstacle is created far below the map and disabled; Enter of the filled state reparents
	/// it to the pond and enables it. For example, with a scale of 100, the radius becomes 1.05 *
	/// 100 * 0.01 = 1.05.
	/// </summary>
	public override void SetNavmeshObstacle(bool bCarve = false)
	{
		GameObject obs = new GameObject ("obstacle");
		obs.transform.position = new Vector3 (0.0f, -1000.0f, 0.0f);
		_NavMeshObstacle = obs.AddComponent<NavMeshObstacle>();

		_NavMeshObstacle.radius = 1.05f * _Scale * 0.01f;
		_NavMeshObstacle.height = _NavMeshObstacle.height * _Scale * 0.01f;
		
		// off한 상태에서 활성화시 Carve기능이 제대로 할 수 있도록 처리.
		_NavMeshObstacle.enabled = false;
		_NavMeshObstacle.carving = bCarve;
	}
	#endregion
}

public class RecoveryPondBaseState : StageObjectStateBase
{
	protected RecoveryPond _recoveryPond;

	public RecoveryPondBaseState( StageObjectBase owner ) : base (owner)
	{
		_recoveryPond = owner as RecoveryPond;
	}

}

public class RecoveryPondFilledState : RecoveryPondBaseState
{
    /// <summary>
    /// Becomes true once the water tint is applied; until a water renderer is found, the tint step
    /// is retried every update.
    /// </summary>
    protected bool _set = false;
    /// <summary>
    /// Search radius used to decide whether a player is standing in the pond.
    /// </summary>
    protected float _interectionDistance = 0.02f;

    public RecoveryPondFilledState(StageObjectBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		// Moves the obstacle onto the pond with identity local transform before enabling it.
		if (_owner._NavMeshObstacle != null)
        {
			_owner._NavMeshObstacle.gameObject.transform.parent = _owner.transform;
			_owner._NavMeshObstacle.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			_owner._NavMeshObstacle.gameObject.transform.localRotation = Quaternion.identity;
			_owner._NavMeshObstacle.gameObject.transform.localScale = Vector3.one;
            _owner._NavMeshObstacle.enabled = true;
        }
        
        _recoveryPond.AllAnimationPlay();
        _recoveryPond._ParticleController.Play();

    }

	public override void Update()
	{
        if (_set == false)
        {
            // 화살이 잘 피해지도록 가시성 낮추기 위한 변경 추가.
            if (_owner._PartsController != null && _owner._PartsController._MeshObject != null)
            {
                var effect = GameUtil.FindTransformByName(_owner.transform, "effect") as Transform;
                if (effect != null)
                {
                    effect.gameObject.SetActive(true);
                }

                // The water mesh is found by name under the mesh object; the tint is set only if
                // its material has a _Color property.
                var trans = GameUtil.FindTransformByName(_owner._PartsController._MeshObject.transform, "water");

                if (trans != null && trans.renderer != null && trans.renderer.material != null)
                {
                    if(trans.renderer.material.HasProperty("_Color"))
                    {
                        trans.renderer.material.SetColor("_Color", new UnityEngine.Color(0.8901961f, 0.8901961f, 0.8901961f));
                    }

                    _set = true;
                }
            }
        }
        
        // Gets the player-group objects within _interectionDistance of the pond on every update
        // while it is filled.
        var players = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList( _owner
		                                                                       , _interectionDistance
		                                                                       , ForceGroupType.Player
		                                                                       , 360.0f
		                                                                       , 2.0f
		                                                                       , ObjectType.All
		                                                                       , false);

        // In party play, any player triggers the recovery; otherwise only the hero does. The first
        // match heals once, changes state and breaks, so one pass recovers at most once.
        for (var i = 0; i < players.Count; i++)
        {
            // 파티이면 플레이어가 들어오면 회복한다.
            // 싱글이면 히어로가 들어오면 회복한다.
            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party)
            {
                if (players[i].IsPlayer() == true)
                {
                    SetRecovery();
                    // This change triggers Leave on this state, which runs the teardown.
                    _owner.ChangeState(ObjectState.StageObjectOpen);
                    break;
                }
            }
            else
            {
                if (players[i].IsHero() == true)
                {
                    SetRecovery();
                    _owner.ChangeState(ObjectState.StageObjectOpen);
                    break;
                }
            }
        }
	}

	/// <summary>
	/// Turns off the effect child, destroys the normal recovery effect if it exists, then registers
	/// the pond as dead and zeroes its HP.
	/// </summary>
	public override void Leave()
	{
        var effect = GameUtil.FindTransformByName(_owner.transform, "effect") as Transform;
        if (effect != null)
        {
            effect.gameObject.SetActive(false);
        }

        var effect2 = GameUtil.FindTransformByName(_owner.transform, "recoverypoint_effect_nomal") as Transform;
        if (effect2 != null)
        {
            ResourceManager.Instance.DestroyObject(effect2.gameObject);
        }

		// ObjectManager에서는 StageObject도 등록해 두기 때문에
		// 개체를 지울때 만들어진 컨테이너에 있는 개체망 지우면 오류가 난다.
		// StageObject용 리스트에서도 개체를 지운다.
		SingletonGameObjectBase<ObjectManager>.Instance.DieObject( _owner._UniqueCode );
		
		_owner.SetHp(0);
	}
    
    
    /// <summary>
    /// Heals every living actor marked as a recruit, not only the one that entered. Each one also
    /// gets a sound, a notice and a particle that follows its bone.
    /// </summary>
    void SetRecovery()
    {
        SingletonGameObjectBase<SoundManager>.Instance.Play(RecoveryPondSound.GetSoundPaths()[0], 1.0f, false );

		Actor acActor = null;
		var objects = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
		for(int i = 0; i < objects.Count; i++)
		{
			if(objects[i] == null)
			{
				continue;
			}

            acActor = objects[i];

            // 플레이어인 경우와 동료인 경우로 구분해서 처리 (지금은 일단 동료인 경우만 있음)
            if (GameUtil.IsMarked((int)acActor._ExistType, (int)ExistType.Recruit))
            {
                if ( acActor._IsDie == true )
                {
                    continue;
                }

                // The passive lookups and PassiveExecution use this Player view of the actor.
                Player acPlayer = acActor as Player;

                // 패시브 퍼센트 적용
                float fHp = ((float)_recoveryPond._RecoveryPercent * 0.01f)
                        * (1.0f + (Passive.GetPassiveValue(acPlayer, Passive.ActionType.RestorationHp, Passive.ConditionType.UseRecoveryPond) * 0.01f));

                float fMp = ((float)_recoveryPond._RecoveryPercent * 0.01f)
                        * (1.0f + (Passive.GetPassiveValue(acPlayer, Passive.ActionType.RestorationMp, Passive.ConditionType.UseRecoveryPond) * 0.01f));

				// With a percent of 30, a passive value of 10 and a max HP of 1000, fHp = 0.3 *
				// 1.1 = 0.33, so 330 HP is restored; the int cast truncates any fraction.
				int iHp = (int)(acActor._MaxHp * fHp);
				int iMp = (int)(acActor._MaxMp * fMp);

                acActor.AddHp(iHp, false);
                acActor.AddMp(iMp, true);

                acPlayer.PassiveExecution(Passive.ConditionType.UseRecoveryPond, acPlayer);

                UINotice acUINotice = UINotice.Create(false);
                acUINotice.ShowNotice(UINotice.NoticeMent.Recovery);

                // The Bip001 bone anchors the recovery particle, slightly below the bone.
                var tfBip = GameUtil.FindTransformByName(acActor.transform, "Bip001") as Transform;

                var simpleParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
                             RecoveryPondEffect.GetEffectPaths()[0]
                             , "AssetBundleCacheAutoDelete"
                             , tfBip.transform.position + new Vector3(0.0f, -0.005f ,0.0f)
                             , Quaternion.identity);

                // The particle is parented to ParticleManager rather than the actor, and a
                // TraceObject keeps it following the bone.
                simpleParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;

                var traceObject = simpleParticle._RootObject.GetComponent<TraceObject>() as TraceObject;

                if (traceObject == null)
                {
                    traceObject = simpleParticle._RootObject.AddComponent<TraceObject>();
                }

                if (traceObject != null)
                {
                    // The offset is the particle position minus the bone position at creation,
                    // which is (0, -0.005, 0).
                    traceObject.SetOffset(tfBip, simpleParticle.transform.position - tfBip.position);
                }
            }

            acActor = null;
		}
    }
}

// =----------------------------------------
public class RecoveryPondEmptyState : RecoveryPondBaseState
{
	/// <summary>
	/// Adds no behavior of its own; all of it comes from the base state.
	/// </summary>
	public RecoveryPondEmptyState( StageObjectBase owner ) : base (owner)
	{
	}
}
