using UnityEngine;
using System.Collections;

/// <summary>
/// 파티클의 제어를 담당하는 클래스. PlayParticle에 추가해준다.
/// </summary>
public class SimpleParticleController : MonoBehaviour
{
    private Actor _root = null;

    public ParticleController _ParticleController { get; protected set; }

    /// <summary>
    /// Adds a ParticleController to this object and starts watching for a frozen animation;
    /// clipName is not used here. If root is null, _root stays null and the watcher coroutine
    /// dereferences it on its first frame.
    /// </summary>
    public void Init(Actor root, string clipName)
    {
        if (root != null)
			_root = root;

        _ParticleController = gameObject.AddComponent<ParticleController>();
        StartCoroutine("CheckSpasticity");
    }

    /// <summary>
    /// Polls once per frame until the player's animation speed reads exactly 0, then pauses the
    /// particles and hands over to the recovery loop.
    /// </summary>
    IEnumerator CheckSpasticity()
    {
        while (true)
        {
            yield return null;

            if (_root.IsPlayer() && _root._AnimationController.GetAnimaionSpeed() == 0)
            {
                _ParticleController.SetPlaySpeed(0);

                StartCoroutine("RecoverySpasticity");
                break;
            }
        }
    }

    /// <summary>
    /// Restores particle speed to the owner's attack speed once the player's animation speed is no
    /// longer 0.
    /// </summary>
    IEnumerator RecoverySpasticity()
    {
        while (true)
        {
            yield return null;

            if (_root.IsPlayer() && _root._AnimationController.GetAnimaionSpeed() != 0)
            {
                _ParticleController.SetPlaySpeed(_root._AtkSpeed);
                break;
            }                
        }
    }

}
