/*
 * Builds the static list of Mandrake sound keys on the first call and returns that same array on
 * every call. Callers share one array, so a change made by one caller is seen by all. The last
 * entry is the damage sound key returned by Mandrake.GetDamageSoundPathKey.
 */
using UnityEngine;

public class MandrakeSound
{
    private static int[] _soundPaths = null;
    private static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]{
				451600,	// Characters/Monster/Mandrake/damage
				451601,	// Characters/Monster/Mandrake/attack1
				451602,	// Characters/Monster/Mandrake/attack2
				451605,	// Characters/Monster/Mandrake/Skill0
				451606,	//캐릭터/몬스터/멘드레이크/effect
				455400
			};
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
