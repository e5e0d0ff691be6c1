using UnityEngine;

/// <summary>
/// The parameter holders of one quest trigger (its targets).
/// </summary>
[System.Serializable]
public class QuestTriggerParametersList
{
	[HideInInspector]
	[SerializeField]
	protected QuestTriggerParameters[] _questTriggerParametersList = new QuestTriggerParameters[0];
}
