/*
 * Holds training mission data from the server, grouped by category in a sorted dictionary.
 * InitTrainingData rebuilds everything from nested ArrayLists whose entries are dictionaries with
 * the keys code, complete, state and num. UpdateTrainingData patches one mission by code and
 * refreshes the training and village UIs if they are open. Badges start as true for completed
 * missions and can then be set per mission or per category. The remaining fields are plain values
 * that callers set and read.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

public class TrainingAssignmentManager : SingletonGameObjectBase<TrainingAssignmentManager>
{
    public static readonly int _start_index = 515008001;

    /// <summary>
    /// The key is the category's position in the outer server list. A category with no usable
    /// entries gets no key, so keys can have gaps.
    /// </summary>
    public SortedDictionary<int, List<TrainingAssignmentData>> _dicTrainingData = new SortedDictionary<int, List<TrainingAssignmentData>>();

    private int _today;
    private int _remain;
    private bool _isDisplayTraining = false;
    private bool _isNoticeTraining = false;    
    private bool _isInitialize = false;
    

    protected override void _Awake()
    {
    }




    public void InitTrainingData(ArrayList data)
    {
        if (null == data)
        {
            return;
        }

        // Clears before rebuilding. With a null argument, the old data and _isInitialize are kept.
        _dicTrainingData.Clear();
        // Example: [[a, b], "x", [c]] yields keys 0 and 2, because the middle entry is not an
        // ArrayList.
        for (int iCategory = 0; iCategory < data.Count; ++iCategory)
        {
            ArrayList categoryData = data[iCategory] as ArrayList;
            if (null == categoryData)
            {
                continue;
            }

            for (int iData = 0; iData < categoryData.Count; ++iData)
            {
                Dictionary<string, object> info = categoryData[iData] as Dictionary<string, object>;
                if( null == info )
                {
                    continue;
                }

                if( false == _dicTrainingData.ContainsKey( iCategory ) )
                {
                    _dicTrainingData.Add( iCategory, new List<TrainingAssignmentData>() );
                }

                TrainingAssignmentData newData = new TrainingAssignmentData();
                // The dictionary indexer throws KeyNotFoundException for a missing key. That stops
                // the rebuild partway through, with earlier entries kept and _isInitialize not
                // set.
                newData.code = Convert.ToInt32(info["code"]);
                newData.completeCnt = Convert.ToInt32(info["complete"]);
                newData.state = (TrainingAssignment.MissionState)Convert.ToInt32(info["state"]);
                newData.sort = Convert.ToInt32(info["num"]);
                _dicTrainingData[iCategory].Add(newData);

                // Sets the badge on the mission just added, whatever entries were skipped before it.
                newData.badge = (( newData.state == TrainingAssignment.MissionState.complete) ? true : false );
            }
        }
        
        _isInitialize = true;
    }



	public void UpdateTrainingData( Dictionary<string, object> trainingData)
	{
        if (null == trainingData)
        {
            return;
        }

        if (false == trainingData.ContainsKey( "code" ))
        {
            return;
        }


        // Every category is searched in key order, and the first mission with this code is
        // updated.
        int code = Convert.ToInt32(trainingData["code"]);
        SortedDictionary<int, List<TrainingAssignmentData>>.Enumerator e = _dicTrainingData.GetEnumerator();

        while( e.MoveNext() )
        {
            List<TrainingAssignmentData> category = e.Current.Value;
            if( null == category )
            {
                continue;
            }

            
            for (int iCode = 0; iCode < category.Count; ++iCode)
            {
                if (category[iCode].code != code )
                {
                    continue;
                }

                // A matching mission is left unchanged when the update lacks any of these fields,
                // and the search goes on.
                if( false == trainingData.ContainsKey("complete") || false == trainingData.ContainsKey("state") ||false == trainingData.ContainsKey("num") )
                {
                    continue;
                }
                


                category[iCode].code = code;
                category[iCode].completeCnt = Convert.ToInt32(trainingData["complete"]);
                category[iCode].state = (TrainingAssignment.MissionState)Convert.ToInt32(trainingData["state"]);
                category[iCode].sort = Convert.ToInt32(trainingData["num"]);
                category[iCode].badge = (category[iCode].state == TrainingAssignment.MissionState.complete );

                // After the first update the method always returns. The UI refresh runs only if
                // the training window is open, and the village menu refresh only after that window
                // has been updated.
                if (false == SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UITrainingAssignment.GetDefaultName()))
                {
                    return;
                }

                UITrainingAssignment ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UITrainingAssignment.GetDefaultName()) as UITrainingAssignment;
                if (ui == null)
                {
                    return;
                }
                ui.UpdateData(category[iCode]);


                UIVillageMenu village = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVillageMenu.GetDefaultName()) as UIVillageMenu;
                if (village == null)
                {
                    return;
                }
                village.RefreshTraining();

                return;
            }

        }
    }


    /// <summary>
    /// Counts categories that hold at least one mission.
    /// </summary>
    public int GetLcokCount()
    {
        if (null == _dicTrainingData)
        {
            return 0;
        }

        return _dicTrainingData.Count;
    }


    /// <summary>
    /// date is used as a category key from InitTrainingData; a missing key returns null.
    /// </summary>
    public List<TrainingAssignmentData> GetData(int date)
    {
        if( false == _dicTrainingData.ContainsKey(date) )
        {
            return null;
        }

        return _dicTrainingData[date];
    }

    public void SetRemainTime(int remain)
    {
        _remain = remain;
    }
    public int GetRemainTime()
    {
        return _remain;
    }

    public void SetToday(int today)
    {
        _today = today;
    }
    public int GetToday()
    {
        return _today;
    }

    public void SetDisplayTraining(int show)
    {
        // Only exactly 1 turns display on; SetNoticeTraining below treats any positive value as
        // on.
        _isDisplayTraining = ( show == 1 ? true : false );
    }

    public bool IsDisplayTraining()
    {
        return _isDisplayTraining;
    }


    public void SetNoticeTraining(int show)
    {
        // 기간내 수행할 임무가 있는지
        _isNoticeTraining = ( show > 0 ? true : false );
    }


    public bool IsNoticeTraining()
    {
        return _isNoticeTraining;
    }


    public bool IsInitialTraining()
    {
        return _isInitialize;
    }


    /// <summary>
    /// Checks mission states, not badges, so a cleared badge does not hide a completed reward.
    /// </summary>
    public bool IsDisplayTrainReward()
    {
        SortedDictionary<int, List<TrainingAssignmentData>>.Enumerator e = _dicTrainingData.GetEnumerator();
        while (e.MoveNext())
        {
            if (null == e.Current.Value)
            {
                continue;
            }

            List<TrainingAssignmentData> category = e.Current.Value;
            if (null == category)
            {
                continue;
            }


            for (int iCode = 0; iCode < category.Count; ++iCode)
            {
                TrainingAssignmentData data = category[iCode];
                if (data == null)
                {
                    continue;
                }


                if (data.state == TrainingAssignment.MissionState.complete)
                {
                    return true;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// Applies the value to each mission by index through SetBadgeEnable.
    /// </summary>
    public void SetBadgeEnableByGroup( int category, bool enable)
    {
        List<TrainingAssignmentData> data = GetData(category);
        if( null == data )
        {
            return;
        }

        int iCategoryCount = _dicTrainingData[category].Count;
        for (int iData = 0; iData < iCategoryCount; ++iData)
        {
            SetBadgeEnable(category, iData, enable);
        }

        return;
    }


    public void SetBadgeEnable(int category, int idx, bool enable)
    {
        List<TrainingAssignmentData> data = GetData(category);
        if (null == data )
        {
            return;
        }


        if( idx < 0 || idx >= data.Count )
        {
            return;
        }

        data[idx].badge = enable;
    }


    /// <summary>
    /// True if at least one mission in the category still has its badge set; an empty or missing
    /// category gives false.
    /// </summary>
    public bool GetBadgeEnableByGroup(int category)
    {
        List<TrainingAssignmentData> group = GetData(category);
        if (null == group)
        {
            return false;
        }


        if( group.Count <= 0 )
        {
            return false;
        }

        for (int iData = 0; iData < group.Count; ++iData)
        {
            if( group[iData].badge == false )
            {
                continue;
            }

            return true;
        }


        return false;
    }
}
