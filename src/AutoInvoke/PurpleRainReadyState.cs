/*
 * Runs a rain effect at the position of a given object, held as _OwnersOwner, after an optional
 * start delay. Enter resets the timer, and Update counts up to _StartDelay. PlayEffect then snaps
 * the projectile onto that object, plays the rain animation once along with the effect, and marks
 * the state as playing. When the rain animation stops, Update switches to CommonEnd and deletes
 * the effect through EffectManager. Attack events apply cloned buffs, using _CriticalRatio as crit
 * probability, at the object's current position or at its last recorded one.
 */
using Proj;
using ProtocolHelper;
using UnityEngine;
using System.Collections.Generic;
using Global;
using P2PAutoInvoke;
using OBTARIX;
using Network;
using NetProxy;
using Constants;
using Mecro;

namespace AutoInvoke
{
    //! @class AutoInvoke.PurpleRainReadyState
    //! @brief Purerain 레디 상태
    public class PurpleRainReadyState : BaseProjectileState
    {
        protected EffectProjectile _effectProjectile = null;
        protected SimpleEffect _effect = null;
        /// <summary>
        /// Seconds to wait after Enter before PlayEffect runs; exactly 0 plays it inside Enter.
        /// </summary>
        protected float _StartDelay; //EffectProjectile에서 Start일때 하나의 Animation을 출력해야 한다. 
        protected float _CurrentTime;
        protected bool _isPlaying = false;
        /// <summary>
        /// Object the rain centres on; only the three-argument constructor sets it, and a null
        /// value keeps PlayEffect from starting.
        /// </summary>
        protected ObjectBase _OwnersOwner;
        protected Transform _rainTranform = null;
        protected float _CriticalRatio;
        /// <summary>
        /// Last position taken in PlayEffect; the fallback hit point for Attack when _OwnersOwner
        /// is null.
        /// </summary>
        protected Vector3 _OwnersOwnerPos;

        public PurpleRainReadyState() : base()
        {
        }
        public PurpleRainReadyState(Projectile owner) : base(owner)
        {
        }

        public PurpleRainReadyState(float startdelay, float criticalratio, ObjectBase OwnersOwner) : base()
        {
            _StartDelay = startdelay;
            _OwnersOwner = OwnersOwner;
            _CriticalRatio = criticalratio;
            _OwnersOwnerPos = new Vector3(0, 0, 0);
        }

        public override void SetOwner(Projectile owner)
        {
            base.SetOwner(owner);

            // _effectProjectile is set only here, so PlayEffect relies on SetOwner having been
            // called.
            _effectProjectile = _owner as EffectProjectile;
        }
        
        public void PlayEffect()
        {
            // Guards against replaying; until PlayEffect succeeds, Update calls it every frame
            // once the delay has passed.
            if (_isPlaying)
            {
                return;
            }
            
            if ( _OwnersOwner == null)
            {
                return;
            }

            _OwnersOwnerPos = _OwnersOwner.transform.position;
            _owner.transform.position = _OwnersOwner.transform.position;
            _owner.transform.localScale = Vector3.one;
            _effect = _effectProjectile._Effect;


            //!< 레인 연출 추가
            _rainTranform = GameUtil.FindTransformByName(_effect.transform, "purpleworm_set_effect_rain_scale");
            if (_rainTranform != null)
            {
                // Once wrap mode makes the clip stop by itself, which is what Update watches to
                // end the state.
                _rainTranform.gameObject.animation["purpleworm_set_effect_rain"].wrapMode = WrapMode.Once;
                _rainTranform.gameObject.animation.Play("purpleworm_set_effect_rain");
            }
            
            // 이펙트 애니매이션 플레이 (임시)
            _effectProjectile._Effect.Play();
            _isPlaying = true;
        }

        public override void Enter()
        {
            base.Enter();
            _CurrentTime = 0.0f;
            _isPlaying = false;

            // Exact float comparison: only a delay of precisely 0 starts here, and any positive
            // delay waits for Update.
            if (_StartDelay == 0.0f)
            {
                PlayEffect();
            }
        }

        protected void ClearEffect()
        {
            if (_effect != null)
            {
                // Deleted by hash through EffectManager and cleared, so a repeat call does
                // nothing.
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
                _effect = null;
            }
        }

        public override void Update()
        {
            base.Update();

            if (_isPlaying)
            {
                // Only the rain child's animation finishing moves this state to CommonEnd.
                if ((_rainTranform != null) && (!_rainTranform.gameObject.animation.IsPlaying("purpleworm_set_effect_rain")))
                {
                    _owner.ChangeState(ObjectState.CommonEnd);
                    ClearEffect();
                }
            }
            else
            {
                _CurrentTime += Time.deltaTime;
                // Example: with _StartDelay 0.5 the effect starts on the first frame where the
                // summed deltaTime reaches 0.5.
                if(_CurrentTime >= _StartDelay)
                {
                    PlayEffect();
                }
            }
        }

        public override bool OnMessage(object sender, BaseEvent evt)
        {
            bool isMessageProcessed = false;

            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animEvt = evt as AnimationEvent;
                    switch (animEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                        {
                            //!< 공격이면 아래의 버프관련 함수 호출
                            List<BuffEvent> clonedBuffs = GameUtil.CloneBuffList(_owner._Buffs);
                            // Clones are handed to SetSendBuffEvents before the crit values are
                            // written into them.
                            _owner.SetSendBuffEvents(clonedBuffs);
                            for (int i = 0, size = clonedBuffs.Count; i < size; ++i)
                            {
                                DamageEvent de = clonedBuffs[i] as DamageEvent;
                                if (de != null)
                                {
                                    de._CriProbability = _CriticalRatio;
                                }
                            }
                            if (_OwnersOwner != null)
                            {
                                // Hits centre on the object's live position; when it is gone, on
                                // the position stored by PlayEffect, which is still zero if
                                // PlayEffect never ran.
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffs, _OwnersOwner.transform.position);
                            }
                            else
                            {
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffs, _OwnersOwnerPos);
                            }
                            isMessageProcessed = true;
                        }
                        break;
                    }
                }
                break;
            }

            // Handled Attacks stop here; every other event goes to the base handler.
            if (isMessageProcessed) return true;
            return base.OnMessage(sender, evt);
        }
    }
}
