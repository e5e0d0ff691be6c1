/*
 * Base behaviour for props placed on a stage. Awake builds the state machine and the controllers,
 * creates the parts controller through an overridable hook, and sets the force group. Spawn runs
 * once and calls the setup steps in a fixed order: table parameters, states, root scale, mesh
 * loading, nav obstacle and height. It then calls _Spawn for subclass work. State changes and
 * per-frame updates wait until creation completes, and stats come from the hard or easy data row.
 * BeatenEffect shakes the mesh and places hit effects, reusing them through AsyncCreateManager.
 */
using UnityEngine;

using System;

using Shape;
using ClientCommon;
using Drop;
using OBTARIX;

//------------------------------------------------------------------------------------------------------------------------
public class StageObjectBase : ObjectBase
{
    public bool _IsAutoBattleSearch;

    public NavMeshObstacle _NavMeshObstacle { get; protected set; }

    public ePriority _Priority { get; protected set; }

    protected float _heightCorrect = 0;

    protected int _statDataTableCode = 0;   // 쉬움, 어려움에서 오브젝트의 스탯을 따로 관리하기 위해 만들어진것. ObjectTable의 object_data_code의 행의 코드이다.
    public bool _IsShinyEffect;
    public bool _IsCavingObstacle;                        //  모양 깎기  지원 여부.. 현재 오브젝트툴에서 세팅하지 못해서 스크립트에서 직접 켜 줘야 한다.

    public bool _bResetColor = true;

    public bool _isLuckyDayProp;

    /// <summary>
    /// Uses the largest child obstacle chosen by SetNavmeshObstacle, scaled by _Scale; for example,
    /// radius 0.5 at scale 2 gives 1. The value is 0 with no obstacle.
    /// </summary>
    public override float _Radius { get { return _NavMeshObstacle != null ? _NavMeshObstacle.radius * _Scale : 0.0f; } }

    //------------------------------------------------------------------------------------------------------------------------
    public override void SetObjectCode(int code)
    {
        // The code is stored first because both the stat-code lookup and the ment controller read
        // it.
        _ObjectCode = code;
        SetStatDataTableCode();
        _ObjectMentController.Init();
    }

