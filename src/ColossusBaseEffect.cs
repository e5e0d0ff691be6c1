/*
 * Holds colossus effects but declares nothing beyond a constructor.
 */
using UnityEngine;
using Global;

public class ColossusBaseEffect
{
	public ColossusBaseEffect()
	{
	}
}
