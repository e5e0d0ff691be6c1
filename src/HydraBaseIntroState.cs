/*
 * Plays the boss intro animation "start_001" once on entry. When it stops playing, switches to the
 * owner's looping idle animation, marks the start direction as ended and moves to End. Leave
 * resets the phase to Ready. While in this state, OnMessage swallows StartAni animation events and
 * passes every other event to the base state.
 */
using UnityEngine;
using Constants;

public class HydraBaseIntroState : BaseMonsterState
{
	public enum DirectionState
	{
		Ready ,
		Play ,
		End
	}
	
	/// <summary>
	/// Only set to true here, when the intro animation finishes. This class never clears it.
	/// </summary>
	protected bool _endStartDirection;
	
	private DirectionState _state;

	public HydraBaseIntroState( MonsterRootBase owner ) : base( owner )
	{
	}
	
	public override void Enter()
	{
		_owner._AnimationController.Play( EnumHelper.FastToString<ActorCommonAniName>( ActorCommonAniName.start_001 ) , WrapMode.Once , true );
		
		_state = DirectionState.Play;		
	}
	
	public override void Update()
	{
		base.Update();
		
		// Only the Play phase does any work, so the idle animation is started exactly once per
		// entry.
		if ( _state == DirectionState.Play )
		{
			if ( !_owner._AnimationController._IsPlaying )
			{
				_endStartDirection = true;
				_state = DirectionState.End;

				string idleAniName = _owner.GetIdleAnimationName();
				_owner._AnimationController.Play( idleAniName , WrapMode.Loop , true );
			}
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		
		_state = DirectionState.Ready;
	}
	
	public override bool OnMessage( System.Object senderObj , BaseEvent evt )
	{
		bool ret = false;
		
		switch ( evt._commonEventType )
		{
		case CommonEventType.AnimationEvent :
			{
				AnimationEvent anEvt = evt as AnimationEvent;
				switch ( anEvt._AniEventType )
				{
				// Returning true here keeps StartAni events from reaching the base handler during
				// the intro.
				case AnimationEventType.StartAni :
					ret = true;
					break;
				}
			}
			break;
		}
		
		if ( ret == true )
		{
			return ret;
		}
		
		return base.OnMessage( senderObj , evt );
	}
}
