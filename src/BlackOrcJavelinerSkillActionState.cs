/*
 * Throws a spear as a projectile. Enter finds the "shot_dummy" throw point once and keeps it.
 * StartSkillAnimation creates the "1" effect on the owner, and Leave deletes it. On the Attack
 * animation event, a new projectile state machine and projectile info are built. The "weapon"
 * effect's root object becomes the projectile body, launched from the dummy along the owner's
 * forward direction, and a shadow is placed beneath it.
 */
using UnityEngine;
using ClientCommon;

/// <summary>
/// : [스킬 발동] 상태<br/>
/// : MonsterAttack01State
/// </summary>
public class BlackOrcJavelinerSkillActionState : MonsterSkillStateBase
{
    protected Transform _attackTrans;
    protected SimpleEffect _effect;

    public BlackOrcJavelinerSkillActionState(MonsterRootBase owner) : base(owner) { }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }

    public override void Enter()
    {
        base.Enter();

        // The search runs only while the field is null, so the transform lookup happens once per
        // state instance.
        if (_attackTrans == null)
        {
            // 투척 Dummy가 없음
            _attackTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
        }
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"), "AssetBundleCacheAutoDelete", _owner.transform, null);
    }

    public override void Leave()
    {
        base.Leave();

        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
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
                            {
                                // A new machine is built for each throw, so every spear projectile
                                // has its own ready, move and finish states.
                                StateMachine<Constants.ObjectState, System.Object> projectileState = new StateMachine<Constants.ObjectState, System.Object>();
                                projectileState.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
                                projectileState.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
                                projectileState.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());

                                Proj.ProjectileInfo projectileInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                                // Life is reduced by the horizontal distance from the owner to the
                                // throw point, with height ignored because the owner's y is used.
                                // For example, a dummy offset of (0.003, 0.01, 0.004) gives a
                                // distance of 0.005, so a life of 1.0 becomes 0.995.
                                projectileInfo._LifeValue -= Vector3.Distance(_owner.transform.position, new Vector3(_attackTrans.position.x, _owner.transform.position.y, _attackTrans.position.z));
                                projectileInfo._MoveDirection = _owner.transform.forward; // 정면으로 날아가게끔 설정

                                SimpleEffect spear = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("weapon"), "AssetBundleCacheAutoDelete", default(Vector3?), default(Quaternion?), null, null);
                                // The spear is taken out of EffectManager with RemoveEffect rather
                                // than DeleteEffect. Its root object is then handed to
                                // CreateProjectile as the projectile's body.
                                SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(spear.GetHashCode());
                                spear._RootObject.transform.forward = _owner.transform.forward;

                                Projectile spearProjectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(spear._RootObject, _attackTrans.position, projectileInfo, projectileState);

                                GameObject spearShadow = SingletonBase<ShadowManager>.Instance.CreateShadow(spearProjectile.gameObject, 1f, 0f, 4003);
                                // The shadow's rotation is reset relative to the projectile.
                                spearShadow.transform.localRotation = Quaternion.identity;
                                Vector3 shadowPos = spearShadow.transform.localPosition;
                                // The shadow is offset downward by 90% of the drop from the throw
                                // point to the owner's feet. For example, a dummy 0.01 above the
                                // owner gives a local y of -0.009.
                                shadowPos.y = (_owner.transform.position.y - _attackTrans.position.y) * 0.9f;
                                spearShadow.transform.localPosition = shadowPos;
                            }
                            commonResult = true;
                            break;
                    }
                }
                break;
        }

        // Attack events are consumed here. Other events go to the base handler.
        if (commonResult)
            return true;

        return base.OnMessage(senderObj, evt);
    }
    #endregion
}
