/*
 * Maps this monster's effect names to integer path keys in a static dictionary that is filled on
 * first use. Both public lookups call SetEffects first, so they do not depend on call order.
 */
using System.Collections.Generic;

public class FireHydraEffect : HydraBaseEffect
{
	protected static Dictionary<string, int> _effectPathKeys = null;

	protected static new void SetEffects()
	{
		if (_effectPathKeys == null)
		{
			_effectPathKeys = new Dictionary<string, int>();
			_effectPathKeys.Add("skill01_boom", 568440);
			_effectPathKeys.Add("skill01_ball", 568442);
			_effectPathKeys.Add("skill01_linkhead", 568441);
			_effectPathKeys.Add("skill02", 568443);
			_effectPathKeys.Add("skill03_end", 568444);
			_effectPathKeys.Add("skill03_loop", 568445);
			_effectPathKeys.Add("skill03_start", 568446);
			_effectPathKeys.Add("roar", 568447);
			_effectPathKeys.Add("start", 568448);
			_effectPathKeys.Add("startsmoke", 568449);
		} // if( _effectPathKeys == null )
	}

	public static new int[] GetEffectPaths()
	{
		SetEffects();
		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	public static new int GetEffectPathKey(string effectName)
	{
		SetEffects();
		// ContainsKey guards the indexer, so an unlisted name yields 0 instead of throwing. A null
		// name still throws ArgumentNullException.
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
