using UnityEngine;

/// <summary>
/// Shows both fighters on the HUD, sets the match clock and plays the ready notice, then starts
/// the round.
/// </summary>
public class AsyncPvpReadyState : AsyncPvpState
{
	/// <summary>
	/// Length of a match in seconds (no table value names it).
	/// </summary>
	public const float BattleTime = 90f;
	public const float ReadyTime = 3f;

	public override void Enter()
	{
		_Manager._CurResultType = AsyncPvpManager.ResultType.Draw;
		_Manager.SetCharacterInfoToHud(UIAsyncPvpHud.InfoConatinerIdx.Hero);
		_Manager.SetCharacterInfoToHud(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero);
		_Manager.SetTotalTime(BattleTime);
		_Manager._isStepEnd = true;

		UIModeNotice.Create(UIModeNotice.NoticeType.ReadyFight, ReadyTime, () =>
		{
			SingletonGameObjectBase<AsyncPvpManager>.Instance.ChangeState(AsyncPvpStateType.Start);
		});
	}
}
