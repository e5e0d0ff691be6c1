/*
 * Runs a one-shot countdown. SetTimeCheckAction arms it, and Update subtracts frame time each
 * frame. Once the time reaches zero, Update disarms the countdown and calls TimeCheckAction on the
 * controller given to SetMapControler.
 */
using UnityEngine;

public class PvpTrapContoller : MonoBehaviour
{
	MapController _mapController;
	
	float _checkTime = 0f;
	bool _needCheckTime = false;

	public void SetMapControler(MapController mapController)
	{
		_mapController = mapController;
	}

	/// <summary>
	/// Calling this again while a countdown runs restarts it with the new time.
	/// </summary>
	public void SetTimeCheckAction(float checkTime)
	{
		_checkTime = checkTime;
		_needCheckTime = true;
	}

	void Update()
	{
		if(_needCheckTime == false)
			return;

		_checkTime -= Time.deltaTime;
		if(_checkTime <= 0f)
		{
			_needCheckTime = false;
			_checkTime = 0f;

			_mapController.TimeCheckAction();
		}
	}
}
