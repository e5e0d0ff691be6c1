/*
 * Serializable base for a scripted camera direction, with a speed, an offset, a target object and
 * empty Enter, Update and Leave hooks.
 */
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core;
using UnityEngine;
using System;

[Serializable]
public class DirectionCameraBase
{
	
    [SerializeField]
	protected float _speed;

    [SerializeField]
	protected Vector3 _offset;

	protected GameObject _targetObject;

	public virtual void Enter()
	{
		
	}

	public virtual void Update()
	{
	}

	public virtual void Leave()
	{
	}
}
