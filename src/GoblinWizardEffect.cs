/*
 * Maps wizard effect names to integer path keys. It keeps one lazily built static table for normal
 * wizards and another for the boss variant. Both public methods build the requested table on first
 * use, so callers need no separate setup call.
 */
using System.Collections.Generic;

public class GoblinWizardEffect
{
	protected static Dictionary<string, int> _effectPathKeys = null;
	/// <summary>
	/// Stays null until first requested; unlike the normal table, it also holds '04_casting'.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeysBoss;
	
	static void SetEffects(bool isBoss)
	{
		if (isBoss)
		{	
			// Filling only while the table is null means each table is built once, since a second
			// fill would throw on duplicate Add keys.
			if (null == _effectPathKeysBoss)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				
				_effectPathKeysBoss.Add("01_casting", 555201);
				_effectPathKeysBoss.Add("01_iceball", 555203);
				_effectPathKeysBoss.Add("01_hit", 555202);
				_effectPathKeysBoss.Add("casting", 555204);
				_effectPathKeysBoss.Add("ef_flare", 555205);
				_effectPathKeysBoss.Add("ef_iceball", 555206);
				_effectPathKeysBoss.Add("ef_icetail", 555207);
				_effectPathKeysBoss.Add("ef_magic-circle", 555208);
				_effectPathKeysBoss.Add("ef_magic-circle_target", 555209);
				_effectPathKeysBoss.Add("03_casting", 555210);
				_effectPathKeysBoss.Add("04_casting", 555211);
				
				// Eye effect keys are appended by the shared monster helper after the wizard
				// entries.
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3000);
			}
		}
		else
		{
			if (null == _effectPathKeys)
			{
				_effectPathKeys = new Dictionary<string, int>();
				
				_effectPathKeys.Add("01_casting", 555101);
				_effectPathKeys.Add("01_iceball", 555103);
				_effectPathKeys.Add("01_hit", 555102);
				_effectPathKeys.Add("casting", 555104);
				_effectPathKeys.Add("ef_flare", 555105);
				_effectPathKeys.Add("ef_iceball", 555106);
				_effectPathKeys.Add("ef_icetail", 555107);
				_effectPathKeys.Add("ef_magic-circle", 555108);
				_effectPathKeys.Add("ef_magic-circle_target", 555109);
				_effectPathKeys.Add("03_casting", 555110);
				
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3000);
			}
		}
	}
	
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		
		if (isBoss)
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
		else
			return GenericHelper.DicToArray(_effectPathKeys.Values);
	}
	
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		SetEffects(boss);
		
		// Unknown names return 0; for example, '04_casting' gives 555211 when boss is true but 0
		// when it is false.
		if (boss)
			return _effectPathKeysBoss.ContainsKey(effectName) ? _effectPathKeysBoss[effectName] : 0;
		else
			return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
