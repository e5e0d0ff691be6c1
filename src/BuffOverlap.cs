using UnityEngine;
using System;

/// <summary>
/// Holds the stacking state for a buff. The instance is shared by reference across every event copy
/// that points at it.
/// </summary>
public class BuffOverlap
{
	public BuffOverlapType _Type;		// 중첩 타입
	public BuffOverlapKey _Key;			// 중첩되는 버프 키
	public float _MaxValue;				// 중첩수치시 최대 퍼센트
	public int _Count;					// 중첩 숫자
	public Action _DestroyAction;		// 종료 구문

	public BuffOverlap( BuffOverlapType type, BuffOverlapKey key, float maxValue, Action destroyAction = null )
	{
		this._Type = type;
		this._Key = key;
		this._MaxValue = maxValue;
		// A new stack always starts at one.
		this._Count = 1;
		this._DestroyAction = destroyAction;
	}
}
