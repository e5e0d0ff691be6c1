/*
 * Keeps a fixed list of sound path keys, created on the first GetSoundPaths call; every later call
 * returns that same shared array.
 */
using UnityEngine;
using Hospital;

public class GoblinBerserkSound
{
	public GoblinBerserkSound(){}

	private static int[] _soundPaths = null;
	
	private static void SetSounds()
	{
		if(_soundPaths == null)
		{
			_soundPaths = new int[]
			{
				450802, //Orc_berserk_attack_ball_colision
				450804, //Orc_berserk_attack_groundFire
				450805, //Orc_berserk_attack_groundFire2
				
				450700, //Gagoyle_boss_atk03
				450701, //Gagoyle_boss_atk01_casting
				450702, //Gagoyle_boss_atk01_twist_hit
				450703, //Gagoyle_boss_atk04_boom
				
				455401, //Gagoyle_death3
			};
		}
	}
	
	public static int[] GetSoundPaths()
	{
		SetSounds();
		// The array itself is returned, so a caller that writes into it changes it for every other
		// caller.
		return _soundPaths;
	}
}
