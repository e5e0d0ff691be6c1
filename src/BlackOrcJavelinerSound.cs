/*
 * Returns the sound path keys for this monster. A static array is created on the first call, and
 * that same array is returned on every later call. The last entry is the same key that
 * BlackOrcJaveliner.GetDamageSoundPathKey returns.
 */
using UnityEngine;
using ClientCommon;

public class BlackOrcJavelinerSound
{
    public BlackOrcJavelinerSound() { }

    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                451904,
                451905,
                451907,
                451908,
                450200,
                450201,
                450202,
                450203,
                450204,
                450205,
                455402
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
