/*
 * Fires a projectile on each Attack animation event of this assassin skill. Key index 0 uses the
 * skill's own code and effect, and any other key index uses _MyCode plus 100 with a different
 * effect. Each projectile gets its own buffs, the hit-once setting and a new three-state machine,
 * and is placed under the EffectManager object facing its move direction. While the skill is
 * active, Update also forwards movement input through a callback that sends the direction to
 * NetProxy.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class ShroudCutterSkill : AssassinSkillBase
{
    #region For Base
    public ShroudCutterSkill()
        : base()
    {
        _AnimationFileName = "skill06_001";
        // Matches the two codes used in OnMessage, the base code and the one offset by 100.
        _SkillCodeCount = 2; //추가 스킬 코드 대비 수.
    }

    public override void PrepareAssets()
    {
        // Registers two shared combat asset codes for each effect level from 1 to 4; any other
        // level registers nothing.
        switch (_effectLevel)
        {
            case 1:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570117);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570118);
                }
                break;
            case 2:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570133);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570134);
                }
                break;
            case 3:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570143);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570144);
                }
                break;
            case 4:
                {
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570157);
                    SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset(570158);
                }
                break;
            default:
                {
                }
                break;
        }
    }

    public override void Update()
    {
        base.Update();

        if (_AssassinRoot != null)
        {
            // The lambda sends the assassin's direction through NetProxy.ObjectProxy.Direction;
            // when and whether it runs is up to MoveInputProcess.
            _AssassinRoot.MoveInputProcess(() =>
            {
                NetProxy.ObjectProxy.Direction(_AssassinRoot);
            });
        }
    }

    protected void CreateProjectile(int effectKey, int skillCode, Vector3 shootingPos)
    {
        if (_AssassinRoot == null)
            return;


        // Buffs come from the code passed in, so the second shot uses the offset code's buffs.
        List<BuffEvent> buffs = GameUtil.GetBuffs(skillCode, _AssassinRoot);
        SetDamageValue(buffs, 1f);
        Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_AssassinRoot, buffs);
        // Replaces the hit type from GetDefaultProjectileInfo with HitType.Once.
        projInfo._HitType = Proj.HitType.Once;

        // A new state machine and new state objects are built for each projectile, so no state is
        // shared between shots.
        StateMachine<Constants.ObjectState, object> projectileStateMachine = new StateMachine<Constants.ObjectState, object>();			//Projectile의 상태 머신 생성.
        var readyState = new ProjectileReadyState();
        var moveState = new ProjectileMoveState();
        var finishState = new ProjectileFinishState();
        projectileStateMachine.AddState(Constants.ObjectState.CommonStart, readyState);									//대기 조건으로 상태 추가.
        projectileStateMachine.AddState(Constants.ObjectState.CommonMove, moveState);									//이동 조건으로 상태 추가.
        projectileStateMachine.AddState(Constants.ObjectState.CommonEnd, finishState);									//파괴 조건으로 상태 추가.

        var proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(effectKey, "AssetBundleCacheNoDelete", shootingPos, projInfo, projectileStateMachine, null, true);
        proj.transform.position = shootingPos;
        proj.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform;
        // Position and parent are set again after creation, and looking at a point one move
        // direction ahead turns the projectile to face along _MoveDirection.
        proj.transform.LookAt(proj.transform.position + projInfo._MoveDirection);
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        var ret = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        var aniEvent = evt as AnimationEvent;

                        switch (aniEvent._AniEventType)
                        {
                            case AnimationEventType.Attack:
                                {
                                    var skillCode = _MyCode;
                                    var effectKeyName = "skill06_001";
                                    // Shots start at the assassin's position, raised by a small
                                    // fixed height.
                                    var shootingPos = new Vector3(_AssassinRoot.transform.position.x, _AssassinRoot.transform.position.y + 0.0070999996f, _AssassinRoot.transform.position.z);
                                    // For example, with a _MyCode of 5000, key index 0 fires code
                                    // 5000 with skill06_001 and key index 1 fires 5100 with
                                    // skill06_002.
                                    if (aniEvent._KeyIndex != 0)
                                    {
                                        skillCode = _MyCode + 100;
                                        effectKeyName = "skill06_002";	//2번쨰 타겟은 이펙트가 약간 다르다.;
                                    }
                                    //발사체 생성.
                                    CreateProjectile(_AssassinRoot.GetEffectPathKey(GetEffectKeyName(effectKeyName)), skillCode, shootingPos);
                                    ret = true;
                                }
                                break;
                            default:
                                {
                                }
                                break;
                        }
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }

        if (!ret)
            return base.OnMessage(senderObj, evt);

        return ret;
    }

    #endregion
}
