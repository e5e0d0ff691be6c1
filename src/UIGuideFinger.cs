/*
 * Draws a finger sprite that keeps sliding from one object to another for a guide step. Setup puts
 * a dummy object under the finger, places the container at the start target and the dummy at the
 * end target, records the finger's resting local position, and starts an animation chain. In that
 * chain each tween's OnComplete starts the next: move, fade out, reset to the resting position,
 * fade in, then move again. LateUpdate keeps both points on their targets and hides the finger
 * while either target is inactive. When the lifetime runs out, the UI manager destroys the
 * container directly.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

public class UIGuideFinger : UIContainerBase
{
	protected	Transform	_container = null ;
	protected PackedSprite	_imgGuideFinger ;
	
	protected float 		_aliveTime ;
	protected float			_currentAliveTime ;
	protected float			_duration ;

	protected GameObject	_startTargetObject ;
	protected Vector3 		_startOffSet ;

	protected GameObject	_endTargetObject ;
	protected Vector3		_endOffSet ;

	public GameObject		_dummy ;
	public Vector3			_originPos;

	public static string GetDefaultName()
	{
		return "UIGuideFinger" ;
	}
	
	public static string GetName(string seqName)
	{
		return GetDefaultName() + "_" + seqName ;
	}

	public static UIGuideFinger Create(string seqName, GameObject startTargetObject, GameObject endTargetObject, Vector3 startOffset, Vector3 endOffset, float duration, float aliveTime)
	{
		UIGuideFinger guideFinger = (UIGuideFinger)UIContainerBase.Create<UIGuideFinger>(GetName(seqName), 1255038, false);

		guideFinger.Setup(startTargetObject, endTargetObject, startOffset, endOffset, duration, aliveTime);

		return guideFinger ;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false ;
	}
	
	protected override void SetChild()
	{
		// 할당 단계
		_container = transform.FindChild("_container") ;

		_imgGuideFinger = UIContainerRoot.FindChildComponent<PackedSprite>(_container, "_imgGuideFinger") ;
	}

	protected void Setup(GameObject startTargetObject, GameObject endTargetObject, Vector3 startOffset, Vector3 endOffset, float duration, float aliveTime)
	{
		// The dummy marks the end point; UpdatePosition moves it onto the end target every frame.
		_dummy = new GameObject() ;
		_dummy.transform.parent = _imgGuideFinger.transform ;

		_startTargetObject 			= startTargetObject ;
		_endTargetObject 			= endTargetObject ;

		_startOffSet				= startOffset ;
		_endOffSet					= endOffset ;

		_aliveTime 					= aliveTime ;
		_duration					= duration ;

		UpdatePosition() ;

		// The resting position is read after UpdatePosition has placed everything, and ResetPos
		// returns the finger here before each fade-in.
		_originPos = _imgGuideFinger.transform.localPosition ;

		FingerAnimationMove() ;
	}

	protected void FingerAnimationFadeIn()
	{
		// 자리값 초기화
		ResetPos() ;

		// The fade-in waits 0.3 seconds and lasts 0.3 seconds, so with a duration of 1 a full
		// cycle takes 1 + 0.3 + 0.3 + 0.3 = 1.9 seconds.
		Tweener tween = HOTween.To(_imgGuideFinger, 0.3f, new TweenParms().Prop("Color", new Color(1f, 1f, 1f, 1f)).OnComplete(FingerAnimationMove).Delay(0.3f)) ;
		_hotweenList.Add(tween) ;
	}

	protected void FingerAnimationMove()
	{
		// The destination is the dummy's local position read when this tween is built, so a move
		// of the end target only changes where the next cycle goes.
		Tweener tween = HOTween.To(_imgGuideFinger.transform, _duration, new TweenParms().Prop("localPosition", _dummy.transform.localPosition).Ease(EaseType.EaseInOutCubic).OnComplete(FingerAnimationFadeOut)) ;
		_hotweenList.Add(tween) ;
	}

	protected void FingerAnimationFadeOut()
	{
		Tweener tween = HOTween.To(_imgGuideFinger, 0.3f, new TweenParms().Prop("Color", new Color(1f,1f,1f,0f)).OnComplete(FingerAnimationFadeIn)) ;
		_hotweenList.Add(tween) ;
	}


	protected void ResetPos()
	{
		// 자리값 초기화
		_imgGuideFinger.transform.localPosition = _originPos ;
	}


	protected void Update()
	{
		TimeUpdate() ;
	}
	
	protected void TimeUpdate()
	{
		// The count starts from the field's default of 0, because Setup does not set it.
		if(_aliveTime >= 0.0f)	// 무한은 -1
		{
			if(_currentAliveTime < _aliveTime)
			{
				_currentAliveTime += Time.deltaTime ;
			}
			else
			{
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name) ;
			}
		}
	}

	protected void LateUpdate()
	{
		UpdatePosition() ;
	}

	protected void UpdatePosition()
	{
		// If either target is missing, nothing is moved or hidden, and the finger stays where it
		// was.
		if( _startTargetObject == null || _endTargetObject == null )
		{
			
			return ;
		}
		// The finger is hidden only while a target is inactive and shown again once both are
		// active; the activeSelf checks avoid calling SetActive on every frame.
		if( !_startTargetObject.gameObject.activeSelf || !_endTargetObject.gameObject.activeSelf )
		{
			if( _imgGuideFinger.gameObject.activeSelf )
			{
				_imgGuideFinger.gameObject.SetActive(false) ;
			}
			return ;
		}
		else
		{
			if( !_imgGuideFinger.gameObject.activeSelf )
			{
				_imgGuideFinger.gameObject.SetActive(true) ;
			}
		}

		_container.transform.position = _startTargetObject.transform.position ;
		_container.transform.localPosition += _startOffSet ;

		_dummy.transform.position = _endTargetObject.transform.position ;
		_dummy.transform.localPosition += _endOffSet ;
	}
}
