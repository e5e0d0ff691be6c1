/*
 * Eases currentValue from fromValue to toValue along a damped spring curve. Init arms it, Update
 * advances it by deltaTime until the value is within smoothLimit of the target, and Start and Stop
 * resume or freeze it without resetting elapsed time.
 */
using UnityEngine;
using System;

public class SmoothCalculator
{
	public float toValue{ get; private set; }
	public bool finishSmooth{ get; private set; }
	public float currentValue{ get; private set; }

	float fromValue;
	float startVelocity;
	float smoothTime;
	float elapsedTime;

	public SmoothCalculator()
	{
		Init();
	}

	void Init()
	{
		fromValue = 0.0f;
		toValue = 0.0f;
		// After every Init the start velocity is fixed at 0.01, whatever the value was moving at
		// before.
		startVelocity = 0.01f;
		smoothTime = 1.0f;
		elapsedTime = 0.0f;
		currentValue = 0.0f;
		finishSmooth = true;
	}

	/// <summary>
	/// Only overwrites the value that is read out; the next Update recomputes it from fromValue.
	/// </summary>
	public void SetCurrentValue(float currentValue)
	{
		this.currentValue = currentValue;
	}

	public void Init(float fromValue, float toValue, float smoothTime = 1.0f)
	{
		Init();

		finishSmooth = false;
		this.fromValue = fromValue;
		this.toValue = toValue;
		this.smoothTime = smoothTime;
	}

	public void Update(float deltaTime, float smoothLimit)
	{
		if (finishSmooth == true)
			return;

		// step 1 
		this.elapsedTime	+= deltaTime;
		float omega			= 2 / this.smoothTime;
		float exponent		= omega * this.elapsedTime;
		// The cubic polynomial approximates e to the minus exponent, as in Unity's SmoothDamp.
		// With smoothTime 1 and 0.5 s elapsed, exponent is 1 and temp is about 0.368, so moving
		// from 0 to 10 gives roughly 2.64.
		float temp			= 1 / (1 + exponent + 0.48f * exponent * exponent + 0.235f * exponent * exponent * exponent);
		
		// step 2
		float delta			= this.fromValue - this.toValue;
		// With a smoothTime of 1 and the example above: (0.01 + 2 × −10) × 0.5 = −9.995, so delta
		// becomes (−10 − 9.995) × 0.368, about −7.36.
		float temp2			= (this.startVelocity + omega * delta) * this.elapsedTime;
		
		// step 3: the start velocity stays as it is, since each update works the curve out again
		// from fromValue over the whole elapsed time.

		// step 4
		delta				= (delta + temp2) * temp;
		this.currentValue	= this.toValue + delta;

		// step 5
		if (Math.Abs(this.currentValue - this.toValue) <= smoothLimit)
		{
			this.finishSmooth = true;
		}
	}

	// 스무스를 시작한다.
	public void Start()
	{
		// Resumes from the current elapsed time; only Init sets it back to zero.
		this.finishSmooth = false;
	}

	// 스무스를 멈춘다.
	public void Stop()
	{
		this.finishSmooth = true;
	}
}
