/*
 * Holds lazily built static key lists for invincible objects: the break and disappear sounds, and
 * two crash effect keys. 201008 is the one GoldTree and the InvincibleObject default use, and
 * 201009 is the one FairyTree uses.
 */
using UnityEngine;

public class InvincibleObjectSound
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
public class InvincibleObjectEffect
{
    private static int[] _effectPaths = null;
    static void SetEffects()
    {
        if (_effectPaths != null)
        {
            return;
        }

        _effectPaths = new int[] {
			201008,
            201009,
        };
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
