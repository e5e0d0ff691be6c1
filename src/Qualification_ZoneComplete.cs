/*
 * Qualification that completes when the target zone reports IsComplete, then enables the two
 * configured NavMesh layers on every Player's nav agent. A null zone never completes, and a layer
 * left at None is skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Qualification_ZoneComplete : QualificationBase
{
	public ZoneController _TargetZone;

	public Constants.NavMeshLayers _OnLayerNear = Constants.NavMeshLayers.None;
	public Constants.NavMeshLayers _OnLayerNearFar = Constants.NavMeshLayers.None;

	/// <summary>
	/// Actors that are not Players, and Players without a nav agent, are skipped; the layer value
	/// and true go to GameUtil.SetMarkedShift, and its result replaces walkableMask.
	/// </summary>
	protected void OnNavMeshLayer(Constants.NavMeshLayers layer)
	{
		if (layer == Constants.NavMeshLayers.None)
		{
			return;
		}

		List<Actor> heroes = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
		for (int i = 0; i < heroes.Count; ++i)
		{
			Player player = heroes[i] as Player;
			if (player != null && player._NavAgentController != null)
			{
				player._NavAgentController.walkableMask = GameUtil.SetMarkedShift(player._NavAgentController.walkableMask, (int)layer, true);
			}
		}
	}

	protected override void CheckQualification()
	{
		if (_TargetZone == null)
		{
			return;
		}
		
		if (_TargetZone.IsComplete())
		{
			Complete();

			//! 해당 존이 완료되면 NaviMesh 변경
			OnNavMeshLayer(_OnLayerNear);
			OnNavMeshLayer(_OnLayerNearFar);
		}
	}
}
