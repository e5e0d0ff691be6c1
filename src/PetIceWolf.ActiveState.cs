/*
 * Runs the ice wolf's active skill. Enter plays the skill animation and starts a chain of effects
 * on the summoner. HOTween tweens serve as timers: each one tweens the effect's localPosition y to
 * its own current value, so nothing moves and only the OnComplete callbacks matter. Update sends
 * the stored buffs once per table tick while an effect exists, and it replays a loop sound while
 * _loop is set. Attack animation events build the first active skill's buffs and aim them at the
 * summoner.
 */
using OBTARIX;
using static OBTARIX.Audio;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PetIceWolfActiveState : PetActiveState
{
    protected SimpleEffect _startEffect;
    protected float _time;
    protected Transform _object;
    protected bool _loop;

    public PetIceWolfActiveState(PetBase owner) : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();
        this.AttachEffects();
        this._owner._AnimationController.Play("002_skill1", WrapMode.Once, false);
    }

    private void AttachEffects()
    {
        // This child model is hidden when the 1.3 second timer below completes.
        this._object = this._owner.transform.FindChild("model_pet_ice-wolf_001");
        // Without a summoner, none of the effects or timers below are created.
        if (this._owner._Summoner != null)
        {
            this._startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(565113, "AssetBundleCacheNoDelete", this._owner._Summoner.transform, null);
            // The first effect waits 0.55 seconds before the second effect replaces it in
            // _startEffect.
            HOTween.To(this._startEffect.transform, 0.55f, new TweenParms().Prop("localPosition", new PlugVector3Y(this._startEffect.transform.localPosition.y, false)).OnComplete(delegate {
                this._startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(565114, "AssetBundleCacheNoDelete", this._owner._Summoner.transform, null);
                // While _loop is set, Update replays the loop sound every frame.
                this._loop = true;
                SingletonGameObjectBase<SoundManager>.Instance.Play(453715, 1f, false, MagnifyType.None);
                // Three timers start together: 1.3 s hides the model and leaves, lifetime minus
                // one clears _loop, and the full lifetime ends the skill. For example, with
                // proj_lifevalue 5 the loop sound stops at 4 s and the skill ends at 5 s.
                HOTween.To(this._startEffect.transform, 1.3f, new TweenParms().Prop("localPosition", new PlugVector3Y(this._startEffect.transform.localPosition.y, false)).OnComplete(delegate {
                    this._object.gameObject.SetActive(false);
                    this.Leave();
                }));
                HOTween.To(this._startEffect.transform, ((float) SingletonGameObjectBase<DataTable>.Instance.GetData(480130001, "proj_lifevalue")) - 1f, new TweenParms().Prop("localPosition", new PlugVector3Y(this._startEffect.transform.localPosition.y, false)).OnComplete(delegate {
                    this._loop = false;
                }));
                HOTween.To(this._startEffect.transform, (float) SingletonGameObjectBase<DataTable>.Instance.GetData(480130001, "proj_lifevalue"), new TweenParms().Prop("localPosition", new PlugVector3Y(this._startEffect.transform.localPosition.y, false)).OnComplete(delegate {
                    this.DeleteEffects();
                    this.Leave();
                    // DeleteEffects must run before this line, because it reads _startEffect,
                    // which is overwritten here with the end effect.
                    this._startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(565115, "AssetBundleCacheNoDelete", this._owner._Summoner.transform, null);
                    SingletonGameObjectBase<SoundManager>.Instance.Play(453716, 1f, false, MagnifyType.None);
                    HOTween.To(this._startEffect.transform, 1f, new TweenParms().Prop("localPosition", new PlugVector3Y(this._startEffect.transform.localPosition.y, false)).OnComplete(delegate {
                        // The pet object is destroyed one second after the end effect appears.
                        UnityEngine.Object.Destroy(this._owner.gameObject);
                    }));
                }));
            }));
        }
    }

    private void DeleteEffects()
    {
        // The effect is deleted by its hash code, with no delay.
        SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(this._startEffect.GetHashCode(), 0f);
    }

    public override void Update()
    {
        // _time collects frame time until it reaches proj_tic seconds. For example, with proj_tic
        // 0.5 at 60 frames per second, buffs are sent about every 30 frames.
        this._time += Time.deltaTime;
        if (this._time >= ((float) SingletonGameObjectBase<DataTable>.Instance.GetData(480130001, "proj_tic")))
        {
            if (this._startEffect != null)
            {
                // Each tick sends the list returned by CloneBuffList rather than _BuffEvents
                // itself.
                List<BuffEvent> list = GameUtil.CloneBuffList(this._BuffEvents);
                this._owner.SetSendBuffEvents(list);
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(list, null, null);
            }
            // The timer resets even when no effect exists, so the tick spacing stays the same.
            this._time = 0f;
        }
        if (this._loop)
        {
            SingletonGameObjectBase<SoundManager>.Instance.Play(453715, 1f, false, MagnifyType.None);
        }
    }

    public override void Leave()
    {
        base.Leave();
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool handled = false;
        if (evt._commonEventType == CommonEventType.AnimationEvent)
        {
            AnimationEvent animationEvent = evt as AnimationEvent;
            if (animationEvent._AniEventType == AnimationEventType.Attack)
            {
                // A missing or dead summoner still counts as handled, so the base state never sees
                // this attack event.
                if ((this._owner._Summoner == null) || this._owner._Summoner._IsDie)
                {
                    return true;
                }
                // The buffs are built with the summoner as source, and each one is then retargeted
                // onto the summoner.
                List<BuffEvent> buffs = GameUtil.GetBuffs(this._owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), this._owner._Summoner, null);
                // A null list skips retargeting but is still passed to SetSendBuffEvents and
                // AutoDistributionBuffs.
                if (buffs != null)
                {
                    for (int i = 0; i < buffs.Count; i++)
                    {
                        buffs[i]._Target = this._owner._Summoner;
                    }
                }
                this._owner.SetSendBuffEvents(buffs);
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffs, null, null);
                handled = true;
            }
        }
        // Only attack animation events are consumed here; every other event goes to the base
        // state.
        if (handled)
        {
            return true;
        }
        return base.OnMessage(senderObj, evt);
    }
}
