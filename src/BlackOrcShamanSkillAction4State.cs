/*
 * Runs the owner's fourth skill, which fires a fan of ghost-ball projectiles. Enter caches the
 * weapon and shot dummy transforms. StartSkillAnimation then attaches a glow particle to the
 * weapon, and the Attack animation event spawns each projectile with its own shadow. Update first
 * waits out the start delay, then holds the state until the skill animation stops and switches to
 * ActorAttackDelay. The weapon glow is deleted on EndAni or on Leave, whichever comes first, and
 * the null reset keeps it from being deleted twice.
 */
using UnityEngine;

public class BlackOrcShamanSkillAction4State : MonsterSkillStateBase
{
    protected bool _isLookAt = false;
    /// <summary>
    /// The yaw step in degrees between neighbouring projectiles in the fan.
    /// </summary>
    protected float _angle = 30f;
    /// <summary>
    /// The projectile count. The loop fires 2 × (_count &gt;&gt; 1) + 1 shots, so 3 gives three
    /// shots and 4 gives five.
    /// </summary>
    protected int _count = 3;
    private Transform _weaponTrans;
    private Transform _attackTrans;
    protected Vector3? _shootingPos;
    protected SimpleParticle _particle_weapon;

    public BlackOrcShamanSkillAction4State(MonsterRootBase owner) :
       base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        // The hierarchy is searched only while a field is null, so later entries into this state
        // reuse the transforms found the first time.
        if (null == _weaponTrans)
        {
            _weaponTrans = GameUtil.FindTransformByName(_owner.transform, "Dummy_weapon");
        }

        if (null == _attackTrans)
        {
            _attackTrans = GameUtil.FindTransformByName(_owner.transform, "shot_dummy");
        }

        _isLookAt = true;
    }

    public override string GetSkillAnimationName()
    {
        // This resolves through the owner's skill slot 4, which ObdeniaBlackOrcShaman maps to its
        // _atk04 clip.
        return _owner.GetSkillAnimationName(4);
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        // The glow is parented to the weapon dummy and kept in _particle_weapon so that EndAni or
        // Leave can delete it by hash code.
        _particle_weapon = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(
            _owner.GetEffectPathKey("link_ghost_ball"),
            "AssetBundleCacheAutoDelete", _weaponTrans);
    }

    public override void Update()
    {
        // Target tracking runs every frame, in both the start-delay phase and the animation phase.
        UpdateTargetDelay();

        if (_checkStartDelay)
        {
            UpdateDelay();
        }
        else
        {
            // Once the start delay has ended, the state lasts until the skill animation stops,
            // then forces the attack-delay state.
            if (_owner._AnimationController._IsPlaying == false)
            {
                _owner.ChangeState(Constants.ObjectState.ActorAttackDelay, true);
            }
        }
    }

    public override void Leave()
    {
        base.Leave();

        // This covers leaving before EndAni has arrived. The null reset prevents a second delete.
        if (null != _particle_weapon)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode(), 0f);
            _particle_weapon = null;
        }

        _owner._NavAgentController.Stop();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;
        var attackEvent = evt._commonEventType;

        if (attackEvent == CommonEventType.AnimationEvent)
        {
            AnimationEvent aniEvt = evt as AnimationEvent;

            switch (aniEvt._AniEventType)
            {
                // MovingEnd and EndAni leave result false, so the base state still receives those
                // events after they are handled here.
                case AnimationEventType.MovingEnd:
                    {
                        _isLookAt = false;
                        break;
                    }
                case AnimationEventType.Attack:
                    {
                        const float RADIUS = 2.75f;

                        // With _count at 3, half is 1 and i runs -1, 0, 1, which gives directions
                        // at -30°, 0° and +30° from the owner's facing.
                        var half = _count >> 1;

                        for (int i = -half; i <= half; ++i)
                        {
                            var info = GameUtil.GetDefaultProjectileInfo(_owner, this._BuffEvents);
                            info._ExplosionEffectPathKey = _owner.GetEffectPathKey("01_hit");
                            // This reads the default _MoveDirection before it is replaced two
                            // lines below. With a unit-length default, the amount subtracted is
                            // sqrt(0.0275² + 0.01²), about 0.029.
                            info._LifeValue = info._LifeValue - Vector3.Distance(new Vector3(0f, 0f, 0f), info._MoveDirection * RADIUS * 0.01f + Vector3.up * 0.01f);

                            var dir = _owner.transform.localRotation * Quaternion.Euler(0, _angle * i, 0) * Vector3.forward;
                            // Zeroing y keeps the shot level. The vector is not renormalised, so a
                            // tilted owner gives a slightly shorter direction.
                            info._MoveDirection = new Vector3(dir.x, 0, dir.z);

                            var currProj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
                                            _owner.GetEffectPathKey("ghost_ball"),
                                            "AssetBundleCacheAutoDelete", _attackTrans.position + (info._MoveDirection * 0.01f), info);

                            var currShadow = SingletonBase<ShadowManager>.Instance.CreateShadow(currProj.gameObject, 1f, 0f,
                                                                 Constants.ShadowType.Projectile);
                            currShadow.transform.localRotation = Quaternion.identity;
                            var shadowPos = currShadow.transform.localPosition;
                            // This sets the shadow's local y to 0.9 × (owner y − shot dummy y),
                            // which is negative when the dummy sits above the owner.
                            shadowPos.y = (_owner.transform.position.y - _attackTrans.position.y) * 0.9f;
                            currShadow.transform.localPosition = shadowPos;

                            // This turns the projectile to face its travel direction.
                            currProj.transform.LookAt(currProj.transform.position + info._MoveDirection * 0.01f);
                        }

                        // Only the Attack event is consumed here. Every other event still reaches
                        // the base.
                        result = true;
                        break;
                    }
                case AnimationEventType.EndAni:
                    {
                        if (null != _particle_weapon)
                        {
                            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_particle_weapon.GetHashCode(), 0f);
                            _particle_weapon = null;
                        }
                        break;
                    }
            }
        }

        if (result == false)
        {
            return base.OnMessage(senderObj, evt);
        }

        return true;
    }
}
