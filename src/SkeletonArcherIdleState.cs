/*
 * Idle state that re-shows the shadow, stops movement and loops the idle clip.
 */
using UnityEngine;
using Constants;

// __2015_SEASON2__
public class SkeletonArcherIdleState : MonsterIdleState
{
    public SkeletonArcherIdleState( MonsterRootBase owner ) : base( owner )
    {

    }

    public override void Enter()
    {
		_owner._Shadow.SetActive(true);// 어뎁터에서 꺼버리는 경우가 있다.
        _owner._MoveController.Stop();
        _owner._AnimationController.Play( _owner.GetIdleAnimationName(), WrapMode.Loop );

		// Starting the loop at a random time keeps archers that go idle together out of step;
		// skipped when there is no current clip.
		if( _owner._AnimationController._CurClip != null )
			_owner._AnimationController.SetCureentClipTime( UnityEngine.Random.Range( 0, _owner._AnimationController._CurClip.length ) );
    }
}
