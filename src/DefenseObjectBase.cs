/*
 * Provides the base for stage objects that must be defended. It keeps three per-action arrays,
 * indexed by DefenseObjectActionType: effect keys, animation names and the live effect instances.
 * Awake sizes each array to MAX unless a subclass has already assigned it. Damage comes in through
 * TakeBuff or TakeDamage, which subtract the event's break power from HP, play the hit sound, show
 * the beaten effect and report HP as a percentage. On spawn the object builds its HP bar.
 * InitStateMachine wires up idle, damaged and destroy states and enters idle.
 * InitMeshObjectComponent needs a mesh object before it can set the damage sound key and attach an
 * animation controller.
 */
using UnityEngine;
using Constants;
using UICommon;

public class DefenseObjectBase : StageObjectBase, IShatteringObject
{
    /// <summary>
    /// HpBar
    /// </summary>
    protected UICtnHpBarDefenseObjectBase _UIHpbar;

    #region Field
    /// <summary>
    /// Effect 경로
    /// </summary>
    protected int[] _EffectPathKey;

    /// <summary>
    /// Ani 경로
    /// </summary>
    protected string[] _AnimaionPathKey;

    /// <summary>
    /// 각종 임시 이펙트
    /// </summary>
    protected SimpleEffect[] _SimpleEffect;
    #endregion

    /// <summary>
    /// 피격 반경
    /// </summary>
    protected float _HitRadius;
    /// <summary>
    /// The hit radius reported to other systems is whatever _HitRadius holds, which is 0 until a
    /// subclass sets it (the daily dungeon object sets it after spawning).
    /// </summary>
    public override float _Radius { get { return _HitRadius; } }

    /// <summary>
    /// Returns a fixed key. InitMeshObjectComponent copies it into _damageSoundPathKey, which
    /// TakeDamage and the damaged state both play.
    /// </summary>
    public static int GetDamageSoundPathKey() { return 454216; }

