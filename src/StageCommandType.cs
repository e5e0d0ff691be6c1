/// <summary>
/// Ten stage commands numbered 0 to 9; ObjectSpawn is the default.
/// </summary>
public enum StageCommandType
{
	ObjectSpawn,
	StageComplete,
	StageFail,
	ZoneWakeUp,
	ZoneComplete,
	ZoneMissionComplete,
	ZoneMissionFail,
	SpawnGroupWakeUp,
	SpawnObjectWakeUp,
	StartDirection
}
