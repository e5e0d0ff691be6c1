using UnityEngine;

/// <summary>
/// An escorted NPC has finished its action: it stands, and the spawn step that waits on it runs
/// the after-action (first argument, a System.Action) through ExcuteAfterAction, once.
/// </summary>
public class EscortActionSuccessState : State<object>
{
	protected NpcRootBase _owner;
	protected System.Action _afterAction;

	public EscortActionSuccessState(NpcRootBase owner)
	{
		_owner = owner;
	}

	public override void SetActionValue(params object[] args)
	{
		if (args.Length > 0)
		{
			_afterAction = args[0] as System.Action;
		}
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(_owner.GetIdleAnimationName(), WrapMode.Loop, false);
	}

	public void ExcuteAfterAction()
	{
		System.Action afterAction = _afterAction;
		_afterAction = null;
		if (afterAction != null)
		{
			afterAction();
		}
	}
}
