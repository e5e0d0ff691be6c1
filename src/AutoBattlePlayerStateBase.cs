/*
 * Shared base for auto-battle player states. It holds the owning Player and two checks that
 * derived states call at the top of Update. CheckStageComplete reads the scene type and the
 * matching mode manager to decide whether play has ended. CheckInput hands control to ActorRun
 * when a living hero gives movement input.
 */
using UnityEngine;

public class AutoBattlePlayerStateBase : State<object>
{
	protected Player _owner;
	protected Constants.ShakeCameraMode _shakeCameraMode;
	
	public AutoBattlePlayerStateBase(Player owner)
	{
		// _owner is assigned only when IsPlayer returns true, and otherwise stays null.
		if (owner.IsPlayer())
		{
			_owner = owner;
		}
	}
	
	public bool CheckStageComplete()
	{
		// Scene types not listed here never count as complete.
		switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
		case SceneType.Field:
		case SceneType.ModeDailyDungeon:
			MapControllerBase stageController = MapControllerBase.GetStageController();
			
			if (stageController != null && stageController._StageState == Constants.StageState.Complete)
			{
				return true;
			}

			break;

		case SceneType.ModeInfinity:
			if (SingletonGameObjectBase<ModeInfinityManager>.Instance._CurStateType == ModeInfinityStateType.Result)
			{
				return true;
			}
			break;
		case SceneType.ModeBossRelay:
			if (SingletonGameObjectBase<ModeBossRelayManager>.Instance._State == ModeBossRelayManager.BossRelayState.End)
			{
				return true;
			}
			break;
		case SceneType.AsyncPvp:
			// 대전모드 결과화면으로 넘어가도 히어로가 죽거나
			// 다른 액터들이 놀고있으면(네트웍대전시)
			// 이쪽으로 넘어와서 이펙트가 오브젝트에 달라붙어있는 문제를 수정
			switch (SingletonGameObjectBase<AsyncPvpManager>.Instance._CurStateType)
			{
			case AsyncPvpStateType.Init:
			case AsyncPvpStateType.Ready:
				if(_owner != null && _owner.IsAIHero())	// 대전 초기화부터 판이 짜질때까지..
				{
					return true;
				}
				break;
			case AsyncPvpStateType.Result:		// 전투 결과화면으로..
				return true;
			}
			break;
		}

		return false;
	}
	
	public override void Update()
	{
        base.Update();
    }

    public bool CheckInput()
	{
		if (!_owner.IsHero() || _owner._IsDie)
		{
            return false;
		}

		// Movement with a length above 0.01 (squared above 0.0001) switches to ActorRun and
		// returns true, so the caller ends its Update.
		if (SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f)
		{
			_owner.ChangeState(Constants.ObjectState.ActorRun, true);
			return true;
		}

        return false;
	}
}
