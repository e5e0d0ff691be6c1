/// <summary>
/// Trigger_Count is 13, the number of trigger kinds declared before it, Trigger_None included.
/// </summary>
public enum TriggerType
{
	Trigger_None,
	Trigger_TargetDungeon,
	Trigger_TargetDungeonClear,
	Trigger_InVillage,
	Trigger_NpcInteraction,
	Trigger_UiOpen,
	Trigger_InSquare,
	Trigger_InInfinityMode,
	Trigger_InPvpMode,
	Trigger_InBossRaid,
	Trigger_InBossRelay,
	Trigger_GetItem,
	Trigger_GetSkill,
	Trigger_Count
}
