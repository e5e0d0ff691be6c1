/*
 * Shows a finger guide that moves from a start object to an end object. Each object is the first
 * entry of a quest parameter set, replaced by a child when its path finds one. The offsets, move
 * duration and alive time go to UIGuideFinger.Create. If either parameter set is missing or its
 * first entry is not a Component, nothing is shown.
 */
using UnityEngine;

public class QuestTriggerAction_ShowUIGuideFinger : QuestTriggerActionBase
{
	[SerializeField]
	protected QuestTriggerObjectParameters _startTargetParameter = null;		// 시작 타겟.

	[SerializeField]
	protected Vector3 _startOffset = Vector3.zero;								// 시작 오프셋.

	[SerializeField]
	protected QuestTriggerObjectParameters _endTargetParameter = null;			// 종료 타겟.

	[SerializeField]
	protected Vector3 _endOffset = Vector3.zero;								// 종료 오프셋.

	[SerializeField]
	protected float _aliveTime = 1.0f;											// 생존 시간.

	[SerializeField]
	protected float _duration = 1.0f;											// 이동 시간.

	[SerializeField]
	protected string _uidName = "1";

	[SerializeField]
	protected string _startPath = string.Empty;

	[SerializeField]
	protected string _endPath = string.Empty;

	protected override void TriggerActionProccess()
	{
		if (_startTargetParameter == null)
			return;

		Component startTargetComponent = _startTargetParameter.GetFirstParameter() as Component;
		if (startTargetComponent == null)
			return;

		GameObject startTargetObject = startTargetComponent.gameObject;

		// A path that matches nothing falls back to the component's own object instead of
		// cancelling the guide.
		Transform startChildTarget = GameUtil.FindChildByPath(startTargetComponent.transform, _startPath);
		if (startChildTarget != null)
			startTargetObject = startChildTarget.gameObject;

		// The end target is checked only after the start target resolves, and a missing end still
		// cancels the whole guide.
		if (_endTargetParameter == null)
			return;

		Component endTargetComponent = _endTargetParameter.GetFirstParameter() as Component;
		if (endTargetComponent == null)
			return;

		GameObject endTargetObject = endTargetComponent.gameObject;

		Transform endChildTarget = GameUtil.FindChildByPath(endTargetComponent.transform, _endPath);
		if (endChildTarget != null)
			endTargetObject = endChildTarget.gameObject;
		
		UIGuideFinger.Create(_uidName, startTargetObject, endTargetObject, _startOffset, _endOffset, _duration, _aliveTime);
	}
}
