/// <summary>
/// Animation event kinds numbered 0 to 16 with no gaps, so each value can index a seventeen-entry
/// table.
/// </summary>
public enum AnimationEventType : int
{
    Attack = 0,
    MovingStart = 1,
    MovingEnd = 2,
    SpawnEffect = 3,
    EndEffect = 4,
    Other = 5,
    EndAni = 6,
    Spasticity = 7,
    Buff = 8,
    PlaySound = 9,
    StartAni = 10,
    SpawnParticle = 11,
    SetShakeValue = 12,
    SetStiffTime = 13,
    SetShakeValueTest = 14,
    OustTest = 15,
    StiffTimeTest = 16,
}
