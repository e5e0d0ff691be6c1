/*
 * Spawns one volcano trap at each child of TrapSpawnPos during SetTrap; ActiveTrap adds nothing to
 * the base.
 */
using UnityEngine;
using System.Collections.Generic;

public class PVP_Type002 : MapController //치즈케익 / 함정 스페셜 화산
{
    private int _trapPathKey = 453010101;
    private List<Volcano_Region006> _volcanoTrapList = new List<Volcano_Region006>();
    private List<Transform> _volcanoSpwanPosList = new List<Transform>();

    public override void SetTrap()
    {
        // The base call runs the FindTrapSpawnPos override below, so the position list and
        // TrapCount are filled before the loop.
        base.SetTrap();

        for (int i = 0; i < TrapCount; i++)
        {
            Transform spawnPos = _volcanoSpwanPosList[i];
            ObjectBase volcanoTrap =
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _trapPathKey, 
                    spawnPos.localPosition,
                    spawnPos.localRotation, false,false,0f);

            // The cast gives null for an object of another type, and that null is still added.
            _volcanoTrapList.Add(volcanoTrap as Volcano_Region006);
        }

    }

    public override void ActiveTrap(bool active)
    {
        base.ActiveTrap(active);
    }

    public override void FindTrapSpawnPos()
    {
        base.FindTrapSpawnPos();
        _volcanoSpwanPosList = GetChildren(TrapSpawnPos.transform);
        TrapCount = _volcanoSpwanPosList.Count;
    }


}
