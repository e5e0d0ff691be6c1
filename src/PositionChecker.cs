/*
 * Detects when a tracked position has stopped moving. StartCheck arms two timers and records a
 * start point. ManualUpdate takes the current position every frame, compares it with the previous
 * sample, and lets each timer gain time only while the step stays under that timer's threshold.
 * When either timer runs out, _IsStay turns true and checking stops until StartCheck is called
 * again.
 */
using UnityEngine;

public class PositionChecker
{
	protected System.Nullable<Vector3> _position;
	protected bool _isUpdate;

	protected TimeUpdater[] _timeUpdaters;

	public bool _IsStay { get; protected set; }

	public void StartCheck(Vector3 pos, float maxTime = 2f)
	{
		if (this._timeUpdaters == null)
		{
			this._timeUpdaters = new TimeUpdater[2];
			for (int i = 0; i < this._timeUpdaters.Length; ++i)
			{
				this._timeUpdaters[i] = new TimeUpdater();
			}
		}

		// The strict timer needs steps under 0.0005 for maxTime, and the loose timer needs steps
		// under 0.0015 for twice as long. With maxTime 2, a drift of 0.001 per frame feeds only
		// the loose timer, which trips after 4 seconds.
		this._timeUpdaters[0].On(maxTime);
		this._timeUpdaters[1].On(maxTime * 2.0f);

		this._position = pos;
		this._isUpdate = true;
		this._IsStay = false;
	}

	public void CleanCheck()
	{
		this.StopCheck();
		this._IsStay = false;
	}

	protected void StopCheck()
	{
		if (this._timeUpdaters != null)
		{
			for (int i = 0; i < this._timeUpdaters.Length; ++i)
			{
				this._timeUpdaters[i].Off();
			}
		}

		this._position = default(System.Nullable<Vector3>);
		this._isUpdate = false;
	}

	public void ManualUpdate(Vector3 curPos)
	{
		if (false == this._isUpdate)
		{
			return;
		}

		if (false == this._position.HasValue)
		{
			return;
		}

		// A larger step pauses a timer but does not reset its elapsed time.
		if (Vector3.Distance(curPos, this._position.Value) < 0.0005f)
		{
			this._timeUpdaters[0].Update();
		}

		if (Vector3.Distance(curPos, this._position.Value) < 0.0015f)
		{
			this._timeUpdaters[1].Update();
		}

		for (int i = 0; i < this._timeUpdaters.Length; ++i)
		{
			if (this._timeUpdaters[i]._IsTimeUp)
			{
				this._IsStay = true;
				this._isUpdate = false;
				break;
			}
		}

		this._position = curPos;
	}

	protected class TimeUpdater
	{
		protected float _elaspedTime;
		protected float _totalTime;
		protected bool _isUpdate;

		public bool _IsTimeUp { get; protected set; }

		protected void Reset()
		{
			this._IsTimeUp = false;
			this._elaspedTime = 0.0f;
		}

		public void On(float totalTime)
		{
			this.Reset();
			this._totalTime = totalTime;
			this._isUpdate = true;
		}

		public void Off()
		{
			this.Reset();
			this._isUpdate = false;
		}

		public void Update()
		{
			if (false == this._isUpdate)
			{
				return;
			}

			this._elaspedTime += Time.deltaTime;
			if (this._elaspedTime >= this._totalTime)
			{
				this._IsTimeUp = true;
				this._isUpdate = false;
			}
		}
	}
}
