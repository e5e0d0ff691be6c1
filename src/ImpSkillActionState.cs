/*
 * Runs the Imp's first skill. When the skill animation starts, it shows a default effect on the
 * owner. When the animation raises an Attack event, it removes that effect and fires a projectile
 * that has its own small state machine and a ground shadow. The effect handle lives in _effect and
 * is cleared by whichever comes first, the Attack event or Leave. Attack events are handled here
 * and stop; other messages go to MonsterSkillStateBase.
 */
using UnityEngine;

public class ImpSkillActionState : MonsterSkillStateBase
{
    protected SimpleEffect _effect;
    protected bool _isLookAt = true;

    public ImpSkillActionState(MonsterRootBase owner)
        : base(owner)
    {
    }

    /// <summary>
    /// The clip comes from the owner's slot 1 mapping, which for Imp is "atk1".
    /// </summary>
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(1);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        // The effect for key "1" is kept so that ClearDefaultEffect can later delete it by its
        // hash code.
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"), "AssetBundleCacheAutoDelete", _owner.transform);
    }

    public override void Update()
    {
        base.Update();
    }

    public override void Leave()
    {
        base.Leave();

        // This stops movement and drops the effect even when no Attack event arrived, so an
        // interrupted skill leaves no effect behind.
        _owner._MoveController.Stop();
        ClearDefaultEffect();
    }
    
    /// <summary>
    /// The null check turns a second call into a no-op, so clearing on both the Attack event and
    /// Leave deletes the effect only once.
    /// </summary>
    protected void ClearDefaultEffect()
    {
        if (_effect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
            _effect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent animationEvent = evt as AnimationEvent;
                switch (animationEvent._AniEventType)
                {
                    case AnimationEventType.Attack:
                        {
                            _isLookAt = false;
                            ClearDefaultEffect();

                            // A new projectile state machine is built for every shot, holding
                            // ready, move and finish states under the Common keys.
                            StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
                            stateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState());
                            stateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState());
                            stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinish2State());

                            // The spawn point is offset 0.004 along the move direction and 1.2 ×
                            // _Height upward. With _Height 0.014, that is 0.0168 above the owner.
                            float adjust = 0.004f;
                            float yAdjust = _owner._Height * 1.2f;

                            Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                            info._ExplosionEffectPathKey = _owner.GetEffectPathKey("1h");
                            info._LifeValue -= adjust;//타겟팅 하지 않기 때문에 유지 시간 보정

                            Projectile element = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("1fp"),
                                                                                    "AssetBundleCacheAutoDelete", _owner.transform.position + info._MoveDirection * adjust + Vector3.up * yAdjust, info, stateMachine);

                            GameObject shadowObj = null;
                            float shadowYAdjust = 0.0f;
                            // Only the Boss flag counts here, not the Boss|Elite mask that
                            // GetEffectPathKey uses. A boss gets a 1.2 shadow at local y −2.0 ×
                            // 0.01 = −0.02; other Imps get a 0.6 shadow at −1.2 × 0.01 = −0.012.
                            bool isBoss = GameUtil.IsMarked((int)_owner._ExistType, (int)Constants.ActorExistType.Boss);
                            if (isBoss == true)
                            {
                                shadowObj = SingletonBase<ShadowManager>.Instance.CreateShadow(element.gameObject, 1.2f, 0.0f, Constants.ShadowType.Projectile);
                                shadowYAdjust = -2.0f;
                            }
                            else
                            {
                                shadowObj = SingletonBase<ShadowManager>.Instance.CreateShadow(element.gameObject, 0.6f, 0.0f, Constants.ShadowType.Projectile);
                                shadowYAdjust = -1.2f;
                            }

                            // Rotations are reset to identity before the shadow's local y is set.
                            // Its x and z stay as created.
                            element.transform.localRotation = Quaternion.identity;
                            shadowObj.transform.localRotation = Quaternion.identity;
                            Vector3 pos = shadowObj.transform.localPosition;
                            pos.y = shadowYAdjust * 0.01f;
                            shadowObj.transform.localPosition = pos;
                            
                            result = true;
                        }
                        break;
                }
                break;
        }


        // A handled attack event stops here; every other message goes to the base handler.
        if (result == true)
            return true;

        return (base.OnMessage(senderObj, evt));
    }
}
