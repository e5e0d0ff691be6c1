/// <summary>
/// Action_Count is 9, the number of actions declared before it, Action_None included.
/// </summary>
public enum DoAction
{
	Action_None,
	Action_ExistItem,
	Action_GiveQuest,
	Action_RewardQuest,
	Action_ShowDialogue,
	Action_ShowQuestDialogue,
	Action_ShowUI,
	Action_ExistSkill,
	Action_DelSkill,
	Action_Count
}
