/*
 * Runs the archer's skill 3. StartSkillAnimation places an attack effect on the owner. The Attack
 * animation event sends a cloned copy of the skill's buff events through the owner and the object
 * manager. Once the skill delay is over and the animation has stopped, the archer switches to the
 * run-away state. Leave deletes the effect if it is still alive.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

// "머리이동" 공격
// __2015_SEASON2__
public class SkeletonArcherSkillAction3State : MonsterSkillStateBase
{
	#region ********** Member Variables **********
	/// <summary>
	/// Effect created when the skill animation starts, deleted and nulled in Leave.
	/// </summary>
	protected SimpleEffect  _attackEffect;
	#endregion	// ********** Member Variables **********


    public SkeletonArcherSkillAction3State( MonsterRootBase owner ) : base( owner )
    {   }


    public override string GetSkillAnimationName()
    {
        // Asks the owner for its animation name for skill slot 3.
        return _owner.GetSkillAnimationName( 3 );
    }

    public override void Enter()
    {
        base.Enter();
    }

    /// <summary>
    /// Starts the skill animation.
    /// </summary>
    public override void StartSkillAnimation()
    {
        base.StartSkillAnimation();

		int key = _owner.GetEffectPathKey( "atk03" );
        _attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( key, "AssetBundleCacheAutoDelete", _owner.transform );
    }

    /// <summary>
    /// Deletes the create objs.
    /// </summary>
    public override void Leave()
    {
        base.Leave();

		_owner._NavAgentController.Stop( false );// 스킬 시전 중 이동함.

        if( _attackEffect != null )
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _attackEffect.GetHashCode(), 0f );
            _attackEffect = null;
        }
    }
	
	public override void Update()
	{
        // The target delay is advanced every frame, before the skill delay is checked.
        UpdateTargetDelay();

        // 이름이 이상하지만... 스킬 공격 시 걸리는 시간임.
		if( _checkStartDelay )
		{
            UpdateDelay();
		}
        else
        {
            // Reached only after _checkStartDelay clears; on the first frame the animation is no
            // longer playing, the state changes to ActorRunAway.
            if( _owner._AnimationController._IsPlaying == false )
            {
                _owner.ChangeState(ObjectState.ActorRunAway);
            }
        }
	}

    /// <summary>
    /// Called when [message].
    /// </summary>
    /// <param name="senderObj">The sender obj.</param>
    /// <param name="evt">The evt.</param>
    /// <returns></returns>
    public override bool OnMessage ( object senderObj, BaseEvent evt )
    {
        bool ret = false;

        switch( evt._commonEventType )
        {
            case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch( animationEvent._AniEventType )
				{
                    case AnimationEventType.Attack:
                    {
                        // The buff list is cloned for each hit, so the owner and the distribution
                        // get a copy instead of the skill's own _BuffEvents.
                        List<BuffEvent> event0List = GameUtil.CloneBuffList( _BuffEvents );
                        _owner.SetSendBuffEvents( event0List );
                        SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(	event0List );

                        // The Attack event is consumed here; other events fall through to the base
                        // handler.
                        ret = true;
                        break;
                    }
                }
                break;
        }

        if( ret )
            return true;
        else
            return base.OnMessage(senderObj, evt);
    }
}
