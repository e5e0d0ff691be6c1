using UnityEngine;
using System.Collections.Generic;

/************************************************************************************
///@brief FireElementalEffect
///@detail Class contains one of the effect keys are used
*************************************************************************************/
public class FireElementalEffect : ElementalBaseEffect
{
	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public FireElementalEffect()
	{
	}

	/// <summary>
	/// Effect keys to use
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = null;

	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	private static void SetEffects()
	{
		if (null == _effectPathKeys)
		{
			_effectPathKeys = new Dictionary<string, int>();

			// Keys match the names passed to GetEffectPathKey by the skill states; duplicate keys
			// throw on Add.
			_effectPathKeys.Add("die_001", 568400);
			_effectPathKeys.Add("roar_001", 568401);
			_effectPathKeys.Add("skill01", 568402);
			_effectPathKeys.Add("skill02_meteo", 568403);
			_effectPathKeys.Add("skill02_meteo_indicator", 568404);
			_effectPathKeys.Add("skill02_end", 568405);
			_effectPathKeys.Add("skill02_loop", 568406);
			_effectPathKeys.Add("skill02_start", 568407);
			_effectPathKeys.Add("skill03", 568408);
			_effectPathKeys.Add("start_001", 568409);
		}

	}

	/***********************************************************************************
	///@brief
	///@param none
	///@return none
	///@detail 
	************************************************************************************/
	public static int[] GetEffectPaths()
	{
		SetEffects();

		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	/***********************************************************************************
	///@brief
	///@param (string) effectName
	///@return (int)
	///@detail 
	************************************************************************************/
	public static int GetEffectPathKey(string effectName)
	{
		SetEffects();

		// Unknown names return 0, which callers treat as not found.
		return (_effectPathKeys.ContainsKey(effectName)) ? _effectPathKeys[effectName] : 0;
	}
}
