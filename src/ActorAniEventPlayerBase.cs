using UnityEngine;

/// <summary>
/// Base of the class animation event players that hero meshes carry beside their animation
/// controller; the controller itself turns the clips' events into messages to the actor.
/// </summary>
public class ActorAniEventPlayerBase : MonoBehaviour
{
}
