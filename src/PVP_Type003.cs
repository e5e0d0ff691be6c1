/*
 * Frost traps on a random half of the TrapSpawnPos children. SetTrap finds the points and reads
 * the trap's life value. ActiveTrap(true) spawns a set and ActiveTrap(false) destroys it. With a
 * non-zero life value, each activation registers RefrechTrap as the timed action, which destroys
 * the set and spawns a new random one.
 */
using UnityEngine;
using System.Collections.Generic;

using System;
public class PVP_Type003 : MapController //초코케익 / 함정 스페셜 얼음
{

    private float lifeTime;
    private int _trapPathKey = 453010202;
    private List<FrostArea_Big> _frostTrapList = new List<FrostArea_Big>();
    private List<Transform> _frostSpwanPosList = new List<Transform>();

    public override void SetTrap()
    {
        base.SetTrap();
        // A value of zero here turns the timed refresh off.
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

        _frostSpwanPosList = GetChildren(TrapSpawnPos.transform);
    }

    /// <summary>
    /// 갯수의 절반만 스폰
    /// </summary>
    private void ActiveRandomTrap()
    {
        // Picks count minus count / 2 points, for example 3 of 5.
        List<Transform> halfList = GetRandomSpawnPos(_frostSpwanPosList);
        if (halfList != null && halfList.Count > 0)
        {
            int childCount = halfList.Count;
            for (int i = 0; i < childCount; i++)
            {
                Transform spawnPos = halfList[i];
            ObjectBase frostTrap =
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, _trapPathKey,
                    spawnPos.localPosition,
                    spawnPos.localRotation, false, false, 0f);

            _frostTrapList.Add(frostTrap as FrostArea_Big);
        }

            // TrapCount follows the list so DisableTrap knows how many entries to walk.
            TrapCount = _frostTrapList.Count;
            if (lifeTime != 0f)
            {
                // Registering again replaces the stored callback.
                SetTimeCheckAction(lifeTime, RefrechTrap);
            }
        }
    }
    /// <summary>
    /// Trap 비활성화
    /// </summary>
    private void DisableTrap()
    {
        for (int i = TrapCount - 1; i >= 0; i--)
        {
            if (_frostTrapList[i] != null)
            {
                // Null entries, such as failed casts, are skipped.
                _frostTrapList[i].Destroy();
            }
        }
        _frostTrapList.Clear();
        // Clearing resets TrapCount to 0, so a second DisableTrap does nothing.
        TrapCount = _frostTrapList.Count;
    }

    private void RefrechTrap()
    {
        DisableTrap();
        ActiveRandomTrap();
    }

    private List<Transform> GetRandomSpawnPos(List<Transform> targetList)
    {
        int targetCount = targetList.Count;
        // Integer division rounds down, so 5 positions give 2.
        int searchCount = targetCount / 2; // 스폰 트렙 총개수의 절반만 스폰
        List<Transform> resourceList = new List<Transform>();
        List<Transform> spawnTransList = new List<Transform>();

        //리스트 복사
        for (int i = 0; i < targetList.Count; i++)
        {
            resourceList.Add(targetList[i]);
        }

        //랜덤 검색후 리턴리스트에 넣고 원본에서 제거방식
        for (int i = resourceList.Count - 1; i >= searchCount; i--)
        {
            // The loop runs count - searchCount times. For 5 positions it runs for i = 4, 3, 2 and
            // takes 3 distinct points, because Random.Range excludes its int maximum and each pick
            // is removed.
            int randomIndex = UnityEngine.Random.Range(0, resourceList.Count);            
            spawnTransList.Add(resourceList[randomIndex]);
            resourceList.RemoveAt(randomIndex);
        }

        return spawnTransList;
    }

}
