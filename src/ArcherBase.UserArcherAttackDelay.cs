using UnityEngine;


//********************************************************************************
// 틀-궁수용 인게임 사용자 플레이어 기본공격 대기 상태 클래스
//********************************************************************************
public class UserArcherAttackDelayState : UserPlayerAttackDelayState
{
	#region Constructor & Destructor
	//********************************************************************************
	// 생성자
	//********************************************************************************
	public UserArcherAttackDelayState(Player owner) : base(owner)
	{

	}
	#endregion //Constructor & Destructor

	#region Actor State Method
	//********************************************************************************
	// 상태 업데이트
	//********************************************************************************
	public override void Update()
	{
		// Attack input is blocked while attacking; once Leave sets isAttackInputUpdate again,
		// joystick input here leaves the delay state at once.
		base.Update();

		//대기 중 이동 조이스틱 값이 멤버변수에서 변경시 바로 이동상태로 이동
		if(_owner.isAttackInputUpdate == true)
		{
			_owner.MoveInputProcess();
		}
	}

	#endregion //Actor State Method

}
