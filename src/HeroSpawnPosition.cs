/*
 * Spawn point marker for the hero; its color defaults to blue.
 */
using UnityEngine;

public class HeroSpawnPosition : SpawnPositionBase
{
	public Color color = Color.blue;
}
