/*
 * Spawn point marker for objects; its color defaults to green.
 */
using UnityEngine;

public class ObjectSpawnPosition : SpawnPositionBase
{
	public Color color = Color.green;
}
