using System;
using UnityEngine;

/// <summary>
/// A timer that is started by its owner and then counts time through Update. Check is true once
/// the started timer has run _inTime seconds, and, when _outTime is not negative, only until it
/// has run _outTime seconds. With _isRealTime the timer counts unscaled time.
/// </summary>
[Serializable]
public class InTimeChecker
{
	[SerializeField]
	private float _inTime = 0f;
	[SerializeField]
	private float _outTime = -1f;
	[SerializeField]
	private bool _isRealTime = false;

	private float _elapsedTime = 0f;

	public bool _IsStart { get; private set; }

	public void Init(float inTime, float outTime, bool isRealTime)
	{
		_inTime = inTime;
		_outTime = outTime;
		_isRealTime = isRealTime;

		Reset();
	}

	public void Start()
	{
		_elapsedTime = 0f;
		_IsStart = true;
	}

	public void Stop()
	{
		_IsStart = false;
	}

	public void Reset()
	{
		_elapsedTime = 0f;
		_IsStart = false;
	}

	public void Update()
	{
		if (_IsStart == false)
			return;

		_elapsedTime += _isRealTime ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	public bool Check()
	{
		if (_IsStart == false)
			return false;

		if (_elapsedTime < _inTime)
			return false;

		return _outTime < 0f || _elapsedTime <= _outTime;
	}
}
