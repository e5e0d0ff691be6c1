/*
 * Selects the configured stage on the world map UI, but only while that container exists. A stage
 * code of zero or less does nothing.
 */
using UnityEngine;

public class QuestTriggerAction_UIWorldmapSelectStage : QuestTriggerActionBase
{
	[SerializeField]
	private int _stageCode = 0;


	protected override void TriggerActionProccess()
	{
		if (_stageCode <= 0)
			return;

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIWorldmap.GetDefaultName()))
		{
			UIWorldmap uialertSelect = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIWorldmap.GetDefaultName()) as UIWorldmap;
			uialertSelect.SelectStage(_stageCode);
		}
	}
}
