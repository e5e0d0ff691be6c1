/*
 * Runs the boss's weapon-throw skill. Enter caches the right-hand weapon transform and clears the
 * stored target point, StartSkillAnimation attaches a particle to the weapon, and
 * TargetDelayAfterAction records where the target stands. When the Attack animation event arrives,
 * the particle is removed and a projectile is spawned at the weapon with its own three-state
 * machine: a ready state, a throw state that flies to the recorded point hitting each object at
 * most once on the way and then explodes, and a finish state with a delay of 3. Leave removes the
 * particle if the throw never happened.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


public class BaphometSkillAction5State : BaphometSkillStateBase {

    /// <summary>
    /// Wind-up particle on the weapon, removed at the Attack event or on Leave, whichever comes
    /// first.
    /// </summary>
    protected SimpleParticle _effect;
    /// <summary>
    /// Found by name under the owner once and kept for later entries; the Attack handler repeats
    /// the lookup if it is still null.
    /// </summary>
    protected Transform _weaponTrans = null;
    /// <summary>
    /// Reset to zero on every Enter and filled only when a target exists at TargetDelayAfterAction.
    /// </summary>
    Vector3 _targetPos = Vector3.zero;
    protected bool _isTrace = true;

    public BaphometSkillAction5State(MonsterRootBase owner) : base(owner)
    {
        _aniNum = 5;
    }

    public override void Enter()
    {
        base.Enter();

        _targetPos = Vector3.zero;
        if (_weaponTrans == null)
        {
            _weaponTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
        }

        _isTrace = true;
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

        _effect = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("skill_05_ef"), "AssetBundleCacheAutoDelete", _weaponTrans);

    }

    public override void TargetDelayAfterAction()
    {
        if (_owner._TargetObject != null)
        {
            // The point is captured here and not at the throw, so the axe flies to where the
            // target stood at this moment even if it moves afterwards.
            _targetPos= _owner._TargetObject.transform.position;
        }
        base.TargetDelayAfterAction();
    }

    public override void Update()
    {
        base.Update();

    }

    public override void Leave()
    {
        base.Leave();
        // Clears a wind-up particle left behind when the skill is interrupted before its Attack
        // event.
        DeleteEffect();
    }

    protected void DeleteEffect()
    {
        if(_effect != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_effect.GetHashCode(), 0f);
            // Clearing the field makes a second call, from Leave after Attack, do nothing.
            _effect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool isExecuted = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent aniEvt = evt as AnimationEvent;
                    switch (aniEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            {
                                if (_weaponTrans == null)
                                {
                                    _weaponTrans = GameUtil.FindTransformByName(_owner.transform, "weapon_r");
                                }
                                _isTrace = false;
                                DeleteEffect();
                                // Fallback aim when there is no target: 5 * 0.01 = 0.05 units
                                // straight ahead of the boss.
                                Vector3 targetPos = _owner.transform.position + (_owner.transform.forward * 5 * 0.01f);
                                if (_owner._TargetObject != null)
                                {
                                    targetPos = _targetPos;
                                    Vector3 destDir = (
                                        new Vector3(SingletonBase<CameraManager>.Instance._mainCamera._camera.transform.position.x, _owner.transform.position.y, SingletonBase<CameraManager>.Instance._mainCamera._camera.transform.position.z)
                                        - _owner.transform.position).normalized;
                                }


                                // Explosion buffs come from the code one past monster_skill5_code,
                                // so a skill code of 7000 would read buffs for 7001.
                                int explosionBuffEffectPathKey = (System.Int32)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill5_code") + 1;
                                List<BuffEvent> explosionBuffs = GameUtil.GetBuffs(explosionBuffEffectPathKey, _owner, null);


                                // Flight hits use the skill's own _BuffEvents through the default
                                // projectile info; the explosion list above is separate.
                                Proj.ProjectileInfo projInfo = GameUtil.GetDefaultProjectileInfo(_owner, _BuffEvents);

                                // Every throw builds a fresh state machine, so no flight state is
                                // shared between projectiles.
                                StateMachine<Constants.ObjectState, object> _projectileStateMachine = new StateMachine<Constants.ObjectState, object>();

                                ProjectileReadyState projReadyState = new ProjectileReadyState();
                                projReadyState.SetActionValue(0f);
                                _projectileStateMachine.AddState(Constants.ObjectState.CommonStart, projReadyState);

                                BaphometWeaponThrowState projMoveState = new BaphometWeaponThrowState();
                                // Argument order must be int effect key, Vector3 point, buff list,
                                // matching the type checks in
                                // BaphometWeaponThrowState.SetActionValue.
                                projMoveState.SetActionValue(_owner.GetEffectPathKey("skill_05_axehit"), targetPos, explosionBuffs);
                                _projectileStateMachine.AddState(Constants.ObjectState.CommonMove, projMoveState);

                                _projectileStateMachine.AddState(Constants.ObjectState.CommonEnd, new BaphometWeaponFinishState());
                                int id = (System.Int32)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "monster_skill5_code");
                                // Speed is read from the skill row's proj_spd and scaled by 0.01,
                                // so proj_spd 500 gives a velocity of 5.
                                var speed = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(id, "proj_spd");
                                projInfo._Velocity = speed * 0.01f;
                                Projectile proj = SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_owner.GetEffectPathKey("skill_05_axe"), "AssetBundleNoCache", _weaponTrans.position, projInfo, _projectileStateMachine);

                                if (proj != null)
                                {
                                    // Position is set again after creation, and the rotation
                                    // copies the boss's facing, then turns a further 180 degrees
                                    // about the projectile's own up axis.
                                    proj.transform.position = _weaponTrans.position;
                                    proj.transform.rotation = _owner.transform.rotation;
                                    proj.transform.rotation *= Quaternion.Euler(new Vector3(0f, 180f, 0f));
                                }
                                // Only the Attack event is marked handled; all other messages fall
                                // through to the base handler.
                                isExecuted = true;
                                break;
                            }
                        default:
                            break;
                    }
                }
                break;

            default:
                break;
        }
        if(isExecuted)
        {
            return isExecuted;
        }

        return base.OnMessage(senderObj, evt);;
    }

    /// <summary>
    /// Flight state: tweens the projectile from its spawn point to the stored target, applying
    /// flight buffs along the way and the explosion on arrival.
    /// </summary>
    public class BaphometWeaponThrowState : BaseProjectileState
    {
        protected int _explosionEffectPathKey;
        protected Vector3 _targetPos;
        /// <summary>
        /// Lift of 0.01 along the projectile's up axis, added to the path's end point and taken off
        /// again when placing the explosion effect.
        /// </summary>
        protected float height = 0.01f;
        protected List<BuffEvent> _explosionBuffs = null;
        protected float _elaspedTime = 0f;
        /// <summary>
        /// Overlap checks run once the accumulated time reaches this many seconds.
        /// </summary>
        protected float _attackTick = 0.02f;
        /// <summary>
        /// Unique codes already hit by this projectile, so each object receives the flight buffs at
        /// most once per throw.
        /// </summary>
        protected List<int> _attackedUidList = new List<int>();

        public BaphometWeaponThrowState()
        {

        }

        public BaphometWeaponThrowState(Projectile owner)
            : base(owner)
        {

        }

        /// <summary>
        /// Needs at least three arguments, or indexing throws; an argument of the wrong type leaves
        /// its field unchanged.
        /// </summary>
        public override void SetActionValue(params System.Object[] args)
        {
            
            if(args[0] is int){
                _explosionEffectPathKey = (int)args[0];
            }
            if (args[1] is Vector3)
            {
                _targetPos = (Vector3)args[1];
            }

            if (args[2] is List<BuffEvent>)
            {
                _explosionBuffs = (List<BuffEvent>)args[2];
            }
        }

        public override void Enter()
        {
            base.Enter();


            // Every child renderer, inactive ones included, gets the toon cube map if that slot is
            // empty and a _Color of black at half alpha; Renderer.material gives each renderer its
            // own material instance, so the shared asset is untouched.
            Renderer[] rendererList = _owner.gameObject.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < rendererList.Length; i++)
            {
                if(rendererList[i].material != null)
                {
                    if (rendererList[i].material.HasProperty("_ToonShade") && rendererList[i].material.GetTexture("_ToonShade") == null)
                    {
                        rendererList[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
                    }

                    if (rendererList[i].material.HasProperty("_Color"))
                    {
                        rendererList[i].material.SetColor("_Color", new Color(0f, 0f, 0f, 0.5f));
                    }
                }

            }
                    


            // A two-point linear path: the current position and the target lifted by height.
            Vector3[] wayPoints = new Vector3[2];
            wayPoints[0] = _owner.transform.position;
            wayPoints[1] = _targetPos + (_owner.transform.up * height);


            // With SpeedBased, HOTween reads _Velocity as a speed, so flight time grows with
            // distance.
            HOTween.To(_owner.transform
                        , _owner._Velocity
                        , new TweenParms().Prop("position", new PlugVector3Path(wayPoints, false, PathType.Linear))
                        .SpeedBased()
                        .OnComplete(() =>
                        {
                            // On arrival the first child is hidden and the explosion is applied,
                            // and only then does the projectile move to its end state.
                            Transform objMesh = _owner.transform.GetChild(0);
                            if (objMesh != null)
                            {
                                objMesh.gameObject.SetActive(false);
                            }


                            Explosion();
                            _owner.ChangeState(Constants.ObjectState.CommonEnd);

                        })
                );
        }

        public override void Update()
        {
            base.Update();

            _elaspedTime += Time.deltaTime;
            if (_elaspedTime >= _attackTick)
            {
                // The timer resets to zero instead of subtracting the tick, so leftover time is
                // dropped; at 60 frames per second, about 0.0167 s per frame, a check runs every
                // second frame.
                _elaspedTime = 0f;
                
                // A fresh copy of the owner's buffs is used for both the search and the
                // distribution on each check.
                List<BuffEvent> buffs = GameUtil.CloneBuffList(_owner._Buffs);

                List<ObjectBase> detectedObjects = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffs);

                // Walking backwards keeps the remaining indices valid while already-hit objects
                // are removed, leaving only first-time hits.
                for (int i = detectedObjects.Count - 1; i >= 0; i--)
                {
                    if(!_attackedUidList.Contains(detectedObjects[i]._UniqueCode) )
                    {
                        _attackedUidList.Add(detectedObjects[i]._UniqueCode);
                    }else{
                        detectedObjects.Remove(detectedObjects[i]);
                    }
                }

                if(0 < detectedObjects.Count )
                {
                    SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(detectedObjects, buffs);
                }

            }
            
        }

        protected void Explosion()
        {
            // Explosion buffs are cloned before use and spread from the projectile's position in
            // the direction opposite its forward.
            List<BuffEvent> buffs = GameUtil.CloneBuffList(_explosionBuffs);

            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(
                buffs
                , _owner.transform.position
                , -_owner.transform.forward); 


            // The effect is placed height below the projectile, parented to it, and tinted the
            // same way as the projectile's renderers.
            SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_explosionEffectPathKey, "AssetBundleNoCache", _owner.transform.position - (_owner.transform.up * height), _owner.transform.rotation);
            effect.SetParent(_owner.transform);

            Renderer[] rendererList = effect.gameObject.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < rendererList.Length; i++)
            {
                if (rendererList[i].material != null)
                {
                    if (rendererList[i].material.HasProperty("_ToonShade") && rendererList[i].material.GetTexture("_ToonShade") == null)
                    {
                        rendererList[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
                    }

                    if (rendererList[i].material.HasProperty("_Color"))
                    {
                        rendererList[i].material.SetColor("_Color", new Color(0f, 0f, 0f, 0.5f));
                    }
                }

            }

        }
    }

    public class BaphometWeaponFinishState : ProjectileFinishState
    {
        public BaphometWeaponFinishState()
        {

        }

        public BaphometWeaponFinishState(Projectile owner)
            : base(owner)
        {

        }

        public override void Enter()
        {
            base.Enter();

            // Set after base Enter, so 3 replaces whatever the base state put in _delayTime.
            _delayTime = 3f;
        }
    }
}
