/*
 * Maps Thunder effect names to integer path keys kept in a static dictionary that is built on
 * first use. Both public methods call SetEffects first, so either can be called first.
 */
using System.Collections.Generic;

public class ThunderElementalEffect : ElementalBaseEffect
{
	protected static Dictionary<string, int> _effectPathKeys = null;

	protected static new void SetEffects()
	{
		if (_effectPathKeys == null)
		{
			_effectPathKeys = new Dictionary<string, int>();
			_effectPathKeys.Add("die_001", 568430);
			_effectPathKeys.Add("roar_001", 568431);
			_effectPathKeys.Add("skill01", 568432);
			_effectPathKeys.Add("skill02_meteo", 568433);
			_effectPathKeys.Add("skill02_meteo_indicator", 568434);
			_effectPathKeys.Add("skill02_end", 568435);
			_effectPathKeys.Add("skill02_loop", 568436);
			_effectPathKeys.Add("skill02_start", 568437);
			_effectPathKeys.Add("skill03", 568438);
			_effectPathKeys.Add("start_001", 568439);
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
		// ContainsKey guards the indexer, so an unlisted name returns 0. A null name still throws
		// ArgumentNullException.
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
