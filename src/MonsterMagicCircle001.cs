/*
 * Configures a MonsterMagicCircleBase variant with its own four particle keys and a spawn height.
 * After spawning it sets a hit radius of 0.03, which _Radius then reports.
 */
using UnityEngine;

public class MonsterMagicCircle001Effect
{
    private static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        _effectPaths = new int[] {
            550165,
            550166,
            550167,
            550168,
        };
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }

}
public class MonsterMagicCircle001 : MonsterMagicCircleBase
{
    public MonsterMagicCircle001()
        : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Replaces the zero-filled array that base.Awake creates.
        _ParticlePathKey = MonsterMagicCircle001Effect.GetEffectPaths();
    }

    protected override void _Spawn()
    {
        // Set before base._Spawn, which passes it to CreateHpBar; with a scale of 1 the bar sits
        // at 0.012.
        _Height = 0.012f * _Scale;
        base._Spawn();
        _HitRadius = 0.03f;
    }
    
};
