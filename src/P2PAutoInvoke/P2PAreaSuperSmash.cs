/*
 * Places the super smash effect on each hit target, up to _onceInvokeCount per call. The asset is
 * registered as a shared combat asset at construction so it is ready before Active runs. Active
 * returns early on a null or empty list in args[0].
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

namespace P2PAutoInvoke
{
	// 워어 해머 - 격렬한 차단 (맞으면 스턴)
	public class P2PAreaSuperSmash : P2PInvokePassive
	{
		public P2PAreaSuperSmash(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_WarhammerAreaSuperSmashEffect);
		}
		
		public override void Active(params object[] args)
		{
		   	List<ObjectBase> targets = args[0] as List<ObjectBase>;

		   	if(targets == null)
			{	
				return;
			}
				
			if(targets.Count == 0)
			{	
				return;
			}

			int invokeCount = 0;
			
			for(int i = 0; i < targets.Count; i++)
			{
				SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_WarhammerAreaSuperSmashEffect, "AssetBundleCacheAutoDelete", targets[i].transform.position);                
                // Each effect is scheduled for deletion 1.2 seconds after it is created, so
                // repeated triggers do not pile up effects.
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 1.2f);

				invokeCount++;

				if(invokeCount >= _onceInvokeCount)
				{
					break;
				}                
			}
		}
	}
}
