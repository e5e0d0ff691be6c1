/*
 * Shows the fever hit effect on hit targets, but only while the owning player is in fever. Active
 * returns early if the owner is not a Player, if fever is off, or if args[0] holds no targets.
 * Otherwise it places one effect per target, up to _onceInvokeCount, and deletes each after 1.2
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;

namespace P2PAutoInvoke
{
	// 퓨리 - 끔찍한 분노
	public class P2PFuryExplosion : P2PInvokePassive
	{
		Player _player;

		public P2PFuryExplosion(ObjectBase owner, int code, int id)
			: base(owner, code, id)
		{
			_player = owner as Player;
		}

		public override void Active(params object[] args)
		{
			if(_player == null)
			{	
				return;
			}
		
			if(!_player._Isfever)
			{
				return;
			}
			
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
			int effectId = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FeverHit);
			
			for(int i = 0; i < targets.Count; i++)
			{				
				SimpleEffect simpleEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectId, "AssetBundleCacheAutoDelete", targets[i].transform.position);
                SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(simpleEffect.GetHashCode(), 1.2f);

				invokeCount++;

				if(invokeCount >= _onceInvokeCount)
				{
					break;
				}
			}
		}
	}
}
