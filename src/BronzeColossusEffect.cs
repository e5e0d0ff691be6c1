/*
 * Maps bronze colossus effect names to numeric effect path keys. The table is built the first time
 * it is used and is shared by all instances through a static field. Unknown names return 0.
 */
using UnityEngine;
using Global;
using System.Collections.Generic;

public class BronzeColossusEffect : ElementalBaseEffect
{
	public BronzeColossusEffect()
	{
	}

	protected static Dictionary<string, int> _effectPathKeys = null; 
	static private void SetEffects()
	{
		// 이펙트 경로에서 폴더명은 빼고 이펙트 파일 이름만 넣어야 합니다.
		if(_effectPathKeys == null)
		{
			// Built only once. Dictionary.Add throws on a repeated name, so every name must be
			// unique.
			_effectPathKeys = new Dictionary<string, int>();
			_effectPathKeys.Add("die", 568470);
			_effectPathKeys.Add("roar", 568471);
			_effectPathKeys.Add("skill01", 568472);
			_effectPathKeys.Add("skill02", 568473);
			_effectPathKeys.Add("skill02_ground", 568474);
			_effectPathKeys.Add("skill02_indicator", 568475);
			_effectPathKeys.Add("skill03", 568476);
			_effectPathKeys.Add("skill03_link", 568477);
			_effectPathKeys.Add("skill03_soul", 568478);
			_effectPathKeys.Add("skill03_soul_ex", 568479);
			_effectPathKeys.Add("start", 568480);
		}
	}

	static public int[] GetEffectPaths()
	{
		SetEffects();
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}

	static public int GetEffectPathKey(string effectName)
	{
		SetEffects();
		// BronzeColossus treats the 0 returned for unknown names as a miss and falls back to its
		// base lookup.
		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
