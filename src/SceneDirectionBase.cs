/*
 * Empty MonoBehaviour base type with no members of its own.
 */
using UnityEngine;

public class SceneDirectionBase : MonoBehaviour 
{
}
