/*
 * Plays scripted camera directions: every Direction camera event becomes a Direction object that
 * starts as soon as it is created. Position and rotation directions run as HOTween tweens, while
 * LookTo and animation directions are polled from LateUpdate. When a direction completes, it
 * notifies the QuestManager with a CameraDirectionEndEvent.
 */
using Holoville.HOTween;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 연출 카메라 기본 이동 class
/// </summary>
public class DirectionCameraModeBase : CameraModeBase
{
	/// <summary>
	/// Directions stay in this list after they complete; their HandleUpdate returns at once.
	/// </summary>
	protected List<Direction> _directionlist = new List<Direction>();

	public DirectionCameraModeBase(CameraControllerBase owner)
		: base(owner)
	{
	
	}

	public override void Enter()
	{
	}

	public override void LateUpdate()
	{
		for(int i = 0; i < _directionlist.Count; ++i)
		{
			_directionlist[i].HandleUpdate();
		}
	}

	public override bool OnMessage(Object sender, BaseEvent evt)
	{
		switch (evt._commonEventType)
		{
			case CommonEventType.CameraEvent:
				CameraEventProcess(evt as CameraEventBase);
				break;
				
			case CommonEventType.CharacterEvent:
				break;
		}
		return false;
	}
	
	protected virtual void CameraEventProcess(CameraEventBase cameraEvent)
	{
		if (cameraEvent == null)
			return;

		switch (cameraEvent._cameraEventType)
		{
			case CameraEventType.None:
				break;

			case CameraEventType.Direction:
				// Creating the Direction starts it immediately; the list only serves later
				// polling.
				Direction direction = new Direction(_owner, cameraEvent as CameraDirectionEvent);
				_directionlist.Add(direction);
				break;

			default:
			break;
		}
	}


	public class Direction
	{
		public bool _IsComplete { get; protected set;}

		protected CameraDirectionEvent _directionEvent;
		protected CameraControllerBase _ownerCamera;
		protected float _currentDelayTime;

		public Direction(CameraControllerBase ownerCamera, CameraDirectionEvent directionEvent)
		{
			_ownerCamera = ownerCamera;
			_directionEvent = directionEvent;
			_IsComplete = false;
			DirectonPlay();
		}

		protected void DirectonPlay()
		{
			switch(_directionEvent._DirectionType)
			{
			case CameraDirectionEvent.DirectionType.Position:
				// The tween's second argument is a duration, or a speed when _IsSpeedBase is set.
				// HOTween applies the delay, and completion fires DirectionComplete.
				HOTween.To(_ownerCamera.transform, _directionEvent._MoveValueInfo._Value,
				           new TweenParms().Prop("position", _directionEvent._TargetInfo.GetTargetValue())
				           .Ease(_directionEvent._EasingType).SpeedBased(_directionEvent._MoveValueInfo._IsSpeedBase)
				           .Delay(_directionEvent._DelayTime)
				           .OnComplete(DirectionComplete));
				break;

			case CameraDirectionEvent.DirectionType.Rotation:
				HOTween.To(_ownerCamera.transform, _directionEvent._MoveValueInfo._Value,
				           new TweenParms().Prop("localEulerAngles", _directionEvent._TargetInfo.GetTargetValue())
				           .Ease(_directionEvent._EasingType).SpeedBased(_directionEvent._MoveValueInfo._IsSpeedBase)
				           .Delay(_directionEvent._DelayTime)
				           .OnComplete(DirectionComplete));
				break;

			case CameraDirectionEvent.DirectionType.LookTo:
				// Nothing starts here; HandleUpdate waits out the delay and then aims the camera.
				break;

			case CameraDirectionEvent.DirectionType.PlayAnimation:
				// Keys of zero or less are ignored. The clip is cached on the camera's Animation
				// under the key's text and loaded from ResourceManager on first use; an Animation
				// component is added if missing.
				if(_directionEvent._animaitionKey > 0)
				{
					if(_ownerCamera.animation == null)
						_ownerCamera.gameObject.AddComponent<Animation>();

					AnimationClip anim = _ownerCamera.animation.GetClip(_directionEvent._animaitionKey.ToString());
					if(anim == null)
					{
						anim = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_directionEvent._animaitionKey) as AnimationClip;
						_ownerCamera.animation.AddClip(anim, _directionEvent._animaitionKey.ToString());
					}

					_ownerCamera.animation.Play(_directionEvent._animaitionKey.ToString());
				}
				break;

			default:
				break;
			}
		}

		public void HandleUpdate()
		{
			if(_IsComplete)
				return;

			// LookTo example: a delay of 0.5 with 0.2 s frames accumulates 0.2, 0.4 and 0.6, then
			// aims on the fourth call; a delay of 0 aims on the first call.
			switch(_directionEvent._DirectionType)
			{
			case CameraDirectionEvent.DirectionType.LookTo:
				// After the delay, the camera aims at the target once and the direction completes.
				if(_currentDelayTime >= _directionEvent._DelayTime)
				{
					_ownerCamera.transform.LookAt(_directionEvent._TargetInfo.GetTargetValue());
					DirectionComplete();
				}
				else
				    _currentDelayTime += Time.deltaTime;
				break;

			case CameraDirectionEvent.DirectionType.PlayAnimation:
				// Completes once the camera's animation has stopped playing, checked on each
				// LateUpdate.
				if(_ownerCamera.animation != null)
				{
					if(_ownerCamera.animation.isPlaying == false)
					{
						DirectionComplete();
					}
				}
				break;

			default:
				break;
			}
		}

		/// <summary>
		/// The direction is marked complete before notifying, so later HandleUpdate calls stop.
		/// </summary>
		protected void DirectionComplete()
		{
			_IsComplete = true;
			CameraDirectionEndEvent directionEvent = new CameraDirectionEndEvent();
			SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, directionEvent);
		}
	}

}
