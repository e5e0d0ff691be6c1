/*
 * Holds one networked puppet action: target position, facing direction, object state, and the
 * realtimeSinceStartup time that the handler stamps when the action is played.
 */
using Constants;
using HutongGames.PlayMaker;
using MsgPack.Serialization;
using Random = UnityEngine.Random;
using UnityEngine;
using System;

//=============================================================
//====== P2Pパペット　動作情報
//=============================================================
public class P2PPuppetAct
{
	public P2PPuppetAct()
	{
	}

	public P2PPuppetAct(Vector3 pos, Vector3 dir, ObjectState state)
	{
		_position = pos;
		_direction = dir;
		_state = state;
	}

	public Vector3 _position;
	public Vector3 _direction;
	public ObjectState _state;
	public float _changeStateTime;
}
