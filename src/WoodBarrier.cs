/// <summary>
/// Destructible wood barrier of the older regions: the same barrier as WoodBarrier002 (hits, hit
/// sound, crash effect), run by the WoodBarrier states, which play the plain "clash_obj_ani" clip.
/// </summary>
public class WoodBarrier : WoodBarrier002
{
	public override void InitStateMachine()
	{
		_StateMachine.SetGlobalState(new WoodBarrierGlobalState(this));
		_StateMachine.AddState(Constants.ObjectState.StageObjectIdle, new WoodBarrierIdleState(this));
		_StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, new WoodBarrierDamegedState(this));
		_StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, new WoodBarrierDestroyState(this));

		ChangeState(Constants.ObjectState.StageObjectIdle);
	}
}
