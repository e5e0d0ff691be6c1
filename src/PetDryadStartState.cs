using UnityEngine;
using Constants;

/// <summary>
/// 각각의 소환수는 이 기본 상태에서 상속받는다. 
/// 소환수 동작을 기획에 맞게끔 변경 하여 작업 하면된다.
/// </summary>
public class PetDryadStartState : PetStartState
{
	/// <summary>
	/// The base start flow is kept as is, unlike the pets that skip straight to the active state.
	/// </summary>
	public PetDryadStartState(PetBase owner) : base(owner)
	{
		
	}
}
