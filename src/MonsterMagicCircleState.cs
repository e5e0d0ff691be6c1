/*
 * Adds states for MonsterMagicCircleBase owners that repeat the magic-circle cycle but are timed
 * by animation lengths and marked by particles. Start plays the START animation once with a
 * particle and switches to Open after the returned duration; leaving Start begins the looping IDLE
 * animation and particle. OpenWait waits for gate_delay. Open rolls a summon count under the
 * synced seed and spawns one monster per frame with a spawn particle at each, then Close loops
 * back to OpenWait. In the daily dungeon, or in test play with a dungeon code, a summon may be
 * swapped for its elite version. Destroy plays the destroy animation and particle, then kills the
 * object once the duration has elapsed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterMagicCircleStateBase : StageObjectStateBase
{ 
    /// <summary>
    /// Null when the owner is not a MonsterMagicCircleBase.
    /// </summary>
    protected MonsterMagicCircleBase _magicCircle;

    public MonsterMagicCircleStateBase(StageObjectBase owner) : base(owner)
    {
        _magicCircle = owner as MonsterMagicCircleBase;
    }
}

public class MagicCircleNumberIdleState : MonsterMagicCircleStateBase
{
    public MagicCircleNumberIdleState(StageObjectBase owner) : base(owner)
    {

    }

    public override void Enter()
    {

    }
}

public class MagicCircleNumberStartState : MonsterMagicCircleStateBase
{
    /// <summary>
    /// Seconds remaining on the START animation, taken from the length that Play returns.
    /// </summary>
    float _AniTime = 0.0f;

    public MagicCircleNumberStartState(StageObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        _AniTime = _magicCircle._AnimationController.Play(_magicCircle.GetAnimationKey((int)eMagicCircleEffectType.START), WrapMode.Once);

        _magicCircle.CreateParticle((int)eMagicCircleEffectType.START, _owner.transform);
    }

    public override void Update()
    {
        // If Play returns 1.2, Open begins after about 1.2 seconds. A value of 0 or less switches
        // on the first Update.
        if (_AniTime > 0.0f)
        {
            _AniTime -= Time.deltaTime;
        }
        else
        {
            _magicCircle.ChangeState(Constants.ObjectState.StageObjectOpen);
        }
    }

    /// <summary>
    /// Runs on every exit from Start, so the looping idle animation and idle particle begin
    /// whichever state comes next.
    /// </summary>
    public override void Leave()
    {
        _magicCircle._AnimationController.Play(_magicCircle.GetAnimationKey((int)eMagicCircleEffectType.IDLE), WrapMode.Loop);

        _magicCircle.CreateParticle((int)eMagicCircleEffectType.IDLE, _owner.transform);
    }
}

public class MagicCircleNumberOpenWaitState : MonsterMagicCircleStateBase
{
    protected float _openGateDelayTime;
    protected float _currentOpenDelayTime;

    public MagicCircleNumberOpenWaitState(StageObjectBase owner) : base(owner)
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

        if (_currentOpenDelayTime >= _openGateDelayTime)
        {
            _magicCircle.ChangeState(Constants.ObjectState.StageObjectOpen);
        }
        else
        {
            _currentOpenDelayTime += Time.deltaTime;
        }
    }
}

public class MagicCircleNumberOpenState : MonsterMagicCircleStateBase
{
    protected int _summonCount = 0;
    protected int _currentSummonCount = 0;

    protected List<int> _summonCode = new List<int>();

    /// <summary>
    /// Set for non-master party clients, after which Update returns immediately. No code in this
    /// class resets it to false.
    /// </summary>
    private bool _readyOrder = false;

    public MagicCircleNumberOpenState(StageObjectBase owner) : base(owner)
    {
        // Reads summon_monster1_code through summon_monster3_code and keeps only positive codes.
        for (int index = 0; index < 3; ++index)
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
            _readyOrder = true;
            return;
        }

        // 랜덤 시드 저장
        int curSeed = Random.seed;

        int syncSeed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed();

        // 시드 고정
        Random.seed = syncSeed;

        // The +1 makes maxCount reachable, since Random.Range with ints excludes its upper bound.
        _summonCount = Random.Range(minCount, maxCount + 1);

        // 시드 복구
        Random.seed = curSeed;
    }

    /// <summary>
    /// Places the spawn particle at the given transform, which is the new minion's.
    /// </summary>
    private void CreateEffect(Transform pos)
    {
        _magicCircle.CreateParticle((int)eMagicCircleEffectType.SPWAN, pos);
    }

    public override void Update()
    {
        // 마스터가 아닌 클라이언트가 준비 신호를 기다리는 상태일 경우
        if (_readyOrder == true)
        {
            return;
        }

        // Spawns one monster per frame until the rolled count is reached, then switches to Close.
        if (_currentSummonCount >= _summonCount)
        {
            _magicCircle.ChangeState(Constants.ObjectState.StageObjectClose);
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
        int minionCode = _summonCode[index];

        // Elite swapping applies in the daily dungeon scene, or in test play when the dungeon
        // table's DungeonCode is 0 or more.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeDailyDungeon ||
           (SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test && SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.DungeonCode >= 0))
        {
            // 일반 / 정예 몬스터에 대한 몬스터 코드 치환 처리
            int normalCode = 0;
            int eliteCode = 0;
            int sizeType = 0;
            int randomRate = 0;

            // Missing table keys leave eliteCode and sizeType at 0, which skips the swap below.
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(minionCode, "elite_monster_code"))
            {
                eliteCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(minionCode, "elite_monster_code");
            }

            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(minionCode, "size_type"))
            {
                sizeType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(minionCode, "size_type");
            }

            // 정예가 아니라면 몬스터 일반 / 정예에 대한 정예 확률 연산 처리
            if (sizeType > 0 && eliteCode > 0)
            {
                // This roll uses the restored, non-synced generator. Range(0, 100) gives 0 to 99
                // and the test is less-than-or-equal, so a rate of 30 matches 31 of the 100
                // values. The rate is looked up by sizeType - 1, so size type 1 uses the first
                // entry.
                randomRate = Random.Range(0, 100);
                if (randomRate <= SingletonGameObjectBase<ModeDailyDungeonManager>.Instance.TableData.MonsterEliteChangeRate[sizeType - 1])
                {
                    minionCode = eliteCode;
                }
            }
        }

        // Spawns the original or the swapped code at the circle's position and rotation.
        var minion = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster((int)GroupType.Monster, minionCode, _owner.transform.position, _owner.transform.rotation);
        minion._IsMinion = true;
        minion.AddStatusBuffValue(global::ObjectStatusType.Buff_Vision, 100f);

        // 마스터 클라이언트일 경우 소환
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && _readyOrder == false)
        {
            NetProxy.MonsterProxy.Spawn(minion);
        }

        _currentSummonCount++;

        // The spawn particle is created after the count increment, at the minion's transform.
        CreateEffect(minion.transform);
    }
}

public class MagicCircleNumberCloseState : MonsterMagicCircleStateBase
{
    public MagicCircleNumberCloseState(StageObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        // Close loops back to OpenWait, so summoning repeats until the circle is destroyed.
        _magicCircle.ChangeState(Constants.ObjectState.StageObjectOpenWait);
    }
}

public class MagicCircleNumberDestroyState : MonsterMagicCircleStateBase
{
    float _AniTime = 0.0f;

    public MagicCircleNumberDestroyState(StageObjectBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        // Plays the animation at index 2 once, and its returned length sets when Die runs.
        _AniTime = _magicCircle._AnimationController.Play(_magicCircle.GetAnimationKey(2), WrapMode.Once);
        _magicCircle.CreateParticle((int)eMagicCircleEffectType.DESTROY, _owner.transform);

        PlayObjectSound(454202);

        _magicCircle.DestroyHpBar();
        // The idle particle is removed so it does not outlive the circle.
        _magicCircle.DestroyIdleParticle();
    }

    private void Die()
    {
        SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
    }

    public override void Update()
    {
        // Counts down the animation length, then calls Die on every Update after it reaches 0 or
        // below.
        if (_AniTime > 0.0f)
        {
            _AniTime -= Time.deltaTime;
        }
        else
        {
            Die();
        }
    }
}
