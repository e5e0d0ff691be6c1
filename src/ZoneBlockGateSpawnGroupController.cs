/*
 * Spawn group type that adds nothing to SpawnGroupController.
 */
using UnityEngine;

public class ZoneBlockGateSpawnGroupController : SpawnGroupController 
{
}
