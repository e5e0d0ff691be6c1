/*
 * Builds the Lamia pet's three-entry sound path array on first request and returns that same array
 * on every later call.
 */
using UnityEngine;


/// <summary>
/// B_Pet_Lamia_01_Spear 사용 사운드정보 클래스
/// </summary>
public class PetLamiaSound
{
	static int [] _soundPaths = null;
	static void SetSounds()
	{		
		if(_soundPaths == null)
		{
            _soundPaths = new int[] { 453000, 453713, 453714 };
		}
	}
	
	public static int[] GetSoundPaths() 
	{			
		SetSounds();
		return _soundPaths;
	}
}
