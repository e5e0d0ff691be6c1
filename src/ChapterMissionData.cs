/*
 * Holds one chapter's reward slots and, for each registered stage code, that stage's mission list
 * built from the stage table. SetUp must run once after construction to create the reward slots.
 * AddStage builds a stage's missions on first registration, and later calls for the same code do
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 챕터 단위 보상과 챕터에 포함된 스테이지 미션목록을 가지고있습니다.
/// </summary>
public class ChapterMissionData
{
    public const int _StageMissionMax = 3;
    public const int _RewardMax = 3;

    /// <summary>
    /// Each list holds _StageMissionMax entries, in the same order as the table's mission indices.
    /// </summary>
    private Dictionary<int, List<StageMissionData>> _stageMission = new Dictionary<int, List<StageMissionData>>(); // < StageCode, MissionList >
    private List<MissionRewardData> _reward = new List<MissionRewardData>();

    public ChapterMissionData()
    {
    
    }
    public void SetUp()
    {
        // Each call appends _RewardMax more slots, all starting Lock.
        for (int i = 0; i < _RewardMax; i++)
        {
            MissionRewardData reward = new MissionRewardData();
            _reward.Add(reward);
        }
    }
    /// <summary>
    /// 스테이지가 등록되어있는지 확인
    /// </summary>
    public bool FindStage(int StageCode)
    {
        return _stageMission.ContainsKey(StageCode);
    }

    public void AddStage(int StageCode)
    {
        if (!FindStage(StageCode))
        {
            List<StageMissionData> list = new List<StageMissionData>();
            for (int i = 0; i < _StageMissionMax; i++)
            {
                // Table mission indices are one-based, so i = 0 reads mission 1 and i = 2 reads
                // mission 3.
                StageMissionData mission = new StageMissionData(Constants.StageTable.GetStageMissionCode(StageCode, i + 1), Constants.StageTable.GetStageMissionValue(StageCode, i + 1));
                list.Add(mission);
            }
            _stageMission.Add(StageCode, list);
        }
    }

    /// <summary>
    /// 스테이지 미션을 가져옴. 미리 등록해야 함.
    /// </summary>
    public List<StageMissionData> GetStageData(int StageCode)
    {
        if (_stageMission.ContainsKey(StageCode))
            return _stageMission[StageCode];
        // Returns null rather than an empty list for an unregistered stage, so callers must check.
        return null;
    }

    /// <summary>
    /// 챕터의 보상을 가져옴.
    /// </summary>
    public List<MissionRewardData> GetRewardData()
    {
        return _reward;
    }
}
