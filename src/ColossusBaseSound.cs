/*
 * Holds colossus sounds but declares nothing beyond a constructor.
 */
using UnityEngine;
using Global;

public class ColossusBaseSound
{
	public ColossusBaseSound()
	{
	}
}
