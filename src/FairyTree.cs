/*
 * Sets up a tree variant of InvincibleObject with the goldtree damage clip and its own crash
 * effect key, alongside lazily created static sound and effect key lists.
 */
using UnityEngine;

public class FairyTreeSound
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
public class FairyTreeEffect
{
    private static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        _effectPaths = new int[] {
			201009,
        };
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
public class FairyTree : InvincibleObject
{
    public FairyTree()
        : base()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        _damagedAniClipName = "goldtree_damage_001";
        // Written after base.Awake so it replaces the default key that InvincibleObject assigns
        // there.
        _CrashEffectFullPathKey = 201009;
    }

    /// <summary>
    /// Hides the static method in InvincibleObject; calls made inside the base class resolve to the
    /// base version.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return SoundTable._ItemCrystalBreakDown;
    }
};
