using UnityEngine;

/// <summary>
/// Marks a spawn point in a scene; the spawn takes this object's position and rotation.
/// </summary>
public class SpawnPositionBase : MonoBehaviour
{
}
