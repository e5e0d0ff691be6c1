/*
 * Builds on first request and caches a shared array of the five effect keys that
 * VolcanoLoop_Region006 maps names to.
 */
using UnityEngine;

public class VolcanoLoop_Region006Effect
{

	private static int[] _effectPaths = null;

	private static void SetEffects()
	{
		if( _effectPaths == null )
		{
			_effectPaths = new int[] {
				1329,
				1330,
				1331,
				1332,
				1333
				    			 };
		}
	}

	public static int[] GetEffectPaths()
	{
		SetEffects();
		return _effectPaths;
	}
}
