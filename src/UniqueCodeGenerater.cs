/*
 * Hands out negative object codes from two counters that each step down by one per call. The self
 * counter serves objects not spawned by the stage controller; the stage counter serves
 * stage-controller spawns. Init resets both counters, and in Party or PVP play, when this client
 * is the net master of that mode, it moves the self counter's start down by 500000.
 */
using UnityEngine;

public class UniqueCodeGenerater
{
	private const int _p2pIDCatagory = -500000;

	#region private field

	int _selfManageUniqueCode = 0;
	int _stageManageUniqueCode = -50000000;

	#endregion private field

	public UniqueCodeGenerater()
	{
	}

	/// <summary>
	/// Must run before codes are taken for a session, because the counters otherwise continue from
	/// earlier values.
	/// </summary>
	public void Init()
	{
		_selfManageUniqueCode = 0;
		_stageManageUniqueCode = -50000000;

		switch(SingletonBase<GameInfo>.Instance._FieldPlayType)
		{
		case FieldPlayType.Local:
			break;

		case FieldPlayType.Party:
		// Example: as Party net master the self counter starts at -500000, so the first self code
		// is -500001 instead of -1.
		if( SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster == true ) {
				_selfManageUniqueCode += _p2pIDCatagory;
			}
			break;

		case FieldPlayType.PVP:
		if( SingletonGameObjectBase<PVPNetManager>.Instance._NetMaster == true ) {
				_selfManageUniqueCode += _p2pIDCatagory;
			}
			break;
		}
	}

	#region pulblic interface

	public int GetCode(ObjectBase objectBase, bool spawnByStageController)
	{
		UniqueCodeManageType codeManageType = UniqueCodeManageType.Self;

		if (spawnByStageController)
		{
			codeManageType = UniqueCodeManageType.StageController;
		}
		else
		{
			codeManageType = UniqueCodeManageType.Self;
		}

		return GetCode(codeManageType);
	}

	public int GetCode(UniqueCodeManageType manageType)
	{
		switch (manageType)
		{
			case UniqueCodeManageType.Self:
			return GetSelfManageUniqueCode();
			case UniqueCodeManageType.StageController:
			return GetStageManageUniqueCode();
		}

		// Any other manage type gets 0.
		return 0;
	}

	#endregion pulblic interface

	#region private

	int GetSelfManageUniqueCode()
	{
		// Decrements before returning, so the first code is one below the start value; the stage
		// counter's first code is -50000001.
		_selfManageUniqueCode -= 1;
		return _selfManageUniqueCode;
	}

	int GetStageManageUniqueCode()
	{
		_stageManageUniqueCode -= 1;
		return _stageManageUniqueCode;
	}

	#endregion private
}
