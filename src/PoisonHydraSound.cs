/*
 * Holds the poison hydra's sound path keys in a static array that is built on the first
 * GetSoundPaths call. Every caller then receives that same array instance.
 */
using UnityEngine;

public class PoisonHydraSound : HydraBaseSound
{
    public PoisonHydraSound() : base()
    {
    }

    static int[] _soundPaths = null;

    static void SetSounds()
    {
        if (_soundPaths == null)
        {
             _soundPaths = new int[] 
			 { 
				457600 , 
				457601 , 
				457602 , 
				457603 , 
				457614 , 
				457615 , 
				457616 , 
				457617 , 
				457618 , 
				457619 	
			}; 
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
