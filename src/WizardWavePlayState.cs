using UnityEngine;
using System.Collections.Generic;
using TableInSampe;

/// <summary>
/// Projectile state that plays a wave effect, applies the owner's buffs on an attack animation
/// event, and ends when the animation stops.
/// </summary>
public class WizardWavePlayState : BaseProjectileState
{
    protected EffectProjectile _effectProjectile;

    public WizardWavePlayState()
    {

    }

    public WizardWavePlayState(Projectile owner)
        : base(owner)
    {
        // The cast gives null if the owner is not an EffectProjectile, and Update would then
        // throw, so the owner must be one.
        _effectProjectile = _owner as EffectProjectile;
    }

    public override void SetOwner(Projectile owner)
    {
        base.SetOwner(owner);
        _effectProjectile = _owner as EffectProjectile;
    }

    public override void Update()
    {
        // A missing effect ends the state straight away, just as a finished animation does.
        if (_effectProjectile._Effect == null || !_effectProjectile._Effect._IsAnimationPlaying)
        {
            _effectProjectile.ChangeState(Constants.ObjectState.CommonEnd);
        }
    }

    public override bool OnMessage(object sender, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent aniEvent = evt as AnimationEvent;

                switch (aniEvent._AniEventType)
                {
                    case AnimationEventType.Attack:
                        // Buffs are cloned each time, so repeated attack events never share or
                        // change the owner's own list.
                        List<BuffEvent> buffEvts = GameUtil.CloneBuffList(_owner._Buffs);
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvts);
                        break;
                }
                break;
        }

        // Always returns false, even after handling an event.
        return false;
    }
}
