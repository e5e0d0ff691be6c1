using UnityEngine;

/// <summary>
/// Places the hero, joins the match and builds the opponent; waits for both before the assets.
/// </summary>
public class AsyncPvpInitState : AsyncPvpState
{
	public override void Enter()
	{
		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero != null && hero._ActorRoot != null)
		{
			hero._ActorRoot.SetTransform(_Manager._PlayerPos, (_Manager._AsyncPos - _Manager._PlayerPos).normalized);
		}
		_Manager._SetPlayer = true;

		_Manager.RequestJoinAsyncPvp();
		_Manager.RequestAsyncPvpChallenger();
	}

	public override void Update()
	{
		if (_Manager._SetAsyncHero && _Manager._JoingComplete)
		{
			_Manager.ChangeState(AsyncPvpStateType.WaitAssetBundleLoaded);
		}
	}
}
