/*
 * Runs the Baphomet pet's active skill and the shock-wave projectiles it spawns. On entry the pet
 * fires four waves at yaw 0, 90, 180 and 270 degrees and plays its skill animation. Animation
 * events then spawn a detached effect and apply buffs: key index 1 uses the sub buffs, other
 * indices the main buffs. Each wave is a projectile with its own state machine built from the
 * nested states. Ready hands over to play, play rotates and runs the wave effect and applies buffs
 * on particle events, and finish hides the projectile and marks it done.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetBaphometActiveState : PetActiveState
{
    /// <summary>
    /// Sub buffs from SetActionValue args[1]; they are applied on Attack events with key index 1.
    /// </summary>
    protected List<BuffEvent> _subBuffEvents;
    protected SimpleEffect _effect;

    public PetBaphometActiveState(PetBase owner)
        : base(owner)
    {
        _isRevive = false;
        _isSpawnEffect = false;
    }

    public override void Enter()
    {
        base.Enter();

        string ani = "skill1_002";

        // Four waves ninety degrees apart cover every side of the pet; each one is skipped when
        // the pet has no summoner.
        CreateWave(Vector3.up * 0);
        CreateWave(Vector3.up * 90);
        CreateWave(Vector3.up * 180);
        CreateWave(Vector3.up * 270);

        _owner._AnimationController.Play(ani);
    }

    public override void SetActionValue(params object[] args)
    {
        // These are unchecked casts, so args must hold two List<BuffEvent> in this order, as
        // PetBaphomet.InitStateMachine supplies them.
        _BuffEvents = (List<BuffEvent>)args[0];
        _subBuffEvents = (List<BuffEvent>)args[1];
    }

    protected void CreateWave(Vector3 localEuler)
    {
        // Waves are credited to the summoner, so none is made without one.
        if (_owner._Summoner == null) return;

        int effectPathKey = _owner.GetEffectPathKey("sock-wave");

        Proj.EffectProjectileInfo projInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, _BuffEvents);
        // Hits from the wave are attributed to the summoner rather than the pet.
        projInfo._Owner = _owner._Summoner;

        // The wave effect is created, stopped, and dropped from EffectManager's tracking by its
        // hash code; the projectile's play state then decides when it runs.
        SimpleEffect effFake = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectPathKey, Constants.AssetCacheType.AssetBundleNoCache, _owner.transform);
        effFake.Stop();
        SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect(effFake.GetHashCode());

        projInfo._Effect = effFake;

        // Each wave gets its own state machine: CommonStart (ready) goes to CommonMove (play, with
        // this wave's rotation and the summoner as Player) and then to CommonEnd (finish).
        StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
        stateMachine.SetGlobalState(new EffectProjectileGlobalState());
        stateMachine.AddState(Constants.ObjectState.CommonStart, new PetBaphometWaveReadyState());
        stateMachine.AddState(Constants.ObjectState.CommonMove, new PetBaphometWavePlayState(localEuler, _owner._Summoner as Player));
        stateMachine.AddState(Constants.ObjectState.CommonEnd, new PetBaphometWaveFinishState());

        Projectile projectile = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(
            0, Constants.AssetCacheType.AssetBundleNoCache,
            _owner.transform.position, projInfo, stateMachine, _owner.transform
        );
        // Reparenting under the ObjectManager keeps the wave where it spawned instead of following
        // the pet.
        projectile.transform.parent = SingletonGameObjectBase<ObjectManager>.Instance.gameObject.transform;
    }

    public override bool OnMessage(object sender, BaseEvent evt)
    {

        bool processed = false;
        string key = null;
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.SpawnEffect:
                            key = aniEvent._KeyName.ToLower();
                            switch (key)
                            {
                                case "effect":
                                    _effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("effect"), Constants.AssetCacheType.AssetBundleCacheNoDelete, _owner.transform);
                                    if (_effect != null)
                                    {
                                        // Moving the effect under EffectManager detaches it from
                                        // the pet, so it stays where it spawned.
                                        _effect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                    }
                                    processed = true;
                                    break;
                            }
                            break;
                        case AnimationEventType.Attack:
                            // Key index 1 applies the sub buffs; any other index applies the main
                            // buffs and shakes the camera when at least one object is hit.
                            switch (aniEvent._KeyIndex)
                            {
                                case 1:
                                    // Each hit sends its own copy from CloneBuffList rather than
                                    // the stored list.
                                    List<BuffEvent> clonedBuffEvents = GameUtil.CloneBuffList(_subBuffEvents);
                                    _owner.SetSendBuffEvents(clonedBuffEvents);
                                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvents);
                                    break;
                                default:
                                    List<BuffEvent> cloneBuff = GameUtil.CloneBuffList(_BuffEvents);
                                    _owner.SetSendBuffEvents(cloneBuff);
                                    List<ObjectBase> hit = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuff);
                                    if (hit.Count > 0) ShakeCamera();
                                    break;
                            }
                            processed = true;
                            break;
                    }
                }
                break;
        }

        // Messages not handled here fall through to PetActiveState.
        if (processed) return true;

        return base.OnMessage(sender, evt);
    }

    /// <summary>
    /// First wave state, which hands over to play as soon as it is entered. The parameterless
    /// constructor is used because CreateWave builds the state machine before the projectile
    /// exists.
    /// </summary>
    public class PetBaphometWaveReadyState : BaseProjectileState
    {
        protected EffectProjectile _effectProjectile;

        public PetBaphometWaveReadyState()
        {
        }
        public PetBaphometWaveReadyState(Projectile owner) : base(owner)
        {
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void Enter()
        {
            base.Enter();
            _owner.ChangeState(Constants.ObjectState.CommonMove);
        }
    }

    /// <summary>
    /// Plays one wave, keeping its yaw and the summoning player; the wave ends once the effect's
    /// animations stop or the player is missing or dead.
    /// </summary>
    public class PetBaphometWavePlayState : BaseProjectileState
    {
        protected EffectProjectile _effectProjectile;
        protected Animation[] _animations;
        protected Vector3 _localEuler;
        protected Player _player;

        public PetBaphometWavePlayState(Vector3 localEuler, Player player)
        {
            _localEuler = localEuler;
            _player = player;
        }
        public PetBaphometWavePlayState(Projectile owner)
            : base(owner)
        {
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);
            _effectProjectile = _owner as EffectProjectile;
        }

        public override void Enter()
        {
            base.Enter();
            // The rotation is local to the effect, which gives each of the four waves its own
            // direction.
            _effectProjectile._Effect.transform.localRotation = Quaternion.Euler(_localEuler);

            _effectProjectile._Effect.Play();
            _animations = _effectProjectile._Effect.GetComponentsInChildren<Animation>();
            // An effect with no Animation components has nothing to wait for, so the wave ends at
            // once.
            if (_animations == null || _animations.Length == 0)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
            }

        }

        public override void Update()
        {
            base.Update();

            // ended stays true when the player is null or dead, so the wave ends that frame;
            // otherwise it ends when no child Animation is still playing.
            bool ended = true;
            if (_player != null && !_player._IsDie)
            {
                for (int i = 0; i < _animations.Length; i++)
                {
                    if (_animations[i].isPlaying) { ended = false; break; }
                }
            }

            if (ended)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
            }
        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    {
                        AnimationEvent aniEvent = evt as AnimationEvent;
                        switch (aniEvent._KeyIndex)
                        {
                            // Event indices 41 to 44 select child particle01 to particle04; for
                            // example, 43 gives 43 - 40 = 3, and the name becomes "particle03".
                            case 41:
                            case 42:
                            case 43:
                            case 44:
                                int particlenum = aniEvent._KeyIndex - 40;
                                SimpleEffect effect = sender as SimpleEffect;
                                Transform particletrans = GameUtil.FindTransformByName(effect.transform, "particle" + particlenum.ToString("00"));
                                Transform ballParticle = GameUtil.FindTransformByName(particletrans, "Particle-crack01");
                                List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_owner._Buffs);
                                _owner.SetSendBuffEvents(buffEvents);
                                foreach (BuffEvent buffEvent in buffEvents)
                                {
                                    // Each copy's reach follows the crack particle's start size: a
                                    // start size of 4 gives a scope of 1.
                                    buffEvent._BuffScope = ballParticle.particleSystem.startSize * 0.25f;
                                }

                                // Buffs land at the crack particle's position, aimed along the
                                // projectile's forward direction.
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents, ballParticle.position, _owner.transform.forward);
                                return true;
                        }
                    }
                    break;
            }

            return false;
        }
    }

    /// <summary>
    /// Ends a wave: scaling to zero hides the projectile, and SetFinished marks it done.
    /// </summary>
    public class PetBaphometWaveFinishState : BaseProjectileState
    {
        public PetBaphometWaveFinishState()
        {
        }
        public PetBaphometWaveFinishState(Projectile owner) : base(owner)
        {
        }

        public override void Enter()
        {
            _owner.transform.localScale = new Vector3(0, 0, 0);
            _owner.SetFinished(true);
        }
    }
}
