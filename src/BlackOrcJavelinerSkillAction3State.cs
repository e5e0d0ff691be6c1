/*
 * Runs the minion-summoning skill. StartSkillAnimation reads and caches the minion monster code
 * the first time, then plays the skill animation once. On the animation's Attack event, two
 * minions spawn ahead of the owner at ±45 degrees, just outside its radius. Owners flagged
 * BossNetworked also get two more behind them. SpawnMinion snaps each position to the nav mesh
 * when possible and marks the new monster as a minion.
 */
using UnityEngine;
using ClientCommon;
using OBTARIX;

/// <summary>
/// : [미니언 생성] Skill 상태<br/>
/// : MonsterAttack01State
/// </summary>
public class BlackOrcJavelinerSkillAction3State : MonsterSkillStateBase
{
    /// <summary>
    /// This is nullable so the code is read only once. It is looked up from skill 3's code and then
    /// from that skill's buff1_code column.
    /// </summary>
    protected int? _minionCode = null;

    public BlackOrcJavelinerSkillAction3State(MonsterRootBase owner) : base(owner) { }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        if (_minionCode == null)
        {
            int skillCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill3_code");
            _minionCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "buff1_code");
        }

        // 스킬 애니메이션 재생
        _owner._AnimationController.Play(GetSkillAnimationName(), WrapMode.Once);
    }
    
    #region [State member]
    /// <summary>
    /// : 구조문의 값에 해당하는 메시지(이벤트)를 받을때 호출<br/>
    /// : MonsterNormalStateBase
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool commonResult = false;

        switch (evt._commonEventType)
        {
            // 애니메이션 이벤트 처리
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvent = evt as AnimationEvent;
                    switch (animationEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            // 몬스터 생성
                            Vector3 Pos = _owner.transform.position + _owner.transform.rotation * Quaternion.Euler(Vector3.up * -45.0f) * Vector3.forward * (_owner._Radius + 0.01f);
                            SpawnMinion(Pos);

                            // 몬스터 생성
                            Pos = _owner.transform.position + _owner.transform.rotation * Quaternion.Euler(Vector3.up * 45.0f) * Vector3.forward * (_owner._Radius + 0.01f);
                            SpawnMinion(Pos);

                            // The extra pair depends on the BossNetworked flag, not on the
                            // Networked flag used for effect lookup.
                            bool isBoss = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ExistType.BossNetworked);
                            if (isBoss)
                            {
                                // The boss adds a second pair behind it, mirroring the first pair.
                                Pos = _owner.transform.position + _owner.transform.rotation * Quaternion.Euler(Vector3.up * -45.0f) * Vector3.back * (_owner._Radius + 0.01f);
                                SpawnMinion(Pos);

                                Pos = _owner.transform.position + _owner.transform.rotation * Quaternion.Euler(Vector3.up * 45.0f) * Vector3.back * (_owner._Radius + 0.01f);
                                SpawnMinion(Pos);
                            }
                            commonResult = true;
                            break;
                    }
                }
                break;
        }

        if (commonResult)
            return true;

        return base.OnMessage(senderObj, evt);
    }
    #endregion

    private void SpawnMinion(Vector3 spawnPosition)
    {
        // 주변 위치를 계산 할때 높이가 다르게 계산되기도 함. 주변 상황에 따라 달라지는 현상을 방지하기 위해 주변 높이와 맞추어줌
        NavMeshHit hit;
        // This samples within 0.03 of the point across all areas, since the mask is -1. If no
        // nav-mesh point is found, the unsnapped position is used.
        if (NavMesh.SamplePosition(spawnPosition, out hit, 0.03f, -1))
        {
            spawnPosition = hit.position;
        }
        // Each minion faces the same way as the owner.
        MonsterRootBase monster = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _minionCode.Value, spawnPosition, _owner.transform.rotation, 0, true);
        monster._IsMinion = true;
    }    
}