    #region Method
    /// <summary>
    /// Clearing the reference after destroying the named UI container makes repeated calls no-ops
    /// and lets CreateHpBar build a new bar later.
    /// </summary>
    public void DestroyHpBar()
    {
        if (_UIHpbar != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_UIHpbar._name);
            _UIHpbar = null;
        }
    }

    /// <summary>
    /// 이펙트 키값 얻기
    /// </summary>
    public int GetEffectKey(int actionType)
    {
        // Each per-action accessor starts with this range check, so an index below IDLE or at or
        // above MAX returns a neutral value instead of indexing out of range.
        if (actionType < (int)DefenseObjectActionType.IDLE || actionType >= (int)DefenseObjectActionType.MAX)
        {
            return 0;
        }

        // After Awake the array holds MAX zeros, so an action with no key returns 0. A subclass
        // that replaces the array must give it at least MAX entries, or this index throws.
        if (_EffectPathKey != null)
        {
            return _EffectPathKey[actionType];
        }

        return 0;
    }

    /// <summary>
    /// 애니메이션 키값 얻기
    /// </summary>
    public string GetAnimationKey(int aniType)
    {
        if (aniType < (int)DefenseObjectActionType.IDLE || aniType >= (int)DefenseObjectActionType.MAX)
        {
            return string.Empty;
        }

        // A missing array and an empty slot both come back as an empty string, so callers always
        // get a non-null string.
        if (_AnimaionPathKey == null || _AnimaionPathKey[aniType] == null)
        {
            return string.Empty;
        }

        return _AnimaionPathKey[aniType];
    }

    /// <summary>
    /// 이펙트 생성
    /// </summary>
    public bool CreateSimpleEffect(int actionType, Transform pos)
    {
        if (actionType < (int)DefenseObjectActionType.IDLE || actionType >= (int)DefenseObjectActionType.MAX)
        {
            return false;
        }

        // Nothing is created until Awake has allocated the array. Any existing effect in the slot
        // is destroyed first, so each action holds at most one live effect.
        if (_SimpleEffect != null)
        {
            if (_SimpleEffect[actionType] != null)
            {
                DestroyEffect(actionType);
            }

            // Returns true even if EffectManager hands back null. Callers such as the destroy
            // states therefore read the result back through GetEffect and check it for null.
            _SimpleEffect[actionType] = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(GetEffectKey(actionType), "AssetBundleCacheAutoDelete", pos);

            if (_SimpleEffect[actionType] != null)
            {
                AnimationControllerBase aniCtrl = _SimpleEffect[actionType].GetComponent<AnimationControllerBase>();
                if (aniCtrl != null)
                {
                    // Binds the effect's own animation controller to this object as its owner.
                    aniCtrl.Initialize(this, string.Empty, string.Empty);
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// 이펙트 제거
    /// </summary>
    public bool DestroyEffect(int actionType)
    {
        if (actionType < (int)DefenseObjectActionType.IDLE || actionType >= (int)DefenseObjectActionType.MAX)
        {
            return false;
        }

        if (_SimpleEffect != null)
        {
            // An empty slot counts as already destroyed and reports success.
            if (_SimpleEffect[actionType] == null)
            {
                return true;
            }

            // The slot is nulled after SelfDestroy so GetEffect stops returning the effect and
            // CreateSimpleEffect will not destroy it a second time.
            _SimpleEffect[actionType].SelfDestroy();
            _SimpleEffect[actionType] = null;

            return true;
        }

        return false;
    }

    /// <summary>
    /// 이펙트 얻기
    /// </summary>
    public SimpleEffect GetEffect(int actionType)
    {
        if (actionType < (int)DefenseObjectActionType.IDLE || actionType >= (int)DefenseObjectActionType.MAX)
        {
            return null;
        }

        if (_SimpleEffect == null || _SimpleEffect[actionType] == null)
        {
            return null;
        }

        return _SimpleEffect[actionType];
    }
    #endregion

    #region Event Handler
    /// <summary>
    /// Only DamageEvent buffs have any effect here, and they always show the hit effect. No Buff
    /// instance is ever returned.
    /// </summary>
    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        DamageEvent damageEvent = buffEvent as DamageEvent;
        if (damageEvent != null)
        {
            TakeDamage(damageEvent, true);
        }

        return null;
    }

    /// <summary>
    /// 데미지 처리
    /// </summary>
    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        DamageEvent damageEvent = buffEvent as DamageEvent;
        if (damageEvent == null)
        {
            return;
        }

        // HP drops by the event's _ObjectBreakPower. The second argument is true only when the
        // event is also a NetBuffEvent.
        AddHp(-damageEvent._ObjectBreakPower, (buffEvent as NetBuffEvent) != null);
        PlayHitSound(_damageSoundPathKey);

        if (effect == true)
        {
            BeatenEffect(damageEvent, false);
        }

        if (IsDefenseObject())
        {
            // Reports current HP as a whole percentage of max HP, truncated by the int cast, to
            // the stage playing info.
            SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateDefenseObjectCurHp((int)((_CurrentHp / _MaxHp) * 100), true);
        }
    }
    #endregion

    public override void RefreshHpBar()
    {
        if (_UIHpbar != null)
        {
            _UIHpbar.Refresh();
        }
    }

    /// <summary>
    /// Keeps at most one bar. The data-table value hpbar_type for _ObjectCode selects the Common or
    /// Party bar, placed height units up. Any other value leaves _UIHpbar null.
    /// </summary>
    public virtual void CreateHpBar(float height, float scale)
    {
        if (_UIHpbar != null)
        {
            return;
        }

        int hpbarType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "hpbar_type");

        switch (hpbarType)
        {
            case (int)Constants.HpbarType.Common: _UIHpbar = UICtnHpBarDefenseObject.Create(this, new Vector3(0, height, 0), scale); break;
            case (int)Constants.HpbarType.Party: _UIHpbar = UICtnHpBarDefenseObjectAlliance.Create(this, new Vector3(0, height, 0), scale); break;
        }
    }

    #region UnityEngine
    /// <summary>
    /// Allocates only arrays that are still null, so values a subclass assigned before base.Awake
    /// survive. A subclass that assigns after base.Awake replaces these arrays.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if (_EffectPathKey == null)
        {
            _EffectPathKey = new int[(int)DefenseObjectActionType.MAX];
        }

        if (_AnimaionPathKey == null)
        {
            _AnimaionPathKey = new string[(int)DefenseObjectActionType.MAX];
        }

        if (_SimpleEffect == null)
        {
            _SimpleEffect = new SimpleEffect[(int)DefenseObjectActionType.MAX];
        }
    }

    /// <summary>
    /// Registers the shared global state and the three defense states, then switches to idle, so
    /// the states must be added before ChangeState.
    /// </summary>
    public override void InitStateMachine()
    {
        StageObjectGlobalStateBase globalState = new StageObjectGlobalStateBase(this);
        _StateMachine.SetGlobalState(globalState);

        DefenseObjectIdleState dfObjectIdle = new DefenseObjectIdleState(this);
        _StateMachine.AddState(ObjectState.StageObjectIdle, dfObjectIdle);

        DefenseObjectDamegedState dfObjectDamaged = new DefenseObjectDamegedState(this);
        _StateMachine.AddState(ObjectState.StageObjectDamaged, dfObjectDamaged);

        DefenseObjectDestroyState dfObjectDie = new DefenseObjectDestroyState(this);
        _StateMachine.AddState(ObjectState.StageObjectDestroy, dfObjectDie);

        ChangeState(ObjectState.StageObjectIdle, true);
    }

    /// <summary>
    /// Without a mesh object this returns before setting the damage sound key or the animation
    /// controller, and both stay unset.
    /// </summary>
    public override void InitMeshObjectComponent()
    {
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        _damageSoundPathKey = GetDamageSoundPathKey();

        // Reuses a StageObjectAniController already on the mesh and adds one only if none exists.
        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }
    }

    /// <summary>
    /// Spawn 처리
    /// </summary>
    protected override void _Spawn()
    {
        // Runs the base spawn first, then builds the HP bar from _Height and _Scale. An override
        // can therefore set _Height before calling this.
        base._Spawn();

        CreateHpBar(_Height, _Scale);
    }
    #endregion
}
