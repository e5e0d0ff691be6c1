/*
 * Holds shared logic for colossus raid bosses: boss and monster type flags, a fixed nav agent
 * radius with the agent disabled, a vision buff, and a roar trigger. Each frame while the boss is
 * alive, CheckRoar groups HP percent into tenths and sets _useRoar when HP falls into a lower
 * group.
 */
using UnityEngine;
using Holoville.HOTween;
using static OBTARIX.DataTable;
using OBTARIX;
using Global;

public class ColossusBase : RaidMonsterBase
{
	/// <summary>
	/// Set to true by CheckRoar. While it stays true, no further HP thresholds are checked.
	/// </summary>
	public bool _useRoar;
	protected int _prevRoar;
	protected int _curRoar;
	public ColossusBase()
	{
	}

	protected override void SetTypes()
	{
		_ExistType |= Constants.ActorExistType.Boss;
		_ExistType |= Constants.ActorExistType.Monster;
	}

	protected override void InitNavMeshAgent()
	{
		_NavAgentController.radius = 0.09f;
		_NavAgentController.enabled = false;
	}

	public override void InitActorParameter()
	{
		base.InitActorParameter();

		_damageSoundPathKey = GetDamageSoundPathKey();
		_Height = 0.06f * _Scale;

		AddStatusBuffValue(ObjectStatusType.Buff_Vision, 10f);


		//hp percent : 80, 70, 60, 50, 40, 30, 20, 10, 0
		_useRoar = false;
		// (p + 9) / 10 rounds up to tenths: 100 gives 10, 81 gives 9, 80 gives 8, and 0 gives 0.
		_prevRoar = (GetPercent() + 9)/10;
		_curRoar = (GetPercent() + 9)/10;
	}

	public override string GetSkillAnimationName(int skillNum)
	{
		string _anim = string.Empty;
		switch( skillNum )
		{
		case 0:	_anim = "roar_001";	break;
		case 1:	_anim = "atk01";	break;
		case 2:	_anim = "atk02";	break;
		case 3:	_anim = "atk03";	break;
		}

		return _anim;
	}

	public static int GetDamageSoundPathKey()
	{
		return 457601;
	}

	protected override void Update()
	{
		base.Update();

		if(_IsDie == true)
			return;

		CheckRoar();
	}

	protected void CheckRoar()
	{
		if(_useRoar == false)
		{
			_curRoar = (GetPercent() + 9)/10;

			// The bounds 0 and 10 exclude full HP and zero HP. For example, a drop from 81% (group
			// 9) to 79% (group 8) sets the flag once. A drop across several groups also sets it
			// only once.
			if(0 < _curRoar && _curRoar < 10 && _prevRoar > _curRoar)
			{
				_prevRoar = _curRoar;
				_useRoar = true;
			}
		}
	}
}
