/*
 * Holds the ice hydra's sound path keys in a static array that is built on the first GetSoundPaths
 * call. Every caller then receives that same array instance.
 */
using UnityEngine;

public class IceHydraSound : HydraBaseSound
{
    public IceHydraSound() : base()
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
				457609 , 
				457610 , 
				457611 , 
				457612 , 
				457613 , 
				457619 , 		
			};       
        }
    }

    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}
