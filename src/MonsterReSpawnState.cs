/*
 * Declares a respawn state holding a five-second respawn time and otherwise keeps the base
 * behaviour.
 */
using UnityEngine;

public class MonsterReSpawnState : BaseMonsterState
{
	protected float _respawnTime = 5f;

	public MonsterReSpawnState(MonsterRootBase owner) : base(owner)
	{
	}
}
