using UnityEngine;

/// <summary>
/// A group of spawn points in a zone or stage. The group spawns all its objects once when it
/// wakes up: at once, or when the QualificationController on it completes.
/// </summary>
public class SpawnGroupController : MonoBehaviour
{
	public SpawnObject[] _SpawnObjectList { get; protected set; }

	protected bool _isWakeUp = false;

	/// <summary>
	/// zone is null for the spawn groups of a stage outside any zone.
	/// </summary>
	public void Init(ZoneController zone)
	{
		_isWakeUp = false;
		_SpawnObjectList = GetComponentsInChildren<SpawnObject>();
		for (int i = 0; i < _SpawnObjectList.Length; i++)
		{
			_SpawnObjectList[i].Init(zone);
		}
	}

	public void InitWakeUpQualification()
	{
		QualificationController qualCtrl = gameObject.GetComponent<QualificationController>();
		if (qualCtrl != null)
		{
			qualCtrl.Init(WakeUp);
		}
		else
		{
			WakeUp();
		}
	}

	protected void WakeUp()
	{
		// 콜백이 파괴된 뒤에 올 수도 있다.
		if (this == null || _isWakeUp)
		{
			return;
		}

		_isWakeUp = true;
		for (int i = 0; i < _SpawnObjectList.Length; i++)
		{
			_SpawnObjectList[i].Spawn();
		}
	}
}
