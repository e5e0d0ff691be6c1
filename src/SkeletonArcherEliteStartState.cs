/*
 * Runs an elite archer's opening sequence as a three-step machine that Update advances. Ready
 * holds a start idle pose until the owner can fight or its direction trigger is set. Play runs the
 * start animation and its effect until the animation stops. Wait hands off to the ready-order or
 * next-action state once combat is allowed. Enter resets to Ready, ignores moving debuffs and sets
 * avoidance priority to 0; Leave restores both and deletes the start effect if Play never got to.
 * The EndAni animation event turns the owner's shadow back on and is consumed here.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcherEliteStartState : BaseMonsterState
{
    /// <summary>
    /// Current step; Enter and Leave both reset it to Ready.
    /// </summary>
    protected SkeletonArcherEliteStartState.State _state;

	/// <summary>
	/// Created when Ready ends and deleted by whichever of UpdatePlay or Leave runs first; each
	/// nulls it so the other does not delete it again.
	/// </summary>
	private SimpleEffect	_startEff;

	public SkeletonArcherEliteStartState( MonsterRootBase owner ) : base( owner )
	{
    }
	
    public override void Enter()
    {
        _state = SkeletonArcherEliteStartState.State.Ready;
        _owner._AnimationController.Play( "start_idle_001", WrapMode.Once );
		_owner.IgnoreMovingDebuff( true );
        // In a NavMeshAgent, priority 0 is the most important, so other agents steer around the
        // archer during the intro; Leave puts back the owner's own value.
        _owner._NavAgentController.avoidancePriority = 0;
    }

    public override void Update()
    {
        switch (_state)
        {
            case SkeletonArcherEliteStartState.State.Ready:
                UpdateReady();
                break;
            case SkeletonArcherEliteStartState.State.Play:
                UpdatePlay();
                break;
            case SkeletonArcherEliteStartState.State.Wait:
                UpdateWait();
                break;
        }
    }

    protected void UpdateReady()
    {
        if (_owner._IsAbleCombat)
        {
            // Only the top-ranked threat is used; the archer turns toward it on the horizontal
            // plane, keeping its own y so it does not tilt.
            if (_owner._ThreatLevelList.GetTargetByRank(0) != null)
            {
				bool makeMessage = true;
				// In a party game only the net master starts combat and sets the target; other
				// clients only turn to face it.
				if( SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party &&
					SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false )
					makeMessage = false;
				
				// 몬스터가 싸우는 대상 쪽으로 방향 전환하기.
				_owner.transform.LookAt( new Vector3( _owner._ThreatLevelList.GetTargetByRank(0).transform.position.x, _owner.transform.position.y, _owner._ThreatLevelList.GetTargetByRank(0).transform.position.z ) );

				if( makeMessage )
				{
					_owner.StartCombat( true );
					_owner.ChangeTarget( _owner._ThreatLevelList.GetTargetByRank( 0 ) );
				}
            }
        }
        
        // Play starts either when combat is possible or when the owner's direction trigger is set,
        // for example by SkeletonArcher_Elite.PreDirection, so the intro can run with no target.
        if (_owner._IsAbleCombat || _owner._DirectionTrigger)
        {
			_owner._AnimationController.Play( Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);

			// AssetBundleCacheAutoDelete 의 경우 SingleMap 끝나고 한방에 날라가도록 한것
			_startEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"), "AssetBundleCacheAutoDelete", _owner.transform, null);
			
            _state = SkeletonArcherEliteStartState.State.Play;
        }
    }

    protected void UpdatePlay()
    {
        // Waits for the start animation to stop, then removes the effect, takes moving debuffs
        // again and loops idle.
        if (_owner._AnimationController._IsPlaying == false)
        {
			if( _startEff != null )
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEff.GetHashCode(), 0);
				_startEff = null;
			}

			_owner.IgnoreMovingDebuff( false );
            _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop);
            _state = SkeletonArcherEliteStartState.State.Wait;
        }
    }

    protected void UpdateWait()
    {
		// Stays in looping idle until combat is possible; a client that is neither monster order
		// master nor net master waits for orders, others pick their next action.
		if( _owner._IsAbleCombat )
		{
			// NetMaster 지정할 건지 체크...
			if( !SingletonBase<GameInfo>.Instance.IsMonsterOrderMaster() &&
				SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == false )
				_owner.ChangeState( ObjectState.ActorReadyOrder );
			else
				_owner.ChangeState( ObjectState.ActorNextActionThink );
		}
    }

    /// <summary>
    /// Deletes the create objs.
    /// </summary>
    public override void Leave()
    {
        _state = SkeletonArcherEliteStartState.State.Ready;

        if (_startEff != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEff.GetHashCode(), 0);
            _startEff = null;
        }
        _owner.IgnoreMovingDebuff( false );
        _owner._NavAgentController.avoidancePriority = _owner.GetNavMeshAgentAvoidancePriority(); 
    }

    /// <summary>
    /// EndAni is answered here without reaching the base handler; every other event goes to the
    /// base class.
    /// </summary>
    public override bool OnMessage ( object senderObj, BaseEvent evt)
    {
        bool ret = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
                AnimationEvent animationEvent = evt as AnimationEvent;

                if (animationEvent != null)
                {
                    switch (animationEvent._AniEventType)
                    {
                        case AnimationEventType.EndAni:
                            {
								_owner._Shadow.SetActive(true);
                                ret = true;
                                break;
                            }
                    }
                }
                break;
        }

        if (ret)
            return true;

        return base.OnMessage(senderObj, evt);
    }
	
	public enum State : int
    {
        Ready,
        Play,
        Wait
    }
}
