/*
 * Gives GoldCrystal, an InvincibleObject, its crystal damage clip and crash effect key, and lists
 * its sound and effect keys in static arrays created on first request.
 */
using UnityEngine;

public class GoldCrystalSound
{
    private static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths != null)
        {
            return;
        }

        _soundPaths = new int[] {
			SoundTable._ItemCrystalBreakDown,
            SoundTable._ItemTreeDissapear,
        };
    }

    /// <summary>
    /// Creates the array on the first call and returns that same instance afterwards.
    /// </summary>
    public static int[] SetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
public class GoldCrystalEffect
{
    private static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        _effectPaths = new int[] {
			201006,
        };
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
public class GoldCrystal : InvincibleObject
{
    public GoldCrystal()
        : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        _damagedAniClipName = "crystal_damage_001";
        _CrashEffectFullPathKey = 201006;
    }

    /// <summary>
    /// Because this is static, base-class code that calls GetDamageSoundPathKey gets
    /// InvincibleObject's key instead.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return SoundTable._ItemCrystalBreakDown;
    }
};
