using UnityEngine;
using OBTARIX;
using Constants;

/// <summary> 항아리 가구 사운드 </summary>
public class PotSound
{
    /// <summary> 소리 연주 </summary>
    private static int[] _soundPaths = null;

    /// <summary> 사운드 설정 </summary>
    private static void SetSounds()
    {
        if(_soundPaths == null)
        {
            // 0. 연주 소리는 기본 조각이랑 동일합니다.
            _soundPaths = new int[1] { 454217 };
        }
    }

    /// <summary> 사운드 목록 </summary>
    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

/// <summary> 항아리 가구 이펙트 </summary>
public class PotEffect
{
    /// <summary> 부숴진 효과 </summary>
    private static int[] _effectPaths = null;

    /// <summary> 효과 설정 </summary>
    private static void SetEffects()
    {
        if(_effectPaths == null)
        {
            _effectPaths = new int[1] { 566303 };
        }
    }

    /// <summary> 효과 목록 </summary>
    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}

/// <summary> 항아리 01 </summary>
public class Pot : StageObjectBase, IShatteringObject
{
    #region -------------------------------------  Functions

    /// <summary> 파괴 효과 </summary>
    public int _CrashEffectFullPathKey { get; protected set; }

    /// <summary> Awake </summary>
    protected override void Awake()
    {
        base.Awake();

        // Subclasses call base.Awake first and then overwrite this key with their own crash
        // effect.
        _CrashEffectFullPathKey = 566303;
    }

    /// <summary> 상태 설정 </summary>
    public override void InitStateMachine()
    {
        // 0. 전역 상태
        PotGlobalState globalState = new PotGlobalState(this);
        _StateMachine.SetGlobalState(globalState);

        // 1. 기본 상태
        // 2. 피격 상태
        // 3. 파괴 상태
        PotIdleState idleState = new PotIdleState(this);
        _StateMachine.AddState(ObjectState.StageObjectIdle, idleState);

        PotDamegedState damegedState = new PotDamegedState(this);
        _StateMachine.AddState(ObjectState.StageObjectDamaged, damegedState);

        PotDestroyState destroyState = new PotDestroyState(this);
        _StateMachine.AddState(ObjectState.StageObjectDestroy, destroyState);

        // 4. 초기 상태 설정
        ChangeState(ObjectState.StageObjectIdle);
    }

    /// <summary> 오브젝트 컴포넌트 설정 </summary>
    public override void InitMeshObjectComponent()
    {
        // 0. 부품 컨트롤 및 메쉬 오브젝트 확인
        if(_PartsController._MeshObject == null)
        {
            return;
        }

        // 1. 피격 사운드
        _damageSoundPathKey = GetDamageSoundPathKey();

        // 2. 애니 컨트롤러
        _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();
        if(_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
        }

        // The animation controller is reused if already attached, so repeated init does not stack
        // components.
        _AnimationController.Initialize(this, string.Empty, "Effects/" + "Background/clash_obj/");
    }

    /// <summary>
    /// Pots play no hit sound. Their break sound is played separately in the destroy state.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        // 0. 항아리류는 공격 시 소리 없음.
        // 1. 파괴될 때 소리는 따로 나까 등록 필요 없음.
        return 0;
    }

    /// <summary> 버프 처리 설정 </summary>
    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        // 0. 피격 이벤트가 들어 왔는 지 체크
        // 1. 피격 처리 (실질적인 처리는 이곳에서 수행되지 않음, 클라이언트에서 판단해서 서버로 직접 보냄.
        //               클라이언트에서 판단하긴 하지만 클라이언트에서는 이펙트 처리만 하는 정도로.)
        DamageEvent damageEvent = buffEvent as DamageEvent;
        if(damageEvent != null)
        {
            TakeDamage(damageEvent);
        }
        return null;
    }
    /// <summary> 데미지 계산 </summary>
    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        // 0. 피격 이벤트가 들어 왔는 지 체크
        DamageEvent damageEvent = buffEvent as DamageEvent;
        if(damageEvent == null)
        {
            return;
        }

        // 1. hp 감소
        {
            // Break power, not damage, lowers the pot's HP. The flag marks whether the damage
            // arrived over the network.
            AddHp(-damageEvent._ObjectBreakPower, (buffEvent is NetDamageEvent));
        }

        // 2. 타격 소리
        PlayHitSound(_damageSoundPathKey);

        // 3. 이펙트
        if(effect == true)
        {
            BeatenEffect(damageEvent, false);
        }
    }

    #endregion // Functions
}
