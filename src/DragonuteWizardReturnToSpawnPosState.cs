/*
 * Return-to-spawn state that keeps the base monster behavior unchanged.
 */
using UnityEngine;

public class DragonuteWizardReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public DragonuteWizardReturnToSpawnPosState(MonsterRootBase owner) : base(owner)
	{
	}
}
