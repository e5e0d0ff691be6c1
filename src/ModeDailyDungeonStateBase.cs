using UnityEngine;

/// <summary>
/// Base of the daily dungeon states; they drive the run through ModeDailyDungeonManager.
/// </summary>
public class ModeDailyDungeonStateBase : State<Object>
{
	protected ModeDailyDungeonManager _Manager { get { return SingletonGameObjectBase<ModeDailyDungeonManager>.Instance; } }

	protected void ChangeState(ModeDailyDungeonConstants.ModeDailyDungeonStateType stateType)
	{
		_Manager.ChangeState(stateType);
	}
}
