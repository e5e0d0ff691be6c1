/// <summary>
/// Code management owners: Self is 0 and the default, and StageController is 1.
/// </summary>
public enum UniqueCodeManageType
{
	Self,
	StageController
}
