/*
 * Maps effect names to path keys for this monster, with one table for bosses and one for others.
 * Both tables are built lazily on first use, and lookups for unknown names return 0.
 */
using System.Collections.Generic;
using OBTARIX;

/// <summary> 스파이크 피칸 이펙트 정보
/// </summary>
public class SpikedFungusEffect
{
	protected static Dictionary<string, int> _effectPathKeysBoss = null;
	
	protected static Dictionary<string, int> _effectPathKeys = null;
	/// <summary>
	/// The null checks mean each table is filled once per process, so Add never meets a duplicate
	/// name. Both tables use the same seven names and differ only in key values, and each also gets
	/// the eye-effect entries added for 3028.
	/// </summary>
	private static void SetEffects(bool isBoss)
	{
		if(isBoss == true)
		{
			if(_effectPathKeysBoss == null)
			{
				_effectPathKeysBoss = new Dictionary<string, int>();
				_effectPathKeysBoss.Add("headbutt", 561300);
				_effectPathKeysBoss.Add("atk02", 561301);      
				_effectPathKeysBoss.Add("spine", 561302);    
				_effectPathKeysBoss.Add("atk03", 561303);
				_effectPathKeysBoss.Add("atk03_ground", 561304);
				_effectPathKeysBoss.Add("atk04_casting", 561305);
				_effectPathKeysBoss.Add("atk05", 561306); 
				
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeysBoss, 3028);
			}
		}
		else
		{
			if(_effectPathKeys == null)
			{
				_effectPathKeys = new Dictionary<string, int>();
				_effectPathKeys.Add("headbutt", 561200);
				_effectPathKeys.Add("atk02", 561201);      
				_effectPathKeys.Add("spine", 561202);    
				_effectPathKeys.Add("atk03", 561203);
				_effectPathKeys.Add("atk03_ground", 561204);
				_effectPathKeys.Add("atk04_casting", 561205);
				_effectPathKeys.Add("atk05", 561206); 
				
				MonsterRootBase.AddEyeEffectPathkey(_effectPathKeys, 3028);
			}	
		}
	}
	/// <summary> 이펙트 리스트 
	/// </summary>
	public static int[] GetEffectPaths(bool isBoss)
	{
		SetEffects(isBoss);
		
		if(isBoss == true)
		{
			return GenericHelper.DicToArray<int>(_effectPathKeysBoss.Values);
		}
		else
		{
			return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
		}
	}
	
	/// <summary> 이펙트 pathkey 
	/// </summary>
	public static int GetEffectPathKey(string effectName, bool boss = false)
	{
		// The returned 0 is what SpikedFungus.GetEffectPathKey treats as "not found".
		SetEffects(boss);
		
		if(boss == true)
		{
			return _effectPathKeysBoss.ContainsKey(effectName)?_effectPathKeysBoss[effectName]:0;
		}
		else
		{
			return _effectPathKeys.ContainsKey(effectName)?_effectPathKeys[effectName]:0;	
		}
	}
}
