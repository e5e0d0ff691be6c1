/*
 * Summon skill that spawns up to two groups of minions around the monster. Each group's minion
 * code, count and radius are read from the data table through the monster's skill0 entry. The
 * values are cached in nullable fields after the first read, so later uses reuse them. Non-custom
 * skills spawn in Enter right after the base Enter, while custom ones wait for the attack
 * animation event in OnMessage. In both cases minions spawn only when the monster is not playing
 * by order, and the state then moves on to the next-action decision or to order-ready.
 */
using UnityEngine;
using GameDB;
using NetInstanceObject;

public class ObdeniaMonsterSkillAction5Base : ObdeniaMonsterSkillStateBase
{
    #region protected members

    /// <summary>
    /// Null means not yet loaded; SpawnMinion fills the unnumbered fields from the buff1 columns
    /// and the fields ending in 2 from the buff2 columns.
    /// </summary>
    protected int? _minionCode = null;
    protected int? _spawnCount = null;
    protected int? _minionCode2 = null;
    protected int? _spawnCount2 = null;
    /// <summary>
    /// When true, spawning waits for the attack animation event instead of happening in Enter.
    /// </summary>
    protected bool _isCustom = false;
    protected float? _spawnRadius = null;
    protected float? _spawnRadius2 = null;

    #endregion  // protected members



    public ObdeniaMonsterSkillAction5Base(MonsterRootBase owner)
        : base(owner)
    {
    }

    protected void SpawnMinion()
    {
        // The table is read only when all three values of the group are still null, so values a
        // subclass sets beforehand are kept.
        if (_minionCode == null && _spawnCount == null && _spawnRadius == null)
        {
            int skill_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill0_code");
            float valueType = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_code, "buff1_value");

            // The count comes from a float and is truncated, so 2.9 gives 2 minions; a count of
            // zero or less spawns nothing.
            _spawnCount = (int)valueType;
            _minionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_code, "buff1_code");
            // Scope is scaled by 0.01, so a scope of 300 gives a spawn radius of 3.
            _spawnRadius = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_code, "buff1_scope") * 0.01f;
        }

        if (_minionCode != null && _spawnCount != null && _spawnRadius != null)
        {
            for (int i = 0; i < _spawnCount.Value; ++i)
            {
                // Each minion gets its own spawn position and the owner's rotation, is flagged as
                // a minion, and is then announced through the network proxy.
                Vector3 spawnPos = NpcRootBase.GetSpawnPos(_owner, _spawnRadius.Value);
                MonsterRootBase minion = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _minionCode.Value, spawnPos, _owner.transform.rotation);
                minion._IsMinion = true;
                NetProxy.MonsterProxy.Spawn(minion);
            }
        }

        // The second group repeats the same lazy load and spawn loop using the buff2 columns.
        if (_minionCode2 == null && _spawnCount2 == null && _spawnRadius2 == null)
        {
            int skill_code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill0_code");
            float valueType = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_code, "buff2_value");

            _spawnCount2 = (int)valueType;
            _minionCode2 = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_code, "buff2_code");
            _spawnRadius2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_code, "buff2_scope") * 0.01f;
        }

        if (_minionCode2 != null && _spawnCount2 != null && _spawnRadius2 != null)
        {
            for (int i = 0; i < _spawnCount2.Value; ++i)
            {
                Vector3 spawnPos = NpcRootBase.GetSpawnPos(_owner, _spawnRadius2.Value);
                MonsterRootBase minion = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _minionCode2.Value, spawnPos, _owner.transform.rotation);
                minion._IsMinion = true;
                NetProxy.MonsterProxy.Spawn(minion);
            }
        }
    }



    #region override methods..
    
    public override void Enter()
    {
        // Custom skills skip this path and spawn only when the attack animation event arrives
        // in OnMessage.
        if (!_isCustom)
        {
            // 애니메이션 재생..
            base.Enter();

            // When the owner is playing by order, no minions are spawned and the state just hands
            // over to order-ready.
            if (!_owner.IsPlayingByOrder())
            {
                SpawnMinion();
                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
            }
            else
            {
                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
            }
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isSuccessMsgProcess = false;

        if (_isCustom)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvent = evt as AnimationEvent;

                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            if (!_owner.IsPlayingByOrder())
                            {
                                SpawnMinion();
                                _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
                            }
                            else
                            {
                                _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
                            }

                            isSuccessMsgProcess = true;
                            break;
                    }
                    break;
            }
        }

        if (isSuccessMsgProcess)
        {
            return true;
        }

        // Non-custom skills and unhandled events fall through to the base handler.
        return base.OnMessage(senderObj, evt);
    }
    #endregion  // override methods..
}
