/*
 * Sets up a MonsterMagicCircleBase variant with four particle keys of its own and a spawn height
 * based on scale, and switches _IsDetect off after spawning.
 */
using UnityEngine;

public class MonsterMagicCircle002Effect
{
    private static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        _effectPaths = new int[] {
            550169,
            550170,
            550171,
            550172,
        };
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
public class MonsterMagicCircle002 : MonsterMagicCircleBase
{
    public MonsterMagicCircle002()
        : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Overwrites the default int[4] created in base.Awake.
        _ParticlePathKey = MonsterMagicCircle002Effect.GetEffectPaths();
    }

    protected override void _Spawn()
    {
        // Set before base._Spawn, so with a scale of 1 the HP bar offset it passes on is 0.012.
        _Height = 0.012f * _Scale;
        base._Spawn();
        _IsDetect = false;
    }
    
};
