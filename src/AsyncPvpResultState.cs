using UnityEngine;

/// <summary>
/// Stops both heroes and reports the result; the reply shows the result screen, whose close ends
/// the match.
/// </summary>
public class AsyncPvpResultState : AsyncPvpState
{
	public override void Enter()
	{
		_Manager._isStepEnd = false;
		_Manager.ToggleAuto(false);

		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero != null && hero._ActorRoot != null)
		{
			SingletonBase<GameInfo>.Instance.ToggleAutoPlay(hero._ActorRoot, false);
			if (_Manager._CurResultType == AsyncPvpManager.ResultType.Win)
			{
				hero._ActorRoot.ChangeState(Constants.ObjectState.ActorWinpose, true);
			}
		}
		_Manager.RequestResult();
	}
}
