/*
 * When entered, shows sub-mission slot MissionSlotIndex on the stage achievement UI if that UI
 * exists, then reports completion on the first processing call.
 */
using UnityEngine;

public class Direction_StageSubMission : Direction_ZoneBase
{
	public int MissionSlotIndex;

	/// <summary>
	/// Neither this method nor Leave calls the base, so the input lock and actor force-group
	/// handling of Direction_ZoneBase do not run.
	/// </summary>
	protected override void Enter()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageAchieve.GetDefaultName()) == true)
		{
			UIStageAchieve uiStageAchieve = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStageAchieve.GetDefaultName()) as UIStageAchieve;
			if (uiStageAchieve != null)
			{
				uiStageAchieve.ShowSubMission(MissionSlotIndex);
			}
		}
	}

	protected override void Leave()
	{
	}

	protected override void DirectionProccess()
	{
		DirectionComplete();
	}

	private void DirectionComplete()
	{
		_IsDirectionComplete = true;
	}
}
