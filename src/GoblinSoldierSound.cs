/*
 * Lazily builds one static list of sound keys for the goblin soldier and hands it out on request.
 */
using UnityEngine;

public class GoblinSoldierSound
{
    static int[] _soundPaths = null;
    static void SetSounds()
    {
        if (_soundPaths == null)
        {
            _soundPaths = new int[]
            {
                450800,								// Spawn
				450801,								// Run
				450802,								// JumpHalf
				450804,								// Attack
				450805,								// BlockedAttack
				450806,								// Block
				450807,								// Die
                455401								// Damage
			};
        }
    }
    public static int[] GetSoundPaths()
    {
        SetSounds();
        // Every call returns the same array instance, so a change made by one caller is seen by
        // all of them.
        return _soundPaths;
    }
}
