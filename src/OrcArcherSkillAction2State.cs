/*
 * Runs the orc archer's second skill. When the skill animation starts, it spawns the 'atk02'
 * effect on the owner. On each Attack animation event it sends a copy of the state's buffs through
 * ObjectManager, and if any object is hit the owner switches to ActorRunAway. Leave stops the nav
 * agent and removes the effect.
 */
using System.Collections.Generic;

using UnityEngine;

public class OrcArcherSkillAction2State : MonsterSkillStateBase
{
    protected SimpleEffect _attackEffect = null;

    public OrcArcherSkillAction2State(MonsterRootBase owner) : base(owner)
    {
    }

    public override string GetSkillAnimationName()
    {
        // Skill number 2 maps to the 'atk03_001' clip in the orc archer actors.
        return _owner.GetSkillAnimationName(2);
    }

    public override void Enter()
    {
        base.Enter();
    }

    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();
        int effectKey = _owner.GetEffectPathKey("atk02");
        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectKey, "AssetBundleCacheAutoDelete", _owner.transform);
    }

    public override void Leave()
    {
        base.Leave();

        _owner._NavAgentController.Stop();
        if( _attackEffect != null )
        {
            // The effect is deleted by its hash code, and the field is cleared so a later Leave
            // does not delete it again.
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _attackEffect.GetHashCode() );
            _attackEffect = null;
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool result = false;
        switch( evt._commonEventType )
        {
            case CommonEventType.AnimationEvent:
            {
                AnimationEvent animationEvent = evt as AnimationEvent;
                switch( animationEvent._AniEventType )
                {
                    case AnimationEventType.Attack:
                    {
                        // Buffs are cloned for each attack, so _BuffEvents keeps the list as set
                        // for the next Attack event.
                        List<BuffEvent> buffEvents = GameUtil.CloneBuffList( _BuffEvents );
                        _owner.SetSendBuffEvents( buffEvents );
                        List<ObjectBase> damagedObjects = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( buffEvents );
                        // Hitting at least one object sends the owner into ActorRunAway. With no
                        // hits, the state carries on.
                        if( damagedObjects.Count > 0 )
                            _owner.ChangeState(Constants.ObjectState.ActorRunAway);

                        result = true;
                    }
                    break;
                }
            }
            break;
        }
        
        if( result )
            return true;
        
        return base.OnMessage( senderObj, evt );
    }
}
