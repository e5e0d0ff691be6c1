/*
 * Holds a serialized list of spawn markers. SpawnAll asks each marker to spawn and then destroys
 * the controller's own game object. _IsSpawnAll reports whether every marker's object has finished
 * spawning.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnBuildingController : MonoBehaviour
{
	[SerializeField, HideInInspector]
	private SpawnBuilding[] _spawnBuildingList;
	bool _isShowObjectMesh;
	public bool _IsShowObjectMesh;

	public bool _IsSpawnAll
	{
		get
		{
			// An empty list makes this return true.
			for (int i = 0; i < _spawnBuildingList.Length; i++)
			{
				if(_spawnBuildingList[i]._IsSpawnComplete == false)
				{
					return false;
				}
			}

			return true;
		}
	}

	public void SpawnAll()
	{
		for (int i = 0; i < _spawnBuildingList.Length; i++)
		{
			_spawnBuildingList[i].Spawn();
		}

		// The controller's own object is released once every marker has been asked to spawn.
		ResourceManager.Instance.DestroyObject(this.gameObject);
	}
}
