using UnityEngine;

/// <summary>
/// Creates the hero's actor at its side of the arena, facing the opponent; the scene's next steps ask for
/// the opponent and join the match once the hero stands.
/// </summary>
public class AsyncPvpInitState : AsyncPvpState
{
	public override void Enter()
	{
		_Manager._SetPlayer = false;
		Vector3 look = _Manager._AsyncPos - _Manager._PlayerPos;
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(_Manager._PlayerPos, Quaternion.LookRotation(look), () =>
		{
			SingletonBase<CameraManager>.Instance.Initialize();
			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
			SingletonGameObjectBase<AsyncPvpManager>.Instance._SetPlayer = true;
		});
	}

	public override void Update()
	{
		if (_Manager._SetPlayer)
		{
			_Manager.ChangeState(AsyncPvpStateType.WaitAssetBundleLoaded);
		}
	}
}
