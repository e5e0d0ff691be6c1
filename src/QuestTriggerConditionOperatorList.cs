using UnityEngine;

/// <summary>
/// The conditions of a quest trigger. They are checked together: with And all must be complete,
/// with Or one is enough; a trigger without conditions fires at once.
/// </summary>
[System.Serializable]
public class QuestTriggerConditionOperatorList
{
	[HideInInspector]
	[SerializeField]
	protected QuestTriggerConditionBase[] _questTriggerConditionList = new QuestTriggerConditionBase[0];

	public int _Count
	{
		get { return _questTriggerConditionList.Length; }
	}

	public void StartOperators()
	{
		for (int i = 0; i < _questTriggerConditionList.Length; i++)
			_questTriggerConditionList[i].StartProcess();
	}

	public bool _IsComplete(QuestTriggerOperatorType operatorType)
	{
		if (_questTriggerConditionList.Length == 0)
			return true;

		for (int i = 0; i < _questTriggerConditionList.Length; i++)
		{
			bool isComplete = _questTriggerConditionList[i]._IsComplete;
			if (operatorType == QuestTriggerOperatorType.Or && isComplete)
				return true;
			if (operatorType == QuestTriggerOperatorType.And && !isComplete)
				return false;
		}

		return operatorType == QuestTriggerOperatorType.And;
	}

	public void HandleUpdate()
	{
		for (int i = 0; i < _questTriggerConditionList.Length; i++)
			_questTriggerConditionList[i].HandleUpdate();
	}

	/// <summary>
	/// Every condition sees the message; true when one of them took it.
	/// </summary>
	public bool OnMessage(object sender, BaseEvent evt)
	{
		bool isTaken = false;
		for (int i = 0; i < _questTriggerConditionList.Length; i++)
		{
			if (_questTriggerConditionList[i].OnMessage(sender, evt))
				isTaken = true;
		}
		return isTaken;
	}

	public void ResetOperatorList()
	{
		for (int i = 0; i < _questTriggerConditionList.Length; i++)
			_questTriggerConditionList[i].ResetCondition();
	}
}
