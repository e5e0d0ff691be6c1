/*
 * Run state for the user archer. It runs the base run logic, shows the attached arrow on entry and
 * hides it on leave, matching the idle state so the arrow stays visible between idle and running.
 */
using UnityEngine;


//********************************************************************************
// 사용자 플레어 상태
//********************************************************************************
public class UserArcherRunState : UserPlayerRunState
{
	#region Member Variables
	protected UserArcher _archerRoot;
	#endregion //Member Variables

	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherRunState(Player owner) : base(owner)
	{
		// Keeps the owner as a UserArcher to reach _AttachedArrow.
		_archerRoot = _owner.GetComponent<UserArcher>();
	}
	#endregion //Constructor & Destructor

	#region Actor State Method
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
	#endregion //Actor State Method

}
