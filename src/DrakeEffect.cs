/*
 * Maps effect names to integer path keys, with separate tables for boss and normal use. Each table
 * is built lazily by SetEffects on the first lookup or listing for its kind. After that it is
 * shared by all callers for the rest of the run. Both tables use the same names, except that only
 * the boss table has "fury_eff". Each table is also extended through
 * MonsterRootBase.AddEyeEffectPathkey. GetEffectPaths returns every key of one table, while
 * GetEffectPathKey resolves one name and yields 0 when the name is absent.
 */
using System.Collections.Generic;

public class DrakeEffect
{
	/// <summary>
	/// Null until SetEffects first builds it; it is never rebuilt afterwards.
	/// </summary>
	protected static Dictionary<string, int> _effectPathKeys = null;
	protected static Dictionary<string, int> _effectPathKeysBoss = null;
	
	private static void SetEffects(bool isBoss)
	{
		// Only the requested table is built, so a boss lookup leaves the normal table null until a
		// normal lookup occurs.
		if(isBoss)
		{
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add ("intro", 552206);
				_effectPathKeysBoss.Add ("2_start", 552200);
				_effectPathKeysBoss.Add ("2_wave", 552201);
				_effectPathKeysBoss.Add ("2_windtail", 552400);
				_effectPathKeysBoss.Add ("3_floor", 552202);
				_effectPathKeysBoss.Add ("3_fire_start", 552302);
				_effectPathKeysBoss.Add ("3_fire", 552300);
				_effectPathKeysBoss.Add ("3_fire_end", 552301);
				_effectPathKeysBoss.Add ("tooth", 552207);
				_effectPathKeysBoss.Add ("atk04_ball", 552205);
				_effectPathKeysBoss.Add ("atk04_boom", 552204);	
				_effectPathKeysBoss.Add ("fury_eff", 550403);
				
				// Runs only on first build, so the eye entries are added once per table.
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3004);
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();
				_effectPathKeys.Add ("intro", 552106);
				_effectPathKeys.Add ("2_start", 552100);
				_effectPathKeys.Add ("2_wave", 552101);
				_effectPathKeys.Add ("2_windtail", 552600);
				_effectPathKeys.Add ("3_floor", 552102);
				_effectPathKeys.Add ("3_fire_start", 552502);
				_effectPathKeys.Add ("3_fire", 552500);
				_effectPathKeys.Add ("3_fire_end", 552501);
				_effectPathKeys.Add ("tooth", 552107);
				_effectPathKeys.Add ("atk04_ball", 552105);
				_effectPathKeys.Add ("atk04_boom", 552104);

				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3004);
			}
		}
	}
	
	public static int[] GetEffectPaths(bool isBoss)
	{
		// Ensures the table exists before its values are read.
		SetEffects (isBoss);
		
		if(isBoss)
			return GenericHelper.DicToArray(_effectPathKeysBoss.Values);
		
		return GenericHelper.DicToArray(_effectPathKeys.Values);
	}
	
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		// Building here means callers need no separate initialization step.
		SetEffects(boss);
		
		if(boss)
			return _effectPathKeysBoss.ContainsKey(effectName)? _effectPathKeysBoss[effectName] : 0;
		
		return _effectPathKeys.ContainsKey(effectName)? _effectPathKeys[effectName] : 0;
	}
}
