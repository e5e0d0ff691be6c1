/*
 * Runs WillOWisp skill 1 once the skill animation starts. A 1.5-second casting phase shows the "1"
 * effect; the move phase then swaps in the looping "1_loop" effect, chases the current target and
 * orders self-attacks on a repeating tick. The move length and tick interval come from the data
 * table through the monster's "monster_skill1_code". Attack animation events apply buff copies at
 * each fireball child of the loop effect. When the move time runs out, the monster goes to
 * ActorReadyOrder, or to ActorNextActionThink if it is the monster order master. Leave stops
 * movement and deletes both effects.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

public class WillOWispSkillActionState : MonsterSkillStateBase
{
    protected enum State
    {
        Casting = 0,
        Move = 1,
    }

    protected SimpleEffect _effect;
    protected SimpleEffect _loopEffect;

    protected State _state;
    protected float _castingTime;
    protected float _moveTime;
    protected float _atkTick;
    protected float _atKTickLim;

    public WillOWispSkillActionState(MonsterRootBase owner)
        : base(owner)
    {

    }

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

        // The monster's skill code selects the row that supplies the move time ("proj_lifevalue")
        // and the attack interval ("proj_tic").
        int skillCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill1_code");
        _castingTime = 1.5f;
        _moveTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "proj_lifevalue");
        _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
        _state = State.Casting;
        _atKTickLim = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(skillCode, "proj_tic");
    }

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        bool processed = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                // Each of the six paths under the loop effect's "ball" child gets
                                // its own buff copy, applied at that child's position.
                                Transform loopballtransform = GameUtil.FindTransformByName(_loopEffect.transform, "ball");
                                for(int i=0; i<dummytransformname.Length; i++)
                                {
                                    Transform eff_transform = loopballtransform.FindChild(dummytransformname[i]);
                                    // A missing child ends the handling at once: the event is
                                    // consumed, and the remaining paths are skipped.
                                    if (eff_transform == null) return true;
                                    Vector3 effPos = eff_transform.position;
                                    List<BuffEvent> clonedBuffEvents = GameUtil.CloneBuffList(this._BuffEvents);
                                    _owner.SetSendBuffEvents(clonedBuffEvents);
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvents, effPos);
                                }
                                processed = true;
                            }
                            break;
                    }
                }
                break;
        }

        if (processed)
            return true;

        // All other messages go to the base skill state.
        return base.OnMessage(sender, evt);
    }

    /// <summary>
    /// Paths are relative to "ball": three fireballs, each with its particle and that particle's
    /// sphere.
    /// </summary>
    string[] dummytransformname = new string[] { "fireball01/Particle_ball01", "fireball01/Particle_ball01/Sphere01", "fireball02/Particle_ball02", "fireball02/Particle_ball02/Sphere02", "fireball03/Particle_ball03", "fireball03/Particle_ball03/Sphere03" };
    public override void Update()
    {
        // While the start delay is active, neither casting nor movement advances.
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

                    _loopEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("1_loop"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform, null);
                    if (_owner._TargetObject != null)
                    {
                        // Without a target, the monster stays put, but the move phase still runs
                        // its attacks and timer.
                        _owner._MoveController.MoveToTargetObject(_owner._TargetObject, 0.002f, _owner._MoveSpeed);
                    }

                    _state = State.Move;
                }
                break;
            case State.Move:
                // The tick counts down each frame, attacks when it reaches zero and reloads to
                // proj_tic; with proj_tic 0.5 and proj_lifevalue 3, about six attacks fire during
                // the move.
                _atkTick -= Time.deltaTime;
                if (_atkTick <= 0f)
                {
                    _atkTick = _atKTickLim;
                    _owner.OrderSelfAttack();
                }

                _moveTime -= Time.deltaTime;
                if (_moveTime <= 0)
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

    /// <summary>
    /// Nulling each field after deletion means a repeated call, such as from Leave after casting,
    /// does nothing more.
    /// </summary>
    protected void ClearEffect()
    {
        if (_effect != null) { SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0); _effect = null; }
        if (_loopEffect != null) { SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_loopEffect.GetHashCode(), 0); _loopEffect = null; }
    }
}
