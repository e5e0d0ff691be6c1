/*
 * Desert traps drawn from two groups of spawn points: TrapSpawnPos has group children, and each
 * group's children are the points. Each activation spawns one trap at a random point of the first
 * group and one at a random point of the second. SetTrap also reads the trap's life value. When
 * that value is non-zero, RefrechTrap is registered as the timed action and replaces the pair with
 * a new random pair.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
public class PVP_Type005 : MapController //내스텔라 / 함정 스페셜 사막
{

    private float lifeTime;
    private int _trapPathKey = 453010402;
    private List<DesertHole_Big> _desertTrapList = new List<DesertHole_Big>();
    private List<Transform> _desertSpwanGroupList = new List<Transform>();
    private List<Transform> _desertSpwanPosList_1 = new List<Transform>();
    private List<Transform> _desertSpwanPosList_2 = new List<Transform>();

    private int GroupCount_1;
    private int GroupCount_2;

    public override void SetTrap()
    {
        base.SetTrap();
        lifeTime = GetLifeValue(_trapPathKey);

    }

    public override void ActiveTrap(bool active)
    {
        base.ActiveTrap(active);
        if (active)
        {
            ActiveRandomTrap();
        }
        else
        {
            DisableTrap();
        }
    }

    public override void FindTrapSpawnPos()
    {
        base.FindTrapSpawnPos();
        //각 그룹별 데이터

        _desertSpwanGroupList = GetChildren(TrapSpawnPos.transform);

        // Needs at least two group children; groups after the second are not read.
        _desertSpwanPosList_1 = GetChildren(_desertSpwanGroupList[0]);
        GroupCount_1 = _desertSpwanPosList_1.Count;

        _desertSpwanPosList_2 = GetChildren(_desertSpwanGroupList[1]);
        GroupCount_2 = _desertSpwanPosList_2.Count;
    }


    /// <summary>
    /// 각그룹에서 하나씩 스폰
    /// </summary>
    private void ActiveRandomTrap()
    {
        // Each group needs at least one point, because the picked index is used directly.
        int randomIndex_1 = UnityEngine.Random.Range(0, GroupCount_1);
        Transform spawnPos_1 = _desertSpwanPosList_1[randomIndex_1];
            ObjectBase desertTrap_1 =
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _trapPathKey,
                    spawnPos_1.localPosition,
                    spawnPos_1.localRotation, false, false, 0f);

            _desertTrapList.Add(desertTrap_1 as DesertHole_Big);

        int randomIndex_2 = UnityEngine.Random.Range(0, GroupCount_2);
        Transform spawnPos_2 = _desertSpwanPosList_2[randomIndex_2];
        ObjectBase desertTrap_2 =
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _trapPathKey,
                    spawnPos_2.localPosition,
                    spawnPos_2.localRotation, false, false, 0f);
        _desertTrapList.Add(desertTrap_2 as DesertHole_Big);

        // TrapCount follows the list so DisableTrap walks every spawned trap.
        TrapCount = _desertTrapList.Count;
        if (lifeTime != 0f)
        {
            // A zero life value leaves the traps in place until ActiveTrap(false).
            SetTimeCheckAction(lifeTime, RefrechTrap);
        }
    }
    /// <summary>
    /// Trap 비활성화
    /// </summary>
    private void DisableTrap()
    {
        for (int i = TrapCount - 1; i >= 0; i--)
        {
            if (_desertTrapList[i] != null)
            {
                _desertTrapList[i].Destroy();
            }
        }
        // Clearing sets TrapCount to 0, ready for the next pair.
        _desertTrapList.Clear();
        TrapCount = _desertTrapList.Count;
    }

    private void RefrechTrap()
    {
        DisableTrap();
        ActiveRandomTrap();
    }


}
