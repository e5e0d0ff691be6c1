/*
 * Skill state that spawns minions around the owner from up to two groups. Each group has a code, a
 * count and a radius read from the data table. In default mode, Enter runs the base skill entry,
 * spawns at once and immediately hands over to ActorNextActionThink. With _isCustom set, Enter
 * does nothing and spawning waits for an Attack animation event. In party play only the network
 * master spawns.
 */
using UnityEngine;
using Constants;

/// <summary>
/// 소환수가 나오는 몬스터 스킬
/// </summary>
public class MonsterSkillAction5Base : MonsterSkillStateBase
{
    /// <summary>
    /// Null means not yet loaded. SpawnMinion fills each group from the data table on first use and
    /// reuses the values afterwards.
    /// </summary>
    protected int?      _minionCode     = null;
    protected int?      _spawnCount     = null;
    protected int?      _minionCode2    = null;
    protected int?      _spawnCount2    = null;

    protected bool      _isCustom       = false;
    protected float?    _spawnRadius    = null;
    protected float?    _spawnRadius2    = null;


    public MonsterSkillAction5Base(MonsterRootBase owner) : base(owner) { }

    protected void SpawnMinion()
    {
        bool bSpawnMinion = true;

        if(SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party && false == SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
            bSpawnMinion = false;

        if( bSpawnMinion == false)
            return;

        // Loads only when all three fields of a group are null. A subclass that presets any of
        // them keeps its own values for that group.
        if (_minionCode == null && _spawnCount == null && _spawnRadius == null)
        {
            int buffCode = (int)OBTARIX.DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill0_code");

            float tmp = (float)OBTARIX.DataTable.Instance.GetData(buffCode, "buff1_value");
            // The count is truncated toward zero, so a value of 2.9 spawns 2 minions.
            _spawnCount = (int)tmp;

            _minionCode = (int)OBTARIX.DataTable.Instance.GetData(buffCode, "buff1_code");
            // The scope is scaled by 0.01, so 300 gives a spawn radius of 3.
            _spawnRadius = ((float)OBTARIX.DataTable.Instance.GetData(buffCode, "buff1_scope")) * 0.01f;
        }

        if (_minionCode != null && _spawnCount != null && _spawnRadius != null)
        {
            for (int i = 0; i < _spawnCount; i++)
            {
                MonsterRootBase minion = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, (int)_minionCode, NpcRootBase.GetSpawnPos(_owner, (float)_spawnRadius), _owner.transform.rotation);
                // Each spawned monster is flagged as a minion.
                minion._IsMinion = true;
            }
        }

        if (_minionCode2 == null && _spawnCount2 == null && _spawnRadius2 == null)
        {
            int buffCode = (int)OBTARIX.DataTable.Instance.GetData(_owner._ObjectCode, "monster_skill0_code");

            float tmp = (float)OBTARIX.DataTable.Instance.GetData(buffCode, "buff2_value");
            _spawnCount2 = (int)tmp;

            _minionCode2 = (int)OBTARIX.DataTable.Instance.GetData(buffCode, "buff2_code");
            _spawnRadius2 = ((float)OBTARIX.DataTable.Instance.GetData(buffCode, "buff2_scope")) * 0.01f;
        }

        if (this._minionCode2 != null && this._spawnCount2 != null && this._spawnRadius2 != null)
        {
            for (int i = 0; i < this._spawnCount2; i++)
            {
                MonsterRootBase minion = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, (int)this._minionCode2, NpcRootBase.GetSpawnPos(_owner, (float)this._spawnRadius2), _owner.transform.rotation);
                minion._IsMinion = true;
            }
        }
    }

    public override void Enter()
    {
        // 디폴트 기능일시 기존 로직대로 흘러간다
        if (!_isCustom)
        {
            base.Enter();

            SpawnMinion();
            // Leaves within the same Enter call, so the default spawn skill does not wait for its
            // animation to end.
            _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt) {
        bool bProcess = false;

        // 커스텀 기능일시 공격 프레임 이벤트에서 소환수 생성
        if (_isCustom)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    var animEvt = evt as AnimationEvent;

                    switch (animEvt._AniEventType)
                    {
                        // 소환수 소환
                        case AnimationEventType.Attack:
                            this.SpawnMinion();
                            bProcess = true;
                            break;
                    }

                    break;
            }
        }

        // A handled Attack event skips the base handler, so in custom mode that event spawns
        // minions instead of distributing buffs.
        if (bProcess)
            return true;

        // 그 이외엔 이 이하의 기본 기능 실행
        return base.OnMessage(senderObj, evt);
    }

}
