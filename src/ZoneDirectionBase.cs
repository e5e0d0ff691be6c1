/*
 * Empty subclass of SceneDirectionBase that adds nothing of its own.
 */
using UnityEngine;

public class ZoneDirectionBase : SceneDirectionBase
{
}
