/*
 * Direction tied to one spawn object, which Init stores between controller registration and
 * qualification setup.
 */
using UnityEngine;

public class ObjectDirectionBase : DirectionBase
{
    protected SpawnObject _spawnObject;

    public void Init(SpawnObject spawnObject)
    {
        AddStageCommandController();
        _spawnObject = spawnObject;
        InitQualification();
    }
}
