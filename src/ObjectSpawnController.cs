/*
 * Queues objects waiting to spawn and releases at most one per Update call. AddSpawnWaitLine
 * appends an object unless it is already queued. Update takes the head through GetSpawnObject,
 * which first drops every queued monster when the current scene is a field scene whose stage state
 * is Complete. If the taken object's GameObject is inactive in the hierarchy, it goes back to the
 * tail to be retried later. An active one is spawned, and a SpawnObjectEvent carrying it is sent
 * to the quest manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public class ObjectSpawnController
{
    const long SpawnMilliseconds = 100L;

    List<ObjectBase> _spawnWaitLine = new List<ObjectBase>();

    public ObjectSpawnController() { Init(); }

    public void Init()
    {
    }

    protected ObjectBase GetSpawnObject()
    {
        ObjectBase objBase = null;

        if (_spawnWaitLine.Count > 0)
        {
            if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() == true)
            {
                MapControllerBase mapController = MapControllerBase.GetStageController();

                if (mapController._StageState == Constants.StageState.Complete)
                {
                    // Walks backwards so RemoveAt does not shift entries not yet visited. For
                    // example, with 3 entries where indices 2 and 0 are monsters, removing 2
                    // leaves 0 and 1 in place, and then 0 is removed.
                    for (int Index = _spawnWaitLine.Count - 1; Index >= 0; --Index)
                    {
                        if (_spawnWaitLine[Index].IsMonster() == true)
                        {
                            _spawnWaitLine.RemoveAt(Index);
                        }
                    }
                }
            }

            // Checked again because the monster purge above can empty the list.
            if (_spawnWaitLine.Count > 0)
            {
                objBase = _spawnWaitLine[0];
                _spawnWaitLine.RemoveAt(0);
            }
        }

        return objBase;
    }

    //----------------------------------------------------------------------
    public void Update()
    {
        if (_spawnWaitLine.Count <= 0)
            return;

        ObjectBase objBase = GetSpawnObject();

        if (objBase != null)
        {
			if (!objBase.gameObject.activeInHierarchy)
			{
				// Re-queued at the tail, so an inactive object rotates behind the others and is
				// tried again on a later Update instead of blocking the head.
				_spawnWaitLine.Add(objBase);
			}
			else
			{
				objBase.Spawn();

				SpawnObjectEvent test = new SpawnObjectEvent(objBase);

				SingletonGameObjectBase<QuestManager>.Instance.OnMessage(null, test);
			}
        }
    }

    public void AddSpawnWaitLine(ObjectBase objRoot)
    {
        // An object that is still waiting is not added a second time.
        if (_spawnWaitLine.Contains(objRoot))
            return;

        _spawnWaitLine.Add(objRoot);
    }

    public void ClearSpawnWaitLine()
    {
        _spawnWaitLine.Clear();
    }
}
