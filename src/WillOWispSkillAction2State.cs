/*
 * Runs WillOWisp skill 2 as a two-phase timer once the skill animation starts: two seconds of
 * casting with the "2_casting" effect, then two seconds of attack with the "2" effect. A single
 * self-attack is ordered half a second into the attack phase. When that phase ends, the monster
 * goes to ActorReadyOrder, or to ActorNextActionThink if it is the monster order master. Leave
 * stops movement and deletes whichever effect is still alive.
 */
using UnityEngine;
using OBTARIX;

public class WillOWispSkillAction2State : MonsterSkillStateBase
{
    protected enum State
    {
        Casting = 0,
        Attack = 1,
    }

    protected SimpleEffect _castEffect;
    protected SimpleEffect _atkEffect;

    protected State _state;
    protected float _castingTime;
    protected float _atkTime = 2f;
    protected float _atkTick = 0.5f;

    public WillOWispSkillAction2State(MonsterRootBase owner)
        : base(owner)
    {

    }

    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        // All timers are reset here, so each use starts from casting 2, attack 2 and tick 0.5
        // seconds.
        _castingTime = 2;
        _atkTime = 2f;
        _atkTick = 0.5f;
        _castEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2_casting"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
        _state = State.Casting;
    }

    public override void Update()
    {
        // While the start delay is active, the phases do not advance.
        UpdateTargetDelay();
        if (_checkStartDelay)
        {
            UpdateDelay();
            return;
        }

        switch (_state)
        {
            case State.Casting:
                _castingTime -= Time.deltaTime;
                if (_castingTime <= 0)
                {
                    ClearEffect();

                    _atkEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
                    _state = State.Attack;
                }
                break;
            case State.Attack:
                // The tick is never reloaded, so only one attack fires per use: 0.5 seconds into
                // the 2-second phase, about 2.5 seconds after casting begins.
                if (_atkTick > 0f)
                {
                    _atkTick -= Time.deltaTime;
                    if (_atkTick <= 0f)
                    {
                        _owner.OrderSelfAttack();
                    }
                }

                _atkTime -= Time.deltaTime;
                if (_atkTime <= 0)
                {
                    if (!SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster())
                    {
                        _owner.ChangeState(Constants.ObjectState.ActorReadyOrder);
                    }
                    else
                    {
                        _owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
                    }
                }
                break;
        }
    }

    public override void Leave()
    {
        base.Leave();

        _owner._MoveController.Stop();
        ClearEffect();
    }

    protected void ClearEffect()
    {
        // Deleting with no delay and nulling each field turns a second call, such as from Leave
        // after the cast ended, into a no-op.
        if (_castEffect != null) { SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_castEffect.GetHashCode(), 0); _castEffect = null; }
        if (_atkEffect != null) { SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_atkEffect.GetHashCode(), 0); _atkEffect = null; }
    }
}
