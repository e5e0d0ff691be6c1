/*
 * Acts as a marker, also active in the editor, that spawns a building at its own position and
 * rotation when Spawn is called, and reports whether that object has finished spawning.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnBuilding : MonoBehaviour
{
	public int _ObjectCode;
	public ObjectBase _Object;
	int _oldObjectCode;

	public bool _IsSpawnComplete
	{
		get
		{
			// Returns false before Spawn is called or when no object was spawned.
			if(_Object != null)
			{
				return _Object._IsSpawned;
			}

			return false;
		}
	}

	public void Spawn()
	{
		// An object is spawned only when the code is in the data table and has a script_name
		// entry.
		if (OBTARIX.DataTable.Instance.HasCode(_ObjectCode))
		{
			if (OBTARIX.DataTable.Instance.HasData(_ObjectCode, "script_name"))
			{
				_Object = ObjectManager.Instance.SpawnObject(ObjectManager.SpawnGroup.Main, _ObjectCode, this.transform.position, this.transform.rotation, false, false);
			}
		}
	}
}
