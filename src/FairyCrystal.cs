/*
 * Configures a crystal variant of InvincibleObject by choosing its damage animation clip and crash
 * effect key, and supplies lazily built static lists of its sound and effect keys.
 */
using UnityEngine;

public class FairyCrystalSound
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

    public static int[] SetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
public class FairyCrystalEffect
{
    private static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        _effectPaths = new int[] {
			201007,
        };
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
public class FairyCrystal : InvincibleObject
{
    public FairyCrystal()
        : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Assigned after base.Awake, which sets its own default crash key that this line
        // overwrites.
        _damagedAniClipName = "crystal_damage_001";
        _CrashEffectFullPathKey = 201007;
    }

    /// <summary>
    /// Static and so not virtual: InvincibleObject.InitMeshObjectComponent still calls its own
    /// version, not this one.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return SoundTable._ItemCrystalBreakDown;
    }
};
