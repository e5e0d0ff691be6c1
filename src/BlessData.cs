/*
 * Keeps a character's list of blessings and answers filtered views of it. Entries are matched by
 * _BuffSeq: UpdateBlesses inserts or overwrites, while DelBlesses and DelStageBless remove.
 * GetCashBlessList folds fishing blessings into summed entries through BlessManager, and
 * SetCashBuff also pushes the change to the current hero's stats. Getters return new lists holding
 * the same BlessInfo objects, so editing an entry changes the stored one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlessData 
{
    /// <summary>
    /// Holds references, and BlessInfo is a class, so every list handed out shares these objects.
    /// </summary>
    protected List<BlessInfo> _blessList = new List<BlessInfo>();

    #region Comparer

    public class BlessCodeSort : IComparer<BlessInfo>
    {
        public int Compare(BlessInfo x, BlessInfo y)
        {
            // The negated comparison sorts in descending _BuffCode order.
            return -x._BuffCode.CompareTo(y._BuffCode);
        }
    }

    #endregion
    
    public BlessData() { }

    /// <summary>
    /// Copies element references into the internal list, so later adds or removals on the argument
    /// list do not affect this instance.
    /// </summary>
    public BlessData(List<BlessInfo> blessList)
    {
        if (blessList.Count > 0)
        {
            for (int i = 0; i < blessList.Count; i++)
            {
                _blessList.Add(blessList[i]);
            }
        }
    }

    public void AddBless(BlessInfo blessInfo)
    {
        _blessList.Add(blessInfo);
    }

    public List<BlessInfo> GetBlessList()
    {
        List<BlessInfo> blessList = new List<BlessInfo>();
        if (_blessList.Count > 0)
        {
            for (int i = 0; i < _blessList.Count; i++)
            {
                blessList.Add(_blessList[i]);
            }
        }

        return blessList;
    }

    /// <summary>
    /// Replaces the whole content, so passing an empty list leaves the store empty.
    /// </summary>
    public void SetBlessList(List<BlessInfo> blessList)
    {
        if(_blessList.Count > 0)
        {
            _blessList.Clear();
        }

        for (int i = 0; i < blessList.Count; i++)
        {
            _blessList.Add(blessList[i]);
        }
    }

    /// <summary>
    /// Buff and debuff entries pass through one by one, and fishing XP entries collapse into one
    /// summed entry. Fishing rod entries are summed only while the current scene is MyVillage; all
    /// other types are left out. Each sum is added only when SumBlessInfo returns non-null.
    /// </summary>
    public List<BlessInfo> GetCashBlessList()
    {
        List<BlessInfo> blessList = new List<BlessInfo>();
        List<BlessInfo> blessFishingRodList = new List<BlessInfo>();
        List<BlessInfo> blessFishingXpList = new List<BlessInfo>();

        if (_blessList.Count > 0)
        {
            for (int i = 0; i < _blessList.Count; i++)
            {
                switch (_blessList[i]._BlessType)
                {
                    case BlessInfo.BlessType.Buff:
                    case BlessInfo.BlessType.Debuff:
                        blessList.Add(_blessList[i]);
                        break;
                    case BlessInfo.BlessType.FishingXp:
                        blessFishingXpList.Add(_blessList[i]);
                        break;
                    default:
                        switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
                        {
                            case SceneType.MyVillage:
                                if(_blessList[i]._BlessType == BlessInfo.BlessType.FishingRod)
                                {
                                    blessFishingRodList.Add(_blessList[i]);
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// Fishing Bless info 계산식에 넣는다.
        BlessInfo blessFishingXpInfo = SingletonGameObjectBase<BlessManager>.Instance.SumBlessInfo(blessFishingRodList);
        if (blessFishingXpInfo != null)
        {
            blessList.Add(blessFishingXpInfo);
        }

        /// Fishing Bless info 계산식에 넣는다.
        BlessInfo blessFishingInfo = SingletonGameObjectBase<BlessManager>.Instance.SumBlessInfo(blessFishingXpList);
        if (blessFishingInfo != null)
        {
            blessList.Add(blessFishingInfo);
        }

        return blessList;
    }

    /// <summary>
    /// Appends first so the status refresh and SetCashBless that follow see the new entry. Both go
    /// through the current hero's actor, which must exist.
    /// </summary>
    public void SetCashBuff(BlessInfo buffInfo)
    {
        _blessList.Add(buffInfo);

        /// 능력치 ui 갱신을 위한 코드.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();

        /// 실제 능력치 & 회복 Throb 변경
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetCashBless();
    }

    /// <summary>
    /// Selects entries whose buff code, written in decimal, begins with the characters 65.
    /// </summary>
    public List<BlessInfo> GetStageBless()
    {
        List<BlessInfo> blessList = new List<BlessInfo>();

        if (_blessList.Count > 0)
        {
            for (int i = 0; i < _blessList.Count; i++)
            {
                if (_blessList[i]._BuffCode.ToString().Substring(0, 2) == "65")
                {
                    blessList.Add(_blessList[i]);
                }
            }
        }
        return blessList;
    }

    public void SetStageBless(BlessInfo buffInfo)
    {
        _blessList.Add(buffInfo);
    }

    public void DelStageBless()
    {
        List<BlessInfo> blessList = GetStageBless();

        // Walks backwards so RemoveAt does not shift entries not yet visited; the inner break
        // stops after the first match for that position.
        for(int i = _blessList.Count - 1; i >= 0; i--)
        {
            for(int j = 0; j < blessList.Count; j++)
            {
                if (_blessList[i]._BuffSeq == blessList[j]._BuffSeq)
                {
                    _blessList.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void UpdateBlesses(List<BlessInfo> updateBlessList)
    {
        if (null != updateBlessList && updateBlessList.Count > 0)
        {
            for (int i = 0; i < updateBlessList.Count; i++)
            {
                bool isUpdated = false;

                // There is no break here, so every stored entry sharing the sequence is updated.
                // For example, a stored seq 5 gets the new value, rest time and start time, while
                // an incoming seq 7 with no match is appended.
                for (int j = 0; j < _blessList.Count; j++)
                {
                    if (updateBlessList[i]._BuffSeq == _blessList[j]._BuffSeq)
                    {
                        _blessList[j]._BuffValue._Value = updateBlessList[i]._BuffValue._Value; // 축복 값 갱신
                        _blessList[j]._RestTime = updateBlessList[i]._RestTime; // 만료까지 남은 시간 값 갱신
                        _blessList[j]._StartTime = updateBlessList[i]._StartTime; // 축복 시작 시각 값 갱신

                        isUpdated = true;
                    }
                }
                if (!isUpdated)
                {
                    _blessList.Add(updateBlessList[i]);
                }
            }
        }
    }

    public void DelBlesses(List<int> delBlessSeqList)
    {
        if (null != delBlessSeqList && delBlessSeqList.Count > 0)
        {
            for (int i = 0; i < delBlessSeqList.Count; i++)
            {
                // Backward iteration lets every entry with the given sequence be removed in one
                // pass, duplicates included.
                for (int j = _blessList.Count - 1; j >= 0; j--)
                {
                    if (delBlessSeqList[i] == _blessList[j]._BuffSeq)
                    {
                        _blessList.RemoveAt(j);
                    }
                }
            }
        }
    }
}
