using UnityEngine;
using Constants;

/// <summary>
/// Pet의 공통 전역 상태. 
/// PetBase 상속 소환수는 이것을 사용해야함. 필요시 상속 해서 사용
/// 모든 상태에서 전역적으로 실행되는  State.
/// </summary>
public class PetDrakeGlobalState : PetGlobalState
{
	/// <summary>
	/// This global state only forwards to the base handling.
	/// </summary>
	public PetDrakeGlobalState(PetBase owner) : base(owner)
	{
	}

	/// <summary>Message 처리.</summary>
	public override bool OnMessage(object sender, BaseEvent evt)
	{
		return base.OnMessage(sender, evt);
	}
}
