/*
 * Portal animation controller that adds nothing to its base class.
 */
using UnityEngine;

public class PortalAnimationController : AnimationControllerBase 
{

}
