/// <summary>
/// Field play modes: Local is 0 and the default, Party 1, PVP 2.
/// </summary>
public enum FieldPlayType
{
	Local,
	Party,
	PVP
}
