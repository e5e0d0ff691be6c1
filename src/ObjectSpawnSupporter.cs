/*
 * Keeps a list of ObjectSpawnInfo entries and advances each one on every Update. Entries that have
 * finished stay in the list and are skipped until ResetInfos clears it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Constants;

public class ObjectSpawnSupporter
{
    #region Variables

    // -------------------------------------
    private List<ObjectSpawnInfo> _spawnList = new List<ObjectSpawnInfo>();

    // -------------------------------------
    #endregion // Variables

    #region Functions

    // -------------------------------------
    public ObjectSpawnSupporter()
    {

    }

    // -------------------------------------
    public void Update()
    {
        // An empty list returns at once.
        if (_spawnList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < _spawnList.Count; ++i)
        {
            // Null entries and entries that have finished are skipped rather than removed.
            if (_spawnList[i] == null)
            {
                continue;
            }

            if (_spawnList[i]._IsSpawnEnd == true)
            {
                continue;
            }

            _spawnList[i].Update();
        }
    }

    // -------------------------------------
    public void AddSpawnInfo(int code, int count, int time, int SpawnRate, List<Vector3> pos, SpawnObject changeTarget = null, int effectPathKey = -1)
    {
        // Each call appends a new entry, even if an identical one already exists.
        ObjectSpawnInfo info = new ObjectSpawnInfo(code, count, time, SpawnRate, pos, changeTarget, effectPathKey);

        if (info != null)
        {
            _spawnList.Add(info);
        }
    }
    // -------------------------------------
    public void ResetInfos()
    {
        // Drops every entry, including ones that are still spawning.
        _spawnList.Clear();
    }

    #endregion // Functions
}
