/*
 * Runs a one-shot sequence for this object through StageCommandController. InitQualification
 * queues a StartDirection command for _UID, either right away or from a QualificationController
 * callback. OnMessage starts the sequence only when that command is addressed to the same _UID.
 * The coroutine then calls Enter, calls DirectionProccess once per frame until a subclass sets
 * _IsDirectionComplete, calls Leave, and asks ResourceManager to destroy the GameObject.
 * _IsStartDirection stops the command from being queued again after the sequence starts, and stops
 * a second run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class DirectionBase : MonoBehaviour, IStageCommander 
{
	[HideInInspector]
	public int _UID;
	public bool _IsStartDirection { get; protected set; }
	public bool _IsDirectionComplete { get; protected set; }

	protected int _step;

	// 여기에 구동에 필요한 함수들을 구현
	protected void AddStageCommandController()
	{
		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommander(this);
	}

	protected void InitQualification()
	{
		QualificationController qualificationController = gameObject.GetComponent<QualificationController>();
		if(qualificationController != null)
		{
			qualificationController.Init(() =>
			{
				SendStartDirectionEvent();
			});
		}
		else
		{
			SendStartDirectionEvent();
		}
	}

	void SendStartDirectionEvent()
	{
		if (_IsStartDirection)
			return;

		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.StartDirection);
	}

	protected void StartDirection()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so
		// StartCoroutine is never called on a destroyed object.
		if(this == null)
		{
			return;
		}

		StartCoroutine( Direction() );
	}

	IEnumerator Direction()
	{
		if (_IsStartDirection)
		{
			yield break;
		}
		_IsStartDirection = true;

		Enter();
		while (_IsDirectionComplete == false)
		{
			DirectionProccess();
			yield return new WaitForEndOfFrame();
		}
		Leave();

		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject);
	}

	protected virtual void Enter(){}
	protected virtual void Leave(){}
	protected virtual void DirectionProccess()
	{
		Debug.LogError("must ovrride");
	}

	protected void DirectionSendToOtherClient()
	{
    }

	public int GetUID()
	{
		return _UID;
	}

	public virtual bool OnMessage (System.Object sender, BaseEvent evt)
	{

		switch(evt._commonEventType)
		{
		case CommonEventType.StageCommand:

			StageCommandEvent commandEvent = evt as StageCommandEvent;
			if (commandEvent != null && commandEvent._ToUID == _UID)
			{
				switch (commandEvent._StageCommandType) 
				{
				case StageCommandType.StartDirection:
					StartDirection();
					
					break;
				}
			}else{

				break;
			}
			
			break;
		}
		return false;
	}
}
