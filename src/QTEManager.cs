/*
 * Slows game time for quick-time effects. A start call lowers Time.timeScale and sets a countdown,
 * and Update puts the saved scale back when the countdown runs out. A reserved player critical
 * blocks StartQTE and is the only state in which StartPlayerCriticalQTE acts; neither start does
 * anything in the PvpField scene.
 */
using UnityEngine;

public class QTEManager : SingletonGameObjectBase<QTEManager>
{
	bool _bQTE;

	float _orgTimeScale;

	float _qteTimeScale;
	float _qteDelayTime;

	bool _reservePlayerCritical;

	public bool ReturnPlayerCritical()
    {
		return _reservePlayerCritical;
    }

	public void ReservePlayerCritical()
    {
		_reservePlayerCritical = true;
    }

	public void ResetPlayerCriticalReserved()
    {
		if (_reservePlayerCritical)
        {
			_reservePlayerCritical = false;
		}
    }

	public void StartQTE(float qteTimeScale, float delay)
	{
		if(_reservePlayerCritical)
        {
			return;
        }

		if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
			return;
        }

		// The scale is saved only while no effect runs, so an overlapping start keeps the
		// pre-effect scale rather than the slowed one.
		if (!_bQTE)
		{
			_bQTE = true;
			_orgTimeScale = Time.timeScale;
		}
		_qteTimeScale = qteTimeScale;
		_qteDelayTime = delay;


		Time.timeScale = _qteTimeScale;
	}

	public bool StartPlayerCriticalQTE(float qteTimeScale, float delay)
    {
		if (!_reservePlayerCritical)
            return false;

		if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
			return false;

		if (!_bQTE)
		{
			_bQTE = true;
			_orgTimeScale = Time.timeScale;
		}
		_qteTimeScale = qteTimeScale;
		_qteDelayTime = delay;

		Time.timeScale = _qteTimeScale;

		return true;
    }

	private void Update()
    {
		if (_bQTE)
		{
			// Time.deltaTime is scaled, so a delay of 0.5 at scale 0.2 lasts about 2.5 real
			// seconds.
			_qteDelayTime -= Time.deltaTime;
			if (_qteDelayTime <= 0)
			{
				Reset();
			}
		}
	}

	void Reset()
    {
		_bQTE = false;

		// Restores the scale only if nothing else has changed it in the meantime.
		if (Time.timeScale == _qteTimeScale)
		{
			Time.timeScale = _orgTimeScale;
		}
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetPitch(1f);
		_orgTimeScale = 0;

		_qteTimeScale = 0;
		_qteDelayTime = 0;
	}

	public override void Release()
	{
		Time.timeScale = 1f;
		SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.SetPitch(1f);
		base.Release();
	}
}
