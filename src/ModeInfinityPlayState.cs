/// <summary>
/// The round: spawns the round's monsters up to their counts while the clock runs; when all of
/// them are killed the round is cleared (a round naming none runs on its clock). The clock running
/// out is handled by TimeCheck.
/// </summary>
public class ModeInfinityPlayState : ModeInfinityState
{
	public override void Update()
	{
		ModeInfinityManager.InfinityTableInfo table = _Manager._TableInfo;

		if (_Manager.GetCreateMonsterCount() < table._MaxCount)
		{
			_Manager.SpawnMonster();
		}
		if (0 < table._SubMonsterCode && _Manager.GetCreateSubMonsterCount() < table._SubMaxCount)
		{
			_Manager.SpawnSubMonster();
		}

		if (0 < table._MaxCount + table._SubMaxCount && table._MaxCount + table._SubMaxCount <= _Manager.GetMonsterKillCount() + _Manager.GetSubMonsterKillCount())
		{
			_Manager.ChangeState(ModeInfinityStateType.NextStageThink);
			return;
		}

		_Manager.TimeCheck();
	}

	public override void Leave()
	{
		_Manager.ArenaFloorAtkEnable(false);
	}
}
