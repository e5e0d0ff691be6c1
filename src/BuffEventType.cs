/// <summary>
/// Buff trigger kinds numbered 0 to 3, with None as the zero default.
/// </summary>
public enum BuffEventType : int
{
    None = 0,
    Damage = 1,
    ProjectileDamage = 2,
    Instant = 3,
}
