/*
 * Sets up the powder drop: its pickup radius, model path key and the three powder states. The
 * state machine enters Up only after two end-of-frame waits.
 */
using UnityEngine;
using System.Collections;

public class PowderDropItem : DropItemBase
{

	public PowderDropItem()
	{	
	}

	protected override void _Init()
	{
		_Radius = 0.005f; //Orge코인 획득 반구의 자리.
	}

	protected override int GetModelPathKey()
	{
		return 200967;
	}

	protected override void InitStates()
	{
		_stateMachine.AddState(Constants.DropItemState.Up, new PowderDropUpState(this));
		_stateMachine.AddState(Constants.DropItemState.Wait, new PowderDropWaitState(this));
		_stateMachine.AddState(Constants.DropItemState.Direction, new PowderDropDirectionState(this));

		// States are registered before the coroutine starts, so Up exists by the time ChangeState
		// runs.
		StartCoroutine(ChangeStartState());
	}

	protected IEnumerator ChangeStartState()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame(); //Arrangement Caseを使っていると、一回のFrameに処理しきれなくてこのタイミングが行われることもある。

		_stateMachine.ChangeState(Constants.DropItemState.Up);
	}
}
