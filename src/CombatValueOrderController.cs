using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the floating numbers of one object in order: numbers asked for close together are queued
/// and shown one every ShowInterval seconds (ManualUpdate, from the owner's LateUpdate), so they do
/// not cover each other.
/// </summary>
public class CombatValueOrderController
{
	public const float ShowInterval = 0.08f;

	protected Queue<CombalValueShow.ShowInfo> _showInfos = new Queue<CombalValueShow.ShowInfo>();
	protected float _lastShowTime = float.MinValue;

	public void Create(UICtnCombatValueBase.UIType uiType, float lifeTime, ObjectBase obj, Vector3 offset, int value,
		UICtnCombatValueBase.MoveType moveType, float pixelDelta = 0f, bool scale = false)
	{
		Add(uiType, lifeTime, obj, offset, null, value, moveType, pixelDelta, scale);
	}

	public void Create(UICtnCombatValueBase.UIType uiType, float lifeTime, Vector3 spawnPosition, int value,
		UICtnCombatValueBase.MoveType moveType, float pixelDelta = 0f, bool scale = false)
	{
		Add(uiType, lifeTime, null, null, spawnPosition, value, moveType, pixelDelta, scale);
	}

	protected void Add(UICtnCombatValueBase.UIType uiType, float lifeTime, ObjectBase obj, Vector3? offset, Vector3? spawnPosition,
		int value, UICtnCombatValueBase.MoveType moveType, float pixelDelta, bool scale)
	{
		CombalValueShow.ShowInfo info = new CombalValueShow.ShowInfo();
		info._UIType = uiType;
		info._LifeTime = lifeTime;
		info._Object = obj;
		info._Offset = offset;
		info._SpawnPosition = spawnPosition;
		info._Value = value;
		info._MoveType = moveType;
		info._PixelDelta = pixelDelta;
		info._Scale = scale;
		info._Shake = false;

		_showInfos.Enqueue(info);
		ManualUpdate();
	}

	public void ManualUpdate()
	{
		if (_showInfos.Count == 0 || Time.time - _lastShowTime < ShowInterval)
			return;

		_lastShowTime = Time.time;
		UICtnCombatValueBase.Create(_showInfos.Dequeue());
	}
}
