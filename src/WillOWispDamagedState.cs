/*
 * After the base damaged-state entry, spawns the "dmg" particle at the monster's position and
 * schedules its deletion half a second later.
 */
using UnityEngine;

public class WillOWispDamagedState : MonsterDamagedState
{
    public WillOWispDamagedState(MonsterRootBase owner)
        : base(owner)
    {
        
    }
    public override void Enter()
    {
        base.Enter();
        SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey("dmg"), Constants.AssetCacheType.AssetBundleCacheAutoDelete, _owner.transform.position);
        // Deletion is scheduled only when the particle was actually created.
        if (particle != null)
        {
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(particle.GetHashCode(), 0.5f);
        }
    }
}
