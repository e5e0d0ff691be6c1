using UnityEngine;

/// <summary>
/// The match is over: time runs again and the player returns to the village.
/// </summary>
public class AsyncPvpEndState : AsyncPvpState
{
	public override void Enter()
	{
		_Manager._isStepEnd = false;
		Time.timeScale = 1f;
		SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
	}
}
