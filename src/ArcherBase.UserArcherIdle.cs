/*
 * Idle state for the user archer. It runs the base idle logic and shows the attached arrow on
 * entry and hides it on leaving. UserArcherRunState does the same, so the arrow stays visible
 * while the archer waits or moves.
 */
using UnityEngine;


//********************************************************************************
// 사용자 플레어 상태 중 Idle 상태
//********************************************************************************
public class UserArcherIdleState : UserPlayerIdleState
{
	#region Member Variables									
	protected UserArcher _archerRoot;
	#endregion //Member Variables

	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherIdleState(Player owner) : base(owner)
	{
		// Keeps the owner as a UserArcher to reach _AttachedArrow.
		_archerRoot = _owner.GetComponent<UserArcher>();
	}

	//********************************************************************************
	// 상태 진입
	//********************************************************************************	
	public override void Enter()
	{
		base.Enter();
		//표시
		_archerRoot._AttachedArrow.SetActive(true);
	}

	//********************************************************************************
	// 상태 이탈
	//********************************************************************************
	public override void Leave()
	{
		base.Leave();
		//감추기
		_archerRoot._AttachedArrow.SetActive(false);
	}

}
