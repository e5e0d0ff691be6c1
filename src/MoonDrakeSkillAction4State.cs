/*
 * Drives the moon drake's fourth skill, a ball fired from the head bone that flies a straight
 * two-point path and bursts at its end. Enter clears the stored aim point and caches the head
 * transform. TargetDelayAfterAction then snapshots the target's position, so the shot goes where
 * the target stood at that moment rather than where it is when the Attack animation event fires.
 * On that event OnMessage builds a three-state projectile machine (ready, move, finish) and hands
 * it to ObjectManager. The nested ShootFireState is the move state: it tweens the projectile along
 * the path at a data-table speed and, on arrival, hides the model, distributes the buffs, spawns
 * the burst effect and switches to the finish state.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Proj;

public class MoonDrakeSkillAction4State : MonsterSkillStateBase
{   
    //--------------------------------------------------------------------------------------------------
    Transform _headTrans;
    /// <summary>
    /// Aim point captured by TargetDelayAfterAction; null means no snapshot was taken during this
    /// use of the skill, so the Attack event falls back to the target's live position.
    /// </summary>
    Vector3? _atkPos = null;
    //--------------------------------------------------------------------------------------------------
    public MoonDrakeSkillAction4State(MonsterRootBase owner) : base(owner) { }
    //--------------------------------------------------------------------------------------------------
    public override string GetSkillAnimationName()
    {
        // Asks the owner for animation number 4; on ObdeniaMoonDrake that resolves to
        // MonsterRootBase._atk04.
        return _owner.GetSkillAnimationName(4);
    }
    //--------------------------------------------------------------------------------------------------
    public override void Enter()
    {
        //-----------------------------------------------------------------------
        base.Enter();
        //-----------------------------------------------------------------------
        _atkPos = null;
        // The head bone is looked up by name only on the first Enter; later entries reuse the
        // cached transform, while the aim point is reset on every Enter.
        if (_headTrans == null)
        {
            _headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
        }
    }
    //---------------------------------------------------------------------------------------------------
    public override void TargetDelayAfterAction()
    {
        // The snapshot is taken before the base call, so the aim point stays fixed even if the
        // target moves before the Attack event; with no target, _atkPos stays null.
        if (_owner._TargetObject != null)
            _atkPos = _owner._TargetObject.transform.position;
        base.TargetDelayAfterAction();
    }
    //--------------------------------------------------------------------------------------------------
    public override bool OnMessage(System.Object senderObj, BaseEvent evt)
    {
        bool bConsumed = false;
        //-------------------------------------------------------------------------
        switch (evt._commonEventType)
        {
            // Only Attack animation events are handled here; everything else drops through to the
            // base state.
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvent = evt as AnimationEvent;
                switch (aniEvent._AniEventType)
                {
                    case AnimationEventType.Attack:
                        {
                            if (_owner._TargetObject != null)
                            {
                                // Projectile info is built from the owner and this skill's buff
                                // events; ShootFireState reads them back from the projectile as
                                // _Buffs when it bursts.
                                ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);
                                //-------------------------------------------------------------------
                                StateMachine<Constants.ObjectState, System.Object> stateMachine = new StateMachine<Constants.ObjectState, System.Object>();
                                //-------------------------------------------------------------------
                                ProjectileReadyState projReady = new ProjectileReadyState();
                                // The ready state gets action value 0 and becomes the projectile's
                                // CommonStart state.
                                projReady.SetActionValue(0f);
                                stateMachine.AddState(Constants.ObjectState.CommonStart, projReady);
                                //-------------------------------------------------------------------
                                Vector3[] parms = new Vector3[2] { _headTrans.position, _atkPos != null ? _atkPos.Value : _owner._TargetObject.transform.position };
                                // The path built above runs from the head bone to the snapshot aim
                                // point, or to the target's current position when no snapshot
                                // exists; the skill 4 code read here is the key for the speed
                                // lookup.
                                int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill4_code");
                                // Table speed is scaled by 0.01: a proj_spd of 500 gives 5, which
                                // ShootFireState uses as the speed of a speed-based tween, not as
                                // a duration.
                                float projMoveSpd = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "proj_spd") * 0.01f;
                                //-------------------------------------------------------------------
                                ShootFireState shootFire = new ShootFireState();
                                // Argument order must match ShootFireState.SetActionValue: path,
                                // burst effect key (an int), owner scale, move speed.
                                shootFire.SetActionValue(parms, _owner.GetEffectPathKey("atk04_boom"), _owner._Scale, projMoveSpd);
                                // CommonMove holds the flight; ShootFireState itself switches to
                                // CommonEnd when the tween completes.
                                stateMachine.AddState(Constants.ObjectState.CommonMove, shootFire);
                                //-------------------------------------------------------------------
                                stateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState());
                                //-------------------------------------------------------------------
                                SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
                                    _owner.GetEffectPathKey("atk04_ball"),
                                    "AssetBundleCacheAutoDelete",
                                    _headTrans.position,
                                    projInfo,
                                    stateMachine);
                            }
                            // The event counts as handled even when there is no target, so the
                            // base class never receives this Attack event.
                            bConsumed = true;
                        }
                        break;
                }
                break;
        }
        //-------------------------------------------------------------------------
        if (bConsumed == true)
        {
            return true;
        }

        // Any other event, including animation events that are not Attack, goes to the base state.
        return base.OnMessage(senderObj, evt);
    }

    //--------------------------------------------------------------------------------------------
    public class ShootFireState : BaseProjectileState
    {
        /// <summary>
        /// Move state of the projectile. _path is the waypoint array: head position first, aim
        /// point last.
        /// </summary>
        protected Vector3[] _path;
        /// <summary>
        /// Effect key for the burst spawned in Explosion.
        /// </summary>
        protected int _explosionEffectPathKey;
        /// <summary>
        /// Uniform multiplier applied to the burst effect's local scale.
        /// </summary>
        protected float _scale;
        /// <summary>
        /// Used as units-per-time speed, not a duration, because the tween is speed-based.
        /// </summary>
        protected float _moveSpeed;
        //------------------------------------------------------------------------------------------
        public ShootFireState() : base() { }
        public ShootFireState(Projectile owner) : base(owner) { }
        //------------------------------------------------------------------------------------------
        public override void SetActionValue(params System.Object[] args)
        {
            //-------------------------------------------------------------------------------
            if (args[0] is Vector3[]) { _path = (Vector3[])args[0]; }
            // Each of the four positional arguments is copied only if its type matches, so a wrong
            // type leaves that field at its previous value; at least four arguments must be
            // passed.
            if (args[1] is int) { _explosionEffectPathKey = (int)args[1]; }
            if (args[2] is float) { _scale = (float)args[2]; }
            if (args[3] is float) { _moveSpeed = (float)args[3]; }
        }
        //------------------------------------------------------------------------------------------
        public override void Enter()
        {
            //---------------------------------------------------------------------------------------
            base.Enter();
            //---------------------------------------------------------------------------------------
            HOTween.To(_owner.transform, _moveSpeed, new TweenParms().Prop("position", new PlugVector3Path(_path, false, PathType.Linear)).SpeedBased()
                .OnComplete(() => 
                {
                    // Reached when the linear, non-relative path tween ends at the last waypoint:
                    // the ball model is hidden first, then the burst happens at the projectile's
                    // final position.
                    _owner._ModelObject.SetActive(false);
                    Explosion();
                    // The state change comes last, after Explosion has used the transform and
                    // buffs while still in this state.
                    _owner.ChangeState(Constants.ObjectState.CommonEnd);
                }));
        }
        //------------------------------------------------------------------------------------------
        protected void Explosion()
        {
            // Buffs take effect at the burst, not at launch: they are distributed here, when the
            // tween completes, with the other two arguments null.
            List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._Buffs);
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, null, null);
            //--------------------------------------------------------------------------------------
            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
                _explosionEffectPathKey,
                "AssetBundleCacheAutoDelete",
                _owner.transform.position,
                _owner.transform.rotation);
            //--------------------------------------------------------------------------------------
            effect._RootObject.transform.localScale = Vector3.one * _scale;
            // The burst scales with the owner scale passed in at launch, e.g. _scale 2 gives a
            // local scale of (2, 2, 2); it is then handed to SelfDestroy with 0.7.
            effect.SelfDestroy(0.7f);
        }
    };
}
