using UnityEngine;
using Constants;

/// <summary>
/// 각각의 소환수는 이 기본 상태에서 상속받는다. 
/// 소환수 동작을 기획에 맞게끔 변경 하여 작업 하면된다.
/// </summary>
public class PetFireGolemStartState : PetStartState
{
	// 등장 이펙트.
	protected SimpleEffect _spawnEffect = null;

	public PetFireGolemStartState(PetBase owner) : base(owner)
	{
	}

	public override void Enter()
	{
		// The start state is skipped: entering it immediately moves on to the active state.
		_owner.ChangeState(Constants.ObjectState.PetActive);
		return;
	}
}