    //------------------------------------------------------------------------------------------------------------------------
    public void SetPriority(ePriority value)
    {
        _Priority = value;
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected void SetStatDataTableCode()
    {
        // Picks the hard or easy stat row for the current mode. If the column is missing, the
        // previous value is kept, which is 0 initially.
        if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
        {
            if (SingletonGameObjectBase<DataTable>.Instance.HasData(_ObjectCode, "hard_object_data_code"))
                _statDataTableCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "hard_object_data_code");
        }
        else
        {
            if (SingletonGameObjectBase<DataTable>.Instance.HasData(_ObjectCode, "easy_object_data_code"))
                _statDataTableCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "easy_object_data_code");
        }
    }

    //------------------------------------------------------------------------------------------------------------------------
    public int GetStatDataTableCode()
    {
        return _statDataTableCode;
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();
                
        // Each object gets its own state machine, and subclasses fill it in InitStateMachine
        // during Spawn.
        _StateMachine = new StateMachine<Constants.ObjectState, object>();

        _StatusRenewal = new ObjectStatusRenewal(this);

        // Virtual hook; SpecialObject swaps in the arena parts controller here.
        SetPartController();

        _ObjectMentController = new ObjectMentController(this);
        _ObjectAudioController = new ObjectAudioController(this);
        _DirectionController = new ObjectDirectionController(this);

        InitInterectionController();

        _IsSpawned = false;

        // ORs in the stage-object flag, keeping any type flags the base Awake set.
        _ObjectType |= Constants.ObjectType.StageObject;

        SetForceGroup();
        SetPriority(ePriority.Low);
        // Two hit-effect slots reused by BeatenEffect: index 0 for critical hits and index 1 for
        // normal ones.
        _beatenEffects = new GameObject[2];
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected virtual void SetPartController()
    {
        _PartsController = new StageObjectPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected override void SetForceGroup()
    {
        _ForceGroup = Constants.ForceGroupType.Object;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public sealed override void Spawn()
    {
        // Runs at most once per object; later calls return at once.
        if (_IsSpawned)
            return;

        _IsSpawned = true;

        // Table parameters are read before states are added, so data such as SpecialObject's buffs
        // exists before any state is entered.
        InitStageObjectParameter();
        InitStateMachine();
        // Root scale is applied before the nav obstacle is chosen, and _Radius multiplies that
        // obstacle's radius by _Scale.
        InitObjectRootComponent();
        _PartsController.SetMeshObject();
        SetNavmeshObstacle(_IsCavingObstacle);

        // Height is corrected only when a positive offset is set.
        if (_heightCorrect > 0)
            CorrectHeight();

        _Spawn();
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected virtual void _Spawn()
    {
        if (_IsPlaySpawnEffect)
        {
            Vector3 screenPos = SingletonBase<CameraManager>.Instance._mainCamera._camera.WorldToViewportPoint(transform.position);

            // Viewport x and y inside 0..1 with positive z mean the point is on screen and in
            // front of the camera. Spawns off screen get no effect.
            if (screenPos.x >= 0 && screenPos.x <= 1 && screenPos.y >= 0 && screenPos.y <= 1 && screenPos.z > 0)
            {
                SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550155, "AssetBundleCacheAutoDelete", transform);

                // The spawn effect removes itself after 2 seconds.
                if (effect != null)
                    effect.SelfDestroy(2f);
            }
        }

        if (_IsShinyEffect)
        {
            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(550156, "AssetBundleCacheAutoDelete", transform);
        }
    }

    //------------------------------------------------------------------------------------------------------------------------
    public virtual void InitStageObjectParameter()
    {
        // HP is set only when the stat row has an hp column. The current HP is then filled from
        // _MaxHp so the object starts full.
        if (SingletonGameObjectBase<DataTable>.Instance.HasData(_statDataTableCode, "hp"))
        {
            SetStatusValue(ObjectStatusType.Total_MaxHP, Convert.ToSingle(SingletonGameObjectBase<DataTable>.Instance.GetData(_statDataTableCode, "hp")));
            _CurrentHp = _MaxHp;
        }
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected override void InitObjectRootComponent()
    {
        // Scale comes from the object's own row, not the stat row.
        _Scale = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(_ObjectCode, "scale");
        transform.localScale = Vector3.one * _Scale;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void InitMeshObjectComponent()
    {
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void ChangeState(Constants.ObjectState stateType, bool isNetProxy = true, params object[] args)
    {
        // The None state is never entered or reported.
        if (stateType == Constants.ObjectState.None)
            return;

        // Unregistered states are ignored without error.
        if (_StateMachine.IsExistKey(stateType))
        {
            // 객체 생성 완료 여부에 따라 이벤트를 처리할지 옮길지 정한다.
            if (!_IsCompleteCreate)
                _StateMachine.SetNextState(stateType, args);
            else
                _StateMachine.ChangeState(stateType, args);

            // The proxy is told even when the switch was only queued.
            if (isNetProxy)
                NetProxy.ObjectProxy.State(this);
        }
        else
        {
        }
    }

    //------------------------------------------------------------------------------------------------------------------------
    protected virtual void Update()
    {
        // Nothing updates until creation completes, which is also when ChangeState stops
        // deferring.
        if (!_IsCompleteCreate)
            return;

        if (_MoveController != null)
            _MoveController.ManualUpdate();
        
        _StateMachine.Update();

        _ObjectMentController.HandleUpdate();
        _ObjectAudioController.HandleUpdate();
        _PartsController.HandleUpdate();

        _DirectionController.HandleUpdate();
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void RefreshHpBar()
    {
    }

    //------------------------------------------------------------------------------------------------------------------------
    public virtual void SetNavmeshObstacle(bool bCarve = false)
    {
        // Keeps the child obstacle with the largest radius; an obstacle chosen by an earlier call
        // stays unless a larger one is found. Carving is set on every obstacle found, not just the
        // kept one.
        NavMeshObstacle[] obs = this.transform.GetComponentsInChildren<NavMeshObstacle>();
        for (int i = 0; i < obs.Length; i++)
        {
            if (_NavMeshObstacle != null)
            {
                if (obs[i].radius > _NavMeshObstacle.radius)
                    _NavMeshObstacle = obs[i];
            }
            else
                _NavMeshObstacle = obs[i];

            obs[i].carving = bCarve;
        }
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override void BeatenEffect(BuffEvent buffEvent, bool isCritical = false)
    {
        switch (buffEvent._BuffEventType)
        {
            case BuffEventType.Damage:
            case BuffEventType.ProjectileDamage:
                // No shake while this type is being cached or when the object carves the navmesh.
                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && !_IsCavingObstacle)
                    ShakeSupporter.Shake(_PartsController._MeshObject, SingletonGameObjectBase<FieldPlayManager>.Instance._TotalShakeTime_Normal, SingletonGameObjectBase<FieldPlayManager>.Instance._MaxShakeDelta_Normal, SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeTick_Normal, SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeType_Normal, ShakeSupporter.VerticalAxis.Z, false);

                DamageEvent damagEvent = buffEvent as DamageEvent;

                if (damagEvent == null)
                    return;

                Vector3 direction = new Vector3(0, 0, 0);

                // The hit direction runs from the hit point, or else from the attacker, toward
                // this object.
                if (damagEvent._TargetPos.HasValue)
                    direction = (this.transform.position - damagEvent._TargetPos.Value).normalized;
                else if (damagEvent._Owner != null)
                    direction = (this.transform.position - damagEvent._Owner.transform.position).normalized;

                // When the hit comes from the object's own position, the direction falls back to
                // straight behind the object.
                if (direction == Vector3.zero)
                    direction = -transform.forward;

                // Flattened to the horizontal so fromTo only turns around the up axis.
                direction.y = 0;
                direction.Normalize();
                Quaternion fromTo = Quaternion.LookRotation(direction, transform.up);

                switch (damagEvent._Direction)
                {
                    case ProgressDirection.RightToLeft: direction = fromTo * Quaternion.Euler(new Vector3(0, -45, 0)) * Vector3.forward; break;
                    case ProgressDirection.LeftToRight: direction = fromTo * Quaternion.Euler(new Vector3(0, 45, 0)) * Vector3.forward; break;
                }

                int pathKey = 0;
                int hitEffectIndex = 0;
                // Critical hits use slot 0 and the critical effect key; other hits use slot 1.
                if(isCritical)
                {
                    pathKey = 550119;
                    hitEffectIndex = 0;
                }
                else
                {
                    pathKey = 550117;
                    hitEffectIndex = 1;
                }

                Vector3 pos = this.transform.position;
                // Moves the effect 0.008 units (1 × 0.01 × 0.8) back along fromTo, toward the hit
                // source, and lifts it 0.009.
                pos += fromTo * Vector3.back * 1f * 0.01f * 0.8f;
                pos.y += 0.009f;

                // While this type is being cached, the effect is placed far below the stage.
                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
                    pos = new Vector3(0, -100, 0);

                // An effect already created in this slot is reset to the new position instead of
                // being created again.
                if(_beatenEffects[hitEffectIndex] != null)
                {
                    SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(_beatenEffects[hitEffectIndex], pos);
                }
                else
                {
                    SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect(this, hitEffectIndex, pathKey, "AssetBundleCacheAutoDelete", pos);
                }
                break;
        }        
    }

    //------------------------------------------------------------------------------------------------------------------------
    public override int GetBeatenEffectPathKey(string hitTypeName, DamageEvent damageEvent = null)
    {
        int pathKey = 0;

        // Hit effect
        switch (hitTypeName.ToLower())
        {
            case "normal_001":
                pathKey = 550116;
                break;
            case "sword_001":
                {
                    // A sword hit with no damage event leaves the key at 0 and falls back to the
                    // base lookup.
                    if (null == damageEvent)
                        break;

                    switch (damageEvent._Direction)
                    {
                        case ProgressDirection.None:
                        case ProgressDirection.RightToLeft: pathKey = 550121; break;
                        case ProgressDirection.LeftToRight: pathKey = 550121; break;
                    }
                    break;
                }
        }

        // Unmatched names defer to the base class.
        if (pathKey == 0)
            return base.GetBeatenEffectPathKey(hitTypeName, damageEvent);

        return pathKey;
    }

    //------------------------------------------------------------------------------------------------------------------------
    public virtual void Drop()
    {
        // Drops an HP bubble only in the field scene or during test play.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ||
            SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test)
            SingletonGameObjectBase<ItemDropManager>.Instance.Drop(this, DropOption.HpBubble);
    }

    //------------------------------------------------------------------------------------------------------------------------
    public void CorrectHeight()
    {
        NavMeshHit hit;
        // Searches within 0.1 units of the current position. With no navmesh nearby, the height is
        // left unchanged.
        if (NavMesh.SamplePosition(transform.position, out hit, 0.1f, NavMesh.AllAreas))
        {
            transform.position = new Vector3(transform.position.x, hit.position.y + _heightCorrect, transform.position.z);
        }
    }
}
