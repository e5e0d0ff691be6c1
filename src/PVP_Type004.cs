/*
 * Spawns one falling mace trap at each child of TrapSpawnPos during SetTrap; ActiveTrap adds
 * nothing to the base.
 */
using UnityEngine;
using System.Collections.Generic;
public class PVP_Type004 : MapController //흑임자 / 함정 스페셜 돌구슬
{

    private int _trapPathKey = 453010301;
    private List<FallingMaceLoop> _stoneTrapList = new List<FallingMaceLoop>();
    private List<Transform> _stoneSpwanPosList = new List<Transform>();

    public override void SetTrap()
    {
        // The FindTrapSpawnPos override below runs inside this call and sets TrapCount, so the
        // loop covers every child.
        base.SetTrap();
        for (int i = 0; i < TrapCount; i++)
        {
            Transform spawnPos = _stoneSpwanPosList[i];
            ObjectBase stoneTrap =
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _trapPathKey,
                    spawnPos.localPosition,
                    spawnPos.localRotation, false, false, 0f);

            // A spawned object of another type is added as null.
            _stoneTrapList.Add(stoneTrap as FallingMaceLoop);
        }
    }

    public override void ActiveTrap(bool active)
    {
        base.ActiveTrap(active);
    }

    public override void FindTrapSpawnPos()
    {
        base.FindTrapSpawnPos();
        _stoneSpwanPosList = GetChildren(TrapSpawnPos.transform);
        TrapCount = _stoneSpwanPosList.Count;
    }


}
