/*
 * Lazily builds and caches one array of sound path keys: the damage sound key 455402, followed by
 * ten GaroojaBossSound entries. The same array instance is returned on every call, so a caller
 * that modifies it changes it for everyone.
 */
using UnityEngine;

public class BloodGagoyleSound
{
    private static int[] _soundPaths = null;

    private static void SetSounds()
    {
        // The array is built only on the first call.
        if (_soundPaths == null)
        {
            _soundPaths = new int[] {
                455402,
                GaroojaBossSound.garooja_Skill01_Ready_a,
                GaroojaBossSound.garooja_Skill01_Shout,
                GaroojaBossSound.garooja_Skill02_Ready_Loop,
                GaroojaBossSound.garooja_Skill02_Hit,
                GaroojaBossSound.garooja_Skill3_Shoot,
                GaroojaBossSound.garooja_Skill3_Track,
                GaroojaBossSound.garooja_Skill4_Msg_v2,
                GaroojaBossSound.garooja_Skill4_Ready_a,
                GaroojaBossSound.garooja_Skill4_Search_Attack,
                GaroojaBossSound.garooja_Skill4_Track
            };
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
