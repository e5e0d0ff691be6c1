/*
 * Maps Wind effect names to integer path keys in a static dictionary built on first use. Both
 * public methods call SetEffects before reading it, so the call order does not matter.
 */
using System.Collections.Generic;

public class WindElementalEffect : ElementalBaseEffect
{
	protected static Dictionary<string, int> _effectPathKeys = null;

	protected static new void SetEffects()
	{
		if (_effectPathKeys == null)
		{
			_effectPathKeys = new Dictionary<string, int>();
			_effectPathKeys.Add("die_001", 568410);
			_effectPathKeys.Add("roar_001", 568411);
			_effectPathKeys.Add("skill01", 568412);
			_effectPathKeys.Add("skill02_meteo", 568413);
			_effectPathKeys.Add("skill02_meteo_indicator", 568414);
			_effectPathKeys.Add("skill02_end", 568415);
			_effectPathKeys.Add("skill02_loop", 568416);
			_effectPathKeys.Add("skill02_start", 568417);
			_effectPathKeys.Add("skill03", 568418);
			_effectPathKeys.Add("start_001", 568419);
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
		// An unlisted name returns 0 through the ContainsKey check instead of throwing. A null
		// name still throws ArgumentNullException.
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
