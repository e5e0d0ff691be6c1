/// <summary>
/// Trigger operators: Or is 0 and the default, and And is 1.
/// </summary>
public enum QuestTriggerOperatorType
{
	Or,
	And
}
