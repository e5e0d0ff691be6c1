/*
 * Runs the flame elemental's second skill. A punch effect appears when the skill animation starts.
 * When the animation ends, a ring projectile spawns that stays on the monster, hits on a fixed
 * tick and expires after a set lifetime. StartSkillAnimation reads the skill code that OnMessage
 * later uses for the projectile's tick time and life value. The ring's behavior is in the nested
 * FireElementalRingMoveState, run by a ready, move and finish machine built fresh for each
 * projectile.
 */
using OBTARIX;
using System.Collections.Generic;
using UnityEngine;

public class FlameElementalSkillAction2State : MonsterSkillStateBase
{
    protected SimpleEffect _punchEffect;
    protected int _skillCode;

    public FlameElementalSkillAction2State(MonsterRootBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override string GetSkillAnimationName()
    {
        return this._owner.GetSkillAnimationName(2);
    }

    public override void Leave()
    {
        // Movement is stopped and the punch effect removed even when the state is left before the
        // animation ends; the ring's own effects are removed by its own Leave.
        base.Leave();
        this._owner._MoveController.Stop();
        if (this._punchEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._punchEffect.GetHashCode(), 0f);
            this._punchEffect = null;
        }
    }

    /// <summary>
    /// Only EndAni is handled here. Because handled short-circuits the return, that event never
    /// reaches base.OnMessage, while every other event does.
    /// </summary>
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool handled = false;
        if (evt._commonEventType == CommonEventType.AnimationEvent)
        {
            AnimationEvent animationEvent = evt as AnimationEvent;
            if (animationEvent._AniEventType == AnimationEventType.EndAni)
            {
                // Tick time and life come from the skill's proj_tic and proj_lifevalue columns, so
                // _skillCode must already have been read in StartSkillAnimation.
                Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(this._owner, this._BuffEvents);
                projInfo._AttackTickTime = (float) OBTARIX.DataTable.Instance.GetData(this._skillCode, "proj_tic");
                projInfo._LifeValue = (float) OBTARIX.DataTable.Instance.GetData(this._skillCode, "proj_lifevalue");
                projInfo._Effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("2l"), "AssetBundleCacheAutoDelete", this._owner.transform.position, null, null, null);
                // A new machine is built for each cast, so rings from separate casts keep separate
                // states.
                StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
                stateMachine.AddState(Constants.ObjectState.CommonStart, new EffectProjectileReadyState());
                stateMachine.AddState(Constants.ObjectState.CommonMove, new FireElementalRingMoveState(this._owner));
                stateMachine.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());
                SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(0, null, this._owner.transform.position, projInfo, stateMachine, null, true, 0);
                handled = true;
            }
        }
        return (handled || base.OnMessage(senderObj, evt));
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        this._punchEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._owner.GetEffectPathKey("2p"), "AssetBundleCacheAutoDelete", this._owner.transform, null);
        // Stored for OnMessage, which reads the projectile values from this code when the
        // animation ends.
        this._skillCode = (int) OBTARIX.DataTable.Instance.GetData(this._owner._ObjectCode, "monster_skill2_code");
    }

    public override void Update()
    {
        base.Update();
    }

    public class FireElementalRingMoveState : BaseProjectileState
    {
        protected EffectProjectile _effectProjectile;
        protected List<SimpleEffect> _effectList;
        protected MonsterRootBase _mon;

        /// <summary>
        /// Only _mon and the effect list are set here; _effectProjectile is set from _owner in
        /// SetOwner. The other constructor leaves _mon null, and Update then ends the projectile on
        /// its first frame.
        /// </summary>
        public FireElementalRingMoveState(MonsterRootBase mon)
        {
            this._effectList = new List<SimpleEffect>();
            this._mon = mon;
        }

        public FireElementalRingMoveState(Projectile owner) : base(owner)
        {
            this._effectList = new List<SimpleEffect>();
            this._effectProjectile = this._owner as EffectProjectile;
        }

        public override void Enter()
        {
            // The ring attacks once on entry and resets its tick timer, so the next hit comes one
            // full tick later. A life value of 0 or less is replaced by 10, because Update counts
            // it down by Time.deltaTime.
            base.Enter();
            this._effectList.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._mon.GetEffectPathKey("2b"), "AssetBundleCacheAutoDelete", this._owner.transform, null));
            this._owner.OrderSelfAttack();
            if (this._owner._LifeValue <= 0f)
            {
                this._owner._LifeValue = 10f;
            }
            this._owner._CurAttackTickTime = this._owner._AttackTickTime;
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(456802, 1f, false, Audio.MagnifyType.None);
        }

        /// <summary>
        /// Always returns false, so the event counts as unhandled. At EndAni, the projectile's
        /// buffs go through GameUtil.CloneBuffList and are passed to ObjectManager for
        /// distribution.
        /// </summary>
        public override bool OnMessage(object sender, BaseEvent evt)
        {
            if (evt._commonEventType == CommonEventType.AnimationEvent)
            {
                AnimationEvent animationEvent = evt as AnimationEvent;
                if (animationEvent._AniEventType == AnimationEventType.EndAni)
                {
                    List<BuffEvent> buffs = GameUtil.CloneBuffList(this._owner._Buffs);
                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs, null, null);
                }
            }
            return false;
        }

        public override void Leave()
        {
            // Deletes every effect created by Enter and by each tick, nulling each entry before
            // the list is cleared.
            base.Leave();
            for (int i = 0; i < this._effectList.Count; i++)
            {
                if (this._effectList[i] != null)
                {
                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._effectList[i].GetHashCode(), 0f);
                    this._effectList[i] = null;
                }
            }
            this._effectList.Clear();
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);
            this._effectProjectile = this._owner as EffectProjectile;
        }

        /// <summary>
        /// Each frame, the ring snaps to the monster, counts its tick timer down, attacks when the
        /// timer reaches 0, then spends life. Example: proj_tic 0.5 and life 3 give a hit on entry
        /// and about every 0.5 s after, until 3 s have passed. A tick time of 0 or less makes it
        /// attack every frame. The ring ends at once if the monster is null or dead.
        /// </summary>
        public override void Update()
        {
            if ((this._mon == null) || this._mon._IsDie)
            {
                this._owner.ChangeState(Constants.ObjectState.CommonEnd, true, new object[0]);
            }
            else
            {
                this._owner.transform.position = this._mon.transform.position;
                if (this._owner._CurAttackTickTime > 0f)
                {
                    this._owner._CurAttackTickTime -= Time.deltaTime;
                }
                if (this._owner._CurAttackTickTime <= 0f)
                {
                    this._owner._CurAttackTickTime = this._owner._AttackTickTime;
                    this._owner.OrderSelfAttack();
                    // Each hit's effect follows the monster's transform and is kept in the list
                    // for deletion in Leave.
                    this._effectList.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(this._mon.GetEffectPathKey("2b"), "AssetBundleCacheAutoDelete", this._mon.transform, null));
                }
                this._owner._LifeValue -= Time.deltaTime;
                if (this._owner._LifeValue <= 0f)
                {
                    this._owner.ChangeState(Constants.ObjectState.CommonEnd, true, new object[0]);
                }
            }
        }
    }
}
