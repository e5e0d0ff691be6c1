/*
 * Runs the seed shooter's fear state. Each frame it adds to the elapsed time and reports the
 * remaining abnormal time to the owner. Fear ends when the owner's colour fade stops or, if there
 * is no fade, when the abnormal time runs out. Control then goes to the next-action state.
 */
using UnityEngine;

public class SeedShooterFearState : MonsterFearState
{
	//-------------------------------------------------------------------------------------------------------------------
	public SeedShooterFearState( MonsterRootBase owner )
	: base( owner )
	{
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	protected override string GetClipName()
	{
		// Overrides the base clip choice so the monster plays the common idle clip while afraid.
		return Constants.ActorCommonAniName.idle_001.ToString();
	}
	
	//-------------------------------------------------------------------------------------------------------------------
	public override void Update()
	{
		bool isEnd = false;

		// Elapsed time only grows, and the reported remainder is clamped at zero; e.g. abnormal
		// time 2 with 2.5 elapsed reports 0.
		_elapsedTime += Time.deltaTime;

		// 현재 상태 이상 남은 시간 설정
		_owner.SetCurAbnormalTime( Mathf.Max(0.0f, _abnormalTime - _elapsedTime) );
		
		// While a colour fade is active, only the fader decides the end and the timer is ignored;
		// e.g. abnormal time 2 with 3 seconds elapsed still stays here while the fader is running.
		if( _IsColorFade == true )
		{
			if( _owner._ColorFader._IsFading == false )
			{
				isEnd = true;
			}
		}
		else if( _elapsedTime >= _abnormalTime )
		{
			isEnd = true;
		}
		
		if( isEnd == true )
		{
			_owner.ChangeState( Constants.ObjectState.ActorNextActionThink, true );
		}
	}
}
