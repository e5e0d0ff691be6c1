using UnityEngine;
using Constants;

/// <summary> 항아리 상태 기본 </summary>
public class PotStateBase : StageObjectStateBase
{
    #region ------------------------------------- Variables

    /// <summary> 항아리 오브젝트 </summary>
    protected Pot _pot;

    #endregion

    #region -------------------------------------  Functions

    /// <summary> 생성자 </summary>
    public PotStateBase(StageObjectBase owner) : base(owner)
    {
        // _pot is null if the owner is not a Pot. The destroy state reads from it without a check.
        _pot = owner as Pot;
    }

    #endregion // Functions
}

/// <summary> 항아리 전역 상태 </summary>
public class PotGlobalState : StageObjectGlobalStateBase
{
    #region -------------------------------------  Functions

    /// <summary> 생성자 </summary>
    public PotGlobalState(StageObjectBase owner) : base(owner)
    { }

    /// <summary> 갱신 </summary>
    public override void Update()
    {
    }
    #endregion // Functions
}

/// <summary> 항아리 기본 상태 </summary>
public class PotIdleState : PotStateBase
{
    #region -------------------------------------  Functions

    /// <summary> 생성자 </summary>
    public PotIdleState(StageObjectBase owner) : base(owner)
    {
    }

    #endregion // Functions
}

/// <summary> 항아리 피격 상태 </summary>
public class PotDamegedState : PotStateBase
{
    #region -------------------------------------  Functions

    /// <summary> 생성자 </summary>
    public PotDamegedState(StageObjectBase owner) : base(owner)
    { }

    /// <summary> 설정 </summary>
    public override void Enter()
    {
        // Clamp holds the last frame, so _IsPlaying turns false once the clip ends and Update
        // returns the pot to idle.
        _owner._AnimationController.Play("clash_obj_ani", WrapMode.Clamp);
    }

    /// <summary> 갱신 </summary>
    public override void Update()
    {
        if(_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(ObjectState.StageObjectIdle);
        }
    }

    /// <summary> 해제 </summary>
    public override void Leave()
    {
    }

    #endregion // Functions
}

/// <summary> 항아리 파괴 상태 </summary>
public class PotDestroyState : PotStateBase
{
    #region ------------------------------------- Variables

    /// <summary> 파괴 이펙트 </summary>
    protected SimpleEffect _destroyEffect;

    /// <summary> 남은 이펙트 시간 </summary>
    protected float _lifeTime;

    #endregion

    #region -------------------------------------  Functions

    /// <summary> 생성자 </summary>
    public PotDestroyState(StageObjectBase owner) : base(owner)
    {
        _pot = owner as Pot;
    }

    /// <summary> 설정 </summary>
    public override void Enter()
    {
        // 0. 부품 흔들림 중지
        if(_owner._PartsController != null)
        {
            // Shaking is stopped before the mesh is hidden so it does not keep moving the hidden
            // parts.
            ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
        }

        // 1. 철거
        _owner.Drop();

        // 5. 비주얼 숨김
        if(_owner._PartsController != null)
        {
            _owner._PartsController.SetVisible(false);
        }

        // 6. 파괴 이펙트 재생
        var fullPathKey = _pot._CrashEffectFullPathKey;

        // The effect is parented to the pot, so it lives only as long as the pot object does.
        _destroyEffect = EffectManager.Instance.CreateEffect(
                                                    fullPathKey,
                                                    "AssetBundleCacheAutoDelete",
                                                    _owner.transform);

        //23415 이펙트 종료때까지 기다렸다 제거.
        {
            ParticleSystem[] pss = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];

            // The longest particle start lifetime sets how long the pot waits before removal.
            for (int i = 0; i < pss.Length; i++)
            {
                if (_lifeTime < pss[i].startLifetime)
                {
                    _lifeTime = pss[i].startLifetime;
                }
            }

        }


        // 7. 파괴 사운드 재생
        PlayObjectSound(454217);

        // 8. 준비된 오브젝트 삭제
        ObjectManager.Instance.DieObject(_owner._UniqueCode);

    }

    /// <summary> 갱신 </summary>
    public override void Update()
    {
        _lifeTime -= Time.deltaTime;

        // The pot is destroyed once the effect is gone, its particles have stopped, or the longest
        // lifetime has run out.
        if(_destroyEffect == null)
        {
            ObjectManager.Instance.RemoveDieObject(_owner._UniqueCode);
            ResourceManager.Instance.DestroyObject(_owner.gameObject);
        }
        //23415 이펙트가 없거나 남아 있는 이펙트를 다 재생했으면 제거
        else if (_destroyEffect._ParticleController.IsAlive == false || _lifeTime <= 0)
        {
            ObjectManager.Instance.RemoveDieObject(_owner._UniqueCode);
            ResourceManager.Instance.DestroyObject(_owner.gameObject);
        }
    }

    /// <summary> 해제 </summary>
    public override void Leave()
    {
    }

    #endregion // Functions
}
