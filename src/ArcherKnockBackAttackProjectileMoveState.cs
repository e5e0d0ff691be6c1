/*
 * Drives a thrown bomb projectile. Enter reads the settings passed earlier through SetActionValue,
 * prepares the ground damage buffs and starts a speed-based linear tween along the given path
 * while a looping fly animation plays. When the tween completes, its callback plays the stop
 * animation, switches to Wait and explodes once, which applies the projectile's own buffs and
 * spawns a ground effect. In Wait, Update counts down the lifetime and reapplies the ground buffs
 * on a fixed tick until time runs out, then moves the projectile to CommonEnd.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using OBTARIX;
using HS.Quest;

public class ArcherKnockBackAttackProjectileMoveState : BaseProjectileState
{
    /// <summary>
    /// Move lasts while the tween carries the projectile; Wait lasts from the explosion until the
    /// lifetime expires.
    /// </summary>
    protected enum State
    {
        Move,
        Wait
    }

    protected Vector3[] _path;
    protected int _explosionEffectPathKey;
    protected int _groundEffectPathKey;
    protected float _scale;
    protected float _atkSpeed;
    protected float _throwSpeed;
    protected State _state;
    /// <summary>
    /// Interval in seconds between ground hits. Enter may replace this default with the first
    /// ground buff's tick.
    /// </summary>
    protected float _atkTick = 0.05f;
    protected float _waitTime;
    protected float _checkAtkTick;

    private List<BuffEvent> _GroundBuffs;

    public ArcherKnockBackAttackProjectileMoveState() { }
    public ArcherKnockBackAttackProjectileMoveState(Projectile owner)
        : base(owner)
    {
    }

    /// <summary>
    /// Arguments are positional: path, explosion effect key, scale, attack speed, throw speed,
    /// ground effect key. An entry of the wrong type leaves its field unchanged, and an array
    /// shorter than six entries throws IndexOutOfRangeException.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if (args[0] is Vector3[])
            _path = (Vector3[])args[0];
        if (args[1] is int)
            _explosionEffectPathKey = (int)args[1];
        if (args[2] is float)
            _scale = (float)args[2];
        if (args[3] is float)
            _atkSpeed = (float)args[3];
        if (args[4] is float)
            _throwSpeed = (float)args[4];
        if (args[5] is int)
            _groundEffectPathKey = (int)args[5];
    }

    public override void Enter()
    {
        base.Enter();

        // Ground buffs take their strength from the shooter. Each DamageEvent gets the shooter's
        // normal attack min and max. Entries that are not DamageEvent, or that have no shooter,
        // are left as they are.
        _GroundBuffs = GameUtil.GetBuffs(322992101, _owner);
        if (_GroundBuffs != null)
        {
            for (int i = 0; i < _GroundBuffs.Count; ++i)
            {
                DamageEvent damageEvent = _GroundBuffs[i] as DamageEvent;

                if (damageEvent == null)
                    continue;

                if (_owner._ShootingOwner == null)
                    continue;

                damageEvent._NormalAtkMax = _owner._ShootingOwner._MaxNormalAtk;
                damageEvent._NormalAtkMin = _owner._ShootingOwner._MinNormalAtk;
            }

            // Only the first ground buff is checked for a custom tick.
            ProjDamageEvent projDamageEvent = _GroundBuffs[0] as ProjDamageEvent;

            if(projDamageEvent != null)
            {
                _atkTick = projDamageEvent._ProjAtkTick;
            }
        }

        _owner._ModelObject.animation["pc_archer_knockback_atk01_bomb_fly"].wrapMode = WrapMode.Loop;
        _owner._ModelObject.animation.Play("pc_archer_knockback_atk01_bomb_fly");

        // SpeedBased makes HOTween read _throwSpeed as units per second, so travel time grows with
        // path length. Update does nothing in Move because this tween moves the transform.
        HOTween.To(_owner.transform,
                   _throwSpeed,
                   new TweenParms()
                   .Prop("position", new PlugVector3Path(_path, false, PathType.Linear))
                   .SpeedBased()
                   .OnComplete(() =>
                   {
                       _owner._ModelObject.animation["pc_archer_knockback_atk01_bomb_stop"].wrapMode = WrapMode.Once;
                       _owner._ModelObject.animation.Play("pc_archer_knockback_atk01_bomb_stop");
                       _state = State.Wait;
                       Explosion();
                   }));

        // This is set before the tween finishes, so Explosion sees the full lifetime when sizing
        // the ground effect. A lifetime of zero or less falls back to 5 seconds.
        _waitTime = _owner._LifeValue;

        if(_waitTime <= 0f)
        {
            _waitTime = 5f;
        }
    }

    protected void Explosion()
    {
        _owner._ModelObject.SetActive(false);

        SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_explosionEffectPathKey, "AssetBundleCacheAutoDelete", _owner.transform.position, null);
        particle.SetPlaySpeed(_atkSpeed);
        // The explosion particle plays at attack speed and is removed after 2 seconds. The ground
        // particle below stays for _waitTime, so it vanishes about when UpdateWait ends the
        // projectile.
        SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode(), 2f);

        SingletonGameObjectBase<SoundManager>.Instance.Play(453837);

        Attack();

        SimpleParticle particle2 = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_groundEffectPathKey, "AssetBundleCacheAutoDelete", _owner.transform.position, null);
        SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle2.GetHashCode(), _waitTime);
    }

    private void Attack()
    {
        List<BuffEvent> evts = GameUtil.CloneBuffList(_owner._Buffs);
        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(evts);
    }

    private void GroundAttack()
    {
        if (_GroundBuffs == null)
            return;

        List<BuffEvent> evts = GameUtil.CloneBuffList(_GroundBuffs);
        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(evts);
    }
    public override void Update()
    {
        switch (_state)
        {
            case State.Move:
                break;

            case State.Wait:
                UpdateWait();
                break;
        }
    }

    /// <summary>
    /// _checkAtkTick starts at zero, so the first Wait frame hits at once; after that there is at
    /// most one hit per frame. Example: a 0.05 tick over 5 seconds gives roughly 100 ground hits
    /// when frames are shorter than the tick.
    /// </summary>
    protected void UpdateWait()
    {
        bool isTimeOut = false;

        _waitTime -= Time.deltaTime;

        if (_waitTime <= 0f)
        {
            isTimeOut = true;
        }

        if (isTimeOut)
        {
            _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
        }
        else
        {
            _checkAtkTick -= Time.deltaTime;

            if(_checkAtkTick <= 0f)
            {
                GroundAttack();
                _checkAtkTick = _atkTick;
            }
        }
    }
}
