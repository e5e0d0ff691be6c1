/// <summary>
/// Auto-play switch: zero, the enum default, is None; Auto is 1.
/// </summary>
public enum AutoPlayType : int
{
    None = 0,
    Auto = 1,
}
