/*
 * Shows a hit effect on each target passed to Active, up to a per-call cap. The constructor
 * registers the effect asset as a shared combat asset. Active reads the target list from args[0]
 * and spawns one effect at each target's position, each deleted 1.2 seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;

namespace P2PAutoInvoke
{
	// 워어 해머 - 사도 타격
	public class P2PAreaSmash : P2PInvokePassive
	{
		public P2PAreaSmash(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			SingletonGameObjectBase<Assets>.Instance.AddSharingCombatAsset((int)AssetInfo.Passive_WarhammerAreaSmashEffect);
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
				SimpleEffect effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)AssetInfo.Passive_WarhammerAreaSmashEffect, "AssetBundleCacheAutoDelete", targets[i].transform.position);                
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 1.2f);
                
				invokeCount++;

				// The cap is checked after counting. With _onceInvokeCount of 3 and five targets,
				// only the first three get an effect, and a cap of 0 or less still gives one.
				if(invokeCount >= _onceInvokeCount)
				{
					break;
				}
			}
		}
	}
}
