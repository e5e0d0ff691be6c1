using UnityEngine;

/// <summary>
/// Moves a position smoothly from one point to another, one SmoothCalculator per axis; each axis
/// finishes when it is within the limit of its target.
/// </summary>
public class SmoothVector3
{
	private SmoothCalculator _x = new SmoothCalculator();
	private SmoothCalculator _y = new SmoothCalculator();
	private SmoothCalculator _z = new SmoothCalculator();

	public SmoothVector3(Vector3 fromValue, Vector3 toValue)
	{
		Init(fromValue, toValue);
	}

	public Vector3 currentValue
	{
		get { return new Vector3(_x.currentValue, _y.currentValue, _z.currentValue); }
	}

	public void Init(Vector3 fromValue, Vector3 toValue)
	{
		Init(_x, fromValue.x, toValue.x);
		Init(_y, fromValue.y, toValue.y);
		Init(_z, fromValue.z, toValue.z);
	}

	private static void Init(SmoothCalculator calculator, float fromValue, float toValue)
	{
		calculator.Init(fromValue, toValue);
		calculator.SetCurrentValue(fromValue);
	}

	public void Update(float deltaTime, float smoothLimit = 0.001f)
	{
		_x.Update(deltaTime, smoothLimit);
		_y.Update(deltaTime, smoothLimit);
		_z.Update(deltaTime, smoothLimit);
	}

	public bool IsFinishX()
	{
		return _x.finishSmooth;
	}

	public bool IsAllFinish()
	{
		return _x.finishSmooth && _y.finishSmooth && _z.finishSmooth;
	}
}
