/*
 * Builds the pet's one-entry sound path array on first request and returns that same array on
 * later calls.
 */
using UnityEngine;


/// <summary>
/// B_Pet_Kaius_01 사용 사운드정보 클래스
/// </summary>
public class PetKaiusSound
{
	static int [] _soundPaths = null;
	static void SetSounds()
	{		
		if(_soundPaths == null)
		{
			_soundPaths = new int[] { 453300 };
		}
	}
	
	public static int[] GetSoundPaths() 
	{			
		SetSounds();
		return _soundPaths;
	}
}
