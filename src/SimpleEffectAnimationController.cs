/*
 * Freezes this object's named animation clip while a player Actor's animation speed is zero, then
 * restores it. Init stores the actor and clip and starts CheckSpasticity, which polls once per
 * frame and then hands over to RecoverySpasticity. RecoverySpasticity sets the clip speed to the
 * actor's _AtkSpeed once the actor's speed is nonzero. Each loop ends after its one switch.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 임시 처리. 경직 상태에 불필요한 애니메이션 처리.
/// </summary>
public class SimpleEffectAnimationController : MonoBehaviour
{
	private Actor					_root		= null;
	private string					_clipName	= string.Empty;

	public SimpleEffectAnimationController() {}

	public void Init( Actor root, string clipName )
	{
		if (root != null)
			this._root = root;

		if (false == string.IsNullOrEmpty(clipName))
			this._clipName = clipName;

		this.StartCoroutine("CheckSpasticity");
	}

	/// <summary>
	/// 경직 상태 체크.
	/// </summary>
	private IEnumerator CheckSpasticity()
	{
		while(true)
		{
			yield return null;

			if( true == this._root.IsPlayer() && 0f == this._root._AnimationController.GetAnimaionSpeed() )
			{
				this.gameObject.animation[this._clipName].speed = 0f;

				this.StartCoroutine("RecoverySpasticity");

				break;
			}
		}
	}

	/// <summary>
	/// 경직 회복 체크.
	/// </summary>
	private IEnumerator RecoverySpasticity()
	{
		while(true)
		{
			yield return null;

			if(true == this._root.IsPlayer() && 0f != this._root._AnimationController.GetAnimaionSpeed())
			{
				this.gameObject.animation[this._clipName].speed = this._root._AtkSpeed;
				
				break;
			}
		}
	}
}
