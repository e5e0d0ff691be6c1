/// <summary>
/// Keys for passive buffs, 1 to 4; None, zero, marks no key.
/// </summary>
public enum BuffOverlapKey : int
{
    None = 0,
    Passive_PegasusAttackSpeedUp = 1,
    Passive_PegasusAttackUp = 2,
    Passive_CetrifugalForceAttackSpeedUp = 3,
    Passive_ManaShield = 4,
}
