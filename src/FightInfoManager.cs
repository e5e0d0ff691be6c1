/*
 * Singleton holding fight statistics as public fields that other code writes directly; Clean sets
 * every counter back to zero and empties the skill-cast dictionary, keeping the same dictionary
 * instance.
 */
using UnityEngine;
using System.Collections.Generic;
using HS.Protocol.Battle.V2;

public class FightInfoManager : SingletonGameObjectBase<FightInfoManager>
{
	public float _MaxNormalDamage;
	public int _ContinuousHit;
	public int _FeverCount;
	public int _NormalAttackCount;
	public int _HPPotionCount;
	public int _MPPotionCount;
	public Dictionary<int, int> _CastSkillCount = new Dictionary<int, int>();

	public void Clean()
	{	
		_MaxNormalDamage = 0;
		_ContinuousHit = 0;
		_FeverCount = 0;
		_NormalAttackCount = 0;
		_CastSkillCount.Clear();
		_HPPotionCount = 0;
		_MPPotionCount = 0;
	}
}
