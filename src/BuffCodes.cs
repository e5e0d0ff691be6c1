/// <summary>
/// Buff identifiers: most are nine-digit codes in three contiguous runs, plus the sentinel values
/// Fake (-1) and None (0).
/// </summary>
public enum BuffCodes : int
{
    Fake = -1,
    None = 0,
    Status_Up = 330110001,
    Hp_Up = 330110002,
    Mp_Up = 330110003,
    PetSkill_HPRecovery = 330110004,
    PetSkill_MPRecovery = 330110005,
    /// <summary>
    /// The runs start at 330110001, 330120001 and 330130001, and each counts up by one.
    /// </summary>
    Damage_NormalAttack = 330120001,
    Damage_SkillAttack = 330120002,
    Damage_MaxHpPer = 330120003,
    Damage_PetSkill = 330120004,
    Damage_MonsterNormalAttack = 330120005,
    Damage_RaidBossAttack = 330120006,
    Stun = 330130001,
    Poison = 330130002,
    Slow = 330130003,
    Sleep = 330130004,
    KnockBack = 330130005,
    Bleeding = 330130006,
    Fear = 330130007,
    Stone = 330130008,
    Magnet = 330130009,
    Oust = 330130010,
    Bash = 330130011,
    FireDot = 330130012,
    Magnet2 = 330130013,
    Oust2 = 330130014,
    HpDrain = 330130015,
    KnockBackWeaken = 330130016,
    Slow_Ice = 330130017,
    Slow_Tree = 330130018,
    Frozen = 330130019,
    Poison2 = 330130020,
    WaterShield = 330130021,
    InvokeShield = 330130022,
    Shield = 330130023,
    ManaShield = 330130024,
    TakeDamageUp = 330130025,
    Reflect = 330130026,
    Blind = 330130027,
    /// <summary>
    /// These two codes are small integers, far below the nine-digit runs.
    /// </summary>
    MovementSpeed_Clear = 100,
    MovementSpeed_Clear_Npc = 101,
}
