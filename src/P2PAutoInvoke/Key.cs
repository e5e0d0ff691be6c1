using System;

namespace P2PAutoInvoke
{
    /// <summary>
    /// Serializable keys for auto-invoked effects; the entries after the probability marker start
    /// at PurpleWorm, value 7, after AttackSpeedUp at 6.
    /// </summary>
    [Serializable]
    public enum Key
    {
        AreaSmash,
        AreaSuperSmash,
        Shield,
        Drain,				
        ShockWave,
        Tornade,
        AttackSpeedUp,

        //probablity
        PurpleWorm,
        Knight_Shield,
        Archer_FreezeArrow,
        Wizard_Manashield,
        Hammerlin_CentrifugalForce,
        Lich,
        FuryExplosion,  //분노의폭발 0.03초 무적
    }
}
