using UnityEngine;

/// <summary>
/// A spawn point placed in a stage's spawn group: spawns the object of _ObjectCode at its own
/// position and rotation, keeps it as _ObjectRoot, and starts the object directions under it.
/// </summary>
public class SpawnObject : MonoBehaviour
{
	public int _ObjectCode;

	//! 스폰된 오브젝트. 스폰 전에는 null.
	public ObjectBase _ObjectRoot { get; protected set; }

	//! 스폰 그룹이 속한 존. 없으면 null.
	protected ZoneController _zone;

	/// <summary>
	/// True once the spawned object reports itself spawned.
	/// </summary>
	public bool _IsSpawnComplete
	{
		get
		{
			return _ObjectRoot != null && _ObjectRoot._IsSpawned;
		}
	}

	public void Init(ZoneController zone)
	{
		_zone = zone;
	}

	public void Spawn()
	{
		_ObjectRoot = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _ObjectCode, transform.position, transform.rotation, true);
		if (_ObjectRoot == null)
		{
			return;
		}

		// 존 경험치는 존에 설정된 값을 쓴다.
		if (_zone != null && _zone._EachExp > 0)
		{
			_ObjectRoot.SetZoneExp(_zone._EachExp);
		}

		ObjectDirectionBase[] directions = GetComponentsInChildren<ObjectDirectionBase>();
		for (int i = 0; i < directions.Length; i++)
		{
			directions[i].Init(this);
		}
	}

	/// <summary>
	/// Removes an object that was created but has not finished spawning.
	/// </summary>
	public void DirectDestroySpawn()
	{
		if (_ObjectRoot != null)
		{
			SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_ObjectRoot._UniqueCode);
			_ObjectRoot = null;
		}
	}
}
