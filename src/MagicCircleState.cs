/*
 * Drives a magic-circle summoning cycle as defense object states. Start jumps to OpenWait, which
 * counts up to gate_delay seconds before switching to Open. Open rolls a summon count within the
 * data range under the synced seed, spawns one monster per Update from up to three configured
 * codes, and then switches to Close, which loops back to OpenWait. Destroy plays a particle, a
 * sound and the destroy effect, then removes the object once the effect stops. In party play only
 * the master rolls and spawns; other clients sit in Open doing nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicCircleOpenState : DefenseObjectStateBase
{
    /// <summary>
    /// The target count and the progress toward it. Enter resets progress to 0 on each open.
    /// </summary>
    protected int _summonCount = 0;
    protected int _currentSummonCount = 0;

    /// <summary>
    /// Filled once in the constructor from summon_monster1_code through summon_monster3_code,
    /// skipping any value of 0 or less.
    /// </summary>
    protected List<int> _summonCode = new List<int>();

    private SimpleEffect _StartEffect = null;
    private SimpleEffect _idleEffect = null;

    /// <summary>
    /// Set for non-master party clients, after which Update returns immediately. No code in this
    /// class resets it to false.
    /// </summary>
    private bool _readyOrder = false;

    public MagicCircleOpenState(StageObjectBase owner) : base(owner)
    {
        for (int index = 0 ; index < 3 ; ++index)
        {
            string monKey = "summon_monster" + (index + 1) + "_code";
            int monCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(owner.GetStatDataTableCode(), monKey);
            if (monCode > 0)
            {
                _summonCode.Add(monCode);
            }
        }
    }

    public override void Enter()
    {
        _currentSummonCount = 0;

        int minCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner.GetStatDataTableCode(), "summon_count_min");
        int maxCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner.GetStatDataTableCode(), "summon_count_max");

        // 마스터가 아닐 경우
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false)
        {
            // Non-master clients stop here, before rolling a count or setting up effects.
            _readyOrder = true;
            return;
        }

        // 랜덤 시드 저장
        int curSeed = Random.seed;

        int syncSeed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed();

        // 시드 고정
        Random.seed = syncSeed;

        // Random.Range with ints excludes its upper bound, so the +1 makes maxCount reachable: a
        // min of 2 and max of 4 can give 2, 3 or 4. Restoring the saved seed afterwards leaves the
        // global generator's sequence as it was for other users.
        _summonCount = Random.Range(minCount, maxCount + 1);

        // 시드 복구
        Random.seed = curSeed;

        SetEffect();
    }

    /// <summary>
    /// Creates the special-action effect only when neither it nor the idle effect exists. On later
    /// openings, after the idle effect has been created, this creates nothing.
    /// </summary>
    private void SetEffect()
    {
        _idleEffect = _DefenseObject.GetEffect((int)DefenseObjectActionType.IDLE);
        _StartEffect = _DefenseObject.GetEffect((int)DefenseObjectActionType.SPECIAL_ACTION);

        if (_idleEffect == null && _StartEffect == null)
        {
            _DefenseObject.CreateSimpleEffect((int)DefenseObjectActionType.SPECIAL_ACTION, _owner.transform);
            _StartEffect = _DefenseObject.GetEffect((int)DefenseObjectActionType.SPECIAL_ACTION);
        }
    }

    public override void Update()
    {
        // 마스터가 아닌 클라이언트가 준비 신호를 기다리는 상태일 경우
        if (_readyOrder == true)
        {
            return;
        }

        // Once the start effect has finished, the idle effect replaces it.
        if (_StartEffect != null && !_StartEffect._IsAnimationPlaying)
        {
            _DefenseObject.CreateSimpleEffect((int)DefenseObjectActionType.IDLE, _owner.transform);

            _StartEffect.SelfDestroy();
        }        

        // Spawns one monster per frame. With a count of 3, frames 1 to 3 each spawn and frame 4
        // switches to Close.
        if (_currentSummonCount >= _summonCount)
        {
            _DefenseObject.ChangeState(Constants.ObjectState.StageObjectClose);
        }
        else
        {
            SummonMonster();
        }
    }

    protected void SummonMonster()
    {
        // 시드 저장
        int curSeed = Random.seed;

        int syncSeed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed();

        // 시드 고정
        Random.seed = syncSeed;

        // The index is drawn under the synced seed, then the previous seed is restored.
        int index = Random.Range(0, _summonCode.Count);

        // 시드 복구
        Random.seed = curSeed;
        
        var minion = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster((int)GroupType.Monster, _summonCode[index], _owner.transform.position, _owner.transform.rotation);
        // Marks the spawn as a minion and gives it a vision buff of 100.
        minion._IsMinion = true;
        minion.AddStatusBuffValue(global::ObjectStatusType.Buff_Vision, 100f);

        // 마스터 클라이언트일 경우 소환
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && _readyOrder == false)
        {
            NetProxy.MonsterProxy.Spawn(minion);
        }

        _currentSummonCount++;
    }
}

public class MagicCircleStartState : DefenseObjectStateBase
{
    public MagicCircleStartState(StageObjectBase owner) : base(owner)
    {

    }

    public override void Enter()
    {
        // Passes straight through to OpenWait.
        _DefenseObject.ChangeState(Constants.ObjectState.StageObjectOpenWait);
    }
}

public class MagicCircleIdleState : DefenseObjectStateBase
{
    public MagicCircleIdleState(StageObjectBase owner) : base(owner)
    {

    }

    public override void Enter()
    {

    }
}

public class MagicCircleOpenWaitState : DefenseObjectStateBase
{
    protected float _openGateDelayTime;
    protected float _currentOpenDelayTime;

    public MagicCircleOpenWaitState(StageObjectBase owner) : base(owner)
    {
        // gate_delay is read once, when the state is constructed.
        _openGateDelayTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(owner.GetStatDataTableCode(), "gate_delay");
    }

    public override void Enter()
    {
        _currentOpenDelayTime = 0.0f;
    }

    public override void Update()
    {
        // While all players are dead or a boss sequence is running, the timer does not advance.
        if (SingletonGameObjectBase<ObjectManager>.Instance._IsAllDiePlayer)
        {
            return;
        }

        if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection)
        {
            return;
        }

        // With a delay of 5, the gate opens on the first frame after at least 5 seconds have
        // accumulated.
        if (_currentOpenDelayTime >= _openGateDelayTime)
        {
            _DefenseObject.ChangeState(Constants.ObjectState.StageObjectOpen);
        }
        else
        {
            _currentOpenDelayTime += Time.deltaTime;
        }
    }
}

public class MagicCircleCloseState : DefenseObjectStateBase
{
    public MagicCircleCloseState(StageObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        // Close loops back to OpenWait, so the cycle repeats until the circle is destroyed.
        _DefenseObject.ChangeState(Constants.ObjectState.StageObjectOpenWait);
    }
}

public class MagicCircleDestroyState : DefenseObjectStateBase
{
    private SimpleEffect _destoryEffect = null;

    public MagicCircleDestroyState(StageObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        int effectCode = 567501;
        SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effectCode, "AssetBundleCacheAutoDelete", _owner.transform);
        PlayObjectSound(454202);

        // Unlike the fixed particle, the destroy effect is stored so Update can watch it.
        _DefenseObject.CreateSimpleEffect((int)DefenseObjectActionType.DESTROY, _owner.transform);
        _destoryEffect = _DefenseObject.GetEffect((int)DefenseObjectActionType.DESTROY);
        _DefenseObject.DestroyHpBar();

        // idleEffect 사라지가게 처리
        if (_DefenseObject.GetEffect((int)DefenseObjectActionType.IDLE) != null)
        {
            _DefenseObject.DestroyEffect((int)DefenseObjectActionType.IDLE);
        }
    }

    public override void Update()
    {
        // The object is removed only once a destroy effect exists and has stopped playing.
        if (_destoryEffect != null && _destoryEffect._IsAnimationPlaying == false)
        {
            SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
            // 정상적인 루트로 처리되지 않아서 오브젝트 사라지지 않아 크기 문제 발생 아래처럼 강제 호출
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            // 강제로 지워준다
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);

            // Drops the references to the destroyed owner.
            _owner = null;
            _DefenseObject = null;
        }
    }
}
