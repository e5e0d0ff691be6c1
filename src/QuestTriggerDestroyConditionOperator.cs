using UnityEngine;

/// <summary>
/// The conditions on which a quest trigger is removed before it completes, joined by its
/// operator. Without conditions the trigger is never removed this way.
/// </summary>
[System.Serializable]
public class QuestTriggerDestroyConditionOperator
{
	[SerializeField]
	protected QuestTriggerOperatorType _operatorType = QuestTriggerOperatorType.Or;

	[HideInInspector]
	[SerializeField]
	protected QuestTriggerConditionOperatorList _destroyConditionList = new QuestTriggerConditionOperatorList();

	public bool _IsComplete
	{
		get { return _destroyConditionList._Count > 0 && _destroyConditionList._IsComplete(_operatorType); }
	}

	public void StartOperator()
	{
		_destroyConditionList.StartOperators();
	}

	public void HandleUpdate()
	{
		_destroyConditionList.HandleUpdate();
	}

	public bool OnMessage(object sender, BaseEvent evt)
	{
		return _destroyConditionList.OnMessage(sender, evt);
	}
}
