/*
 * Singleton registry of the player's mission progress, mapping chapter codes to
 * ChapterMissionData, plus at most one MissionUpdater for the stage in play. InitMyMission fills
 * it from StageManager's area and stage clear lists. StartUpdater registers the chapter and stage
 * if needed and starts their missions; Refresh and EndCheck then forward to that updater.
 * SyncStageMission drops the updater and overwrites mission states from stored clear data. Stage
 * lookups first map a stage code to its chapter with Constants.StageTable.GetArea.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageMissionManager : SingletonGameObjectBase<StageMissionManager>
{
    public Dictionary<int, ChapterMissionData> _myMission = new Dictionary<int, ChapterMissionData>();
    /// <summary>
    /// Null before the first StartUpdater and after ClearUpdater; Refresh and EndCheck do nothing
    /// then.
    /// </summary>
    private MissionUpdater                     _Updater;
    private StageMissionManager()
    {
        // Registers this fixed stage code's chapter and stage when the singleton is constructed.
        AddUnLockStage(611010001);
    }
    public bool IsTakeReward(int ChapterCode, int SlotIndex)
    {
        List<MissionRewardData> list = GetRewardData(ChapterCode);
        if (list == null) return false;
        // SlotIndex is zero-based here; SendTakeReward sends it one-based.
        if (SlotIndex < 0 || SlotIndex >= list.Count) return false;
        // Only UnLock counts as takeable; Lock and Rewarded both return false.
        if (list[SlotIndex].GetState() == StageMission.Reward.eState.UnLock)
            return true;
        return false;
    }
    public bool IsAllClearMission(int StageCode)
    {
        if (!FindStage(StageCode)) return false;
        List<StageMissionData> missionLIst = GetStageMissionData(StageCode);
        if (missionLIst == null) return false;
        
        for (int i = 0; i < missionLIst.Count; i++)
        {
            if (!missionLIst[i].IsClear())
                return false;
        }
        return true;
    }
    /// <summary>
    /// 스테이지 미션을  목록을 가져옴.  스테이지 메니져에 스테이지가 등록이 있어야함.
    /// </summary>
    public List<StageMissionData> GetStageMissionData(int StageCode)
    {
        if (!FindStage(StageCode))
            return null;
        // FindStage has already confirmed the chapter key, so this indexer finds it.
        int ChapterCode = Constants.StageTable.GetArea(StageCode);
        return _myMission[ChapterCode].GetStageData(StageCode);
    }
    /// <summary>
    /// 챕터의 보상 리스트를 가져옴.
    /// </summary>
    public List<MissionRewardData> GetRewardData(int ChapterCode)
    {
        if (!FindChapter(ChapterCode))
            return null;

        return _myMission[ChapterCode].GetRewardData();
    }
    /// <summary>
    /// 챕터가 등록되어있는지 확인.
    /// </summary>
    public bool FindChapter(int ChapterCode)
    {
        return _myMission.ContainsKey(ChapterCode);
    }
    /// <summary>
    /// 스테이지가 등록되어있는지 확인
    /// </summary>
    public bool FindStage(int StageCode)
    {
        int ChapterCode = Constants.StageTable.GetArea(StageCode);
        if (!FindChapter(ChapterCode)) return false;
        return _myMission[ChapterCode].FindStage(StageCode);
    }
    /// <summary>
    /// 챕터를 등록.
    /// </summary>
    public void AddChapter(int ChapterCode)
    {
        if (!FindChapter(ChapterCode))
        {
            ChapterMissionData chapterData = new ChapterMissionData();
            chapterData.SetUp();
            _myMission.Add(ChapterCode, chapterData);
        }
    }
    /// <summary>
    /// 스테이지를 등록. (챕터가 등록되어있어야함)
    /// </summary>
    public void AddStage(int StageCode)
    {
        int ChapterCode = Constants.StageTable.GetArea(StageCode);
        // Without its chapter the stage is silently skipped, so chapters must be added first.
        if (!FindChapter(ChapterCode)) return;
        
        if (!FindStage(StageCode))
        {
            _myMission[ChapterCode].AddStage(StageCode);
        }
    }
    /// <summary>
    /// 이미 진행했던 스테이지 미션을 조건판정하지않도록 표시 (챕터, 스테이지가 등록되어있어야함)
    /// </summary>
    public void AddUnLockStage(int StageCode)
    {
        if (FindStage(StageCode))
            return;

        int ChapterCode = Constants.StageTable.GetArea(StageCode);

        // AddChapter does nothing for a chapter that already exists.
        AddChapter(ChapterCode);
        AddStage(StageCode);
    }
    /// <summary>
    /// 챕터 보상 정보의 정보 갱신
    /// </summary>
    /// <param name="ChapterInfo">챕터 정보</param>
    public void UpdateChapterReward(AreaInfo ChapterInfo)
    {
        if (ChapterInfo == null) return;
        if (!FindChapter(ChapterInfo._ClearAreaCode)) return;
        
        StageMission.Reward.eState newState = StageMission.Reward.eState.Lock;
        List<MissionRewardData> RewardList = _myMission[ChapterInfo._ClearAreaCode].GetRewardData();
        if (RewardList != null)
        {
            // The three server flags line up with the three slots SetUp creates; a positive flag
            // marks a reward already taken.
            int[] IsTakeArry = new int[] { ChapterInfo._AreaReward1, ChapterInfo._AreaReward2, ChapterInfo._AreaReward3 };
        
            for (int i = 0; i < RewardList.Count; i++)
            {
                if(IsTakeArry[i] > 0) //받았다면씀.
                {
                    newState = StageMission.Reward.eState.Rewarded;
                }
                else
                {
                    // An untaken slot unlocks once the chapter's achieved count reaches the box
                    // threshold for slot i + 1. With a threshold of 6, 6 achieved gives UnLock and
                    // 5 gives Lock.
                    int count = Constants.AreaTable.GetMissionRewardBoxCount(ChapterInfo._ClearAreaCode, i + 1);
                    if (ChapterInfo._AchiveClearCount >= count)
                    {
                        newState = StageMission.Reward.eState.UnLock;
                    }
                    else
                    {
                        newState = StageMission.Reward.eState.Lock;
                    }
                }
                RewardList[i].ChangeState(newState);
            }
        }
    }
    /// <summary>
    /// 스테이지 미션 정보의 정보 갱신
    /// </summary>
    /// <param name="stageInfo">스테이지 정보</param>
    public void UpdateStageMission(StageInfo stageInfo)
    {
        if (stageInfo == null) return;
        if (!FindStage(stageInfo.Code)) return;
        
        int ChapterCode = Constants.StageTable.GetArea(stageInfo.Code);
        List<StageMissionData> MissionList = _myMission[ChapterCode].GetStageData(stageInfo.Code);
        if (MissionList == null) return;

        // Nonzero entries mean cleared; missions beyond the array's length keep their current
        // state.
        int[] IsClearArry = stageInfo.Achieves;
        for (int i = 0; i < MissionList.Count; i++)
        {
            if (IsClearArry.Length > i)
            {
                // Both Complete and None drop the mission's checker. Moving to Complete from
                // another state also sets the new-clear flag.
                MissionList[i].ChangeMissionState(Convert.ToBoolean(IsClearArry[i]) ? 
                                                    StageMission.eState.Complete : StageMission.eState.None);
            }
        }
    }
    /// <summary>
    /// 클리어 정보 처음 초기화. (챕터 보상, 스테이지 미션)
    /// </summary>
    public void InitMyMission()
    {
        // 챕터 보상 -----------
        AreaInfo[] ChapterInfo = SingletonGameObjectBase<StageManager>.Instance.GetAreaClearInfoList();
        int i = 0;
        if (ChapterInfo != null)
        {
            for (i = 0; i < ChapterInfo.Length; i++)
            {
                AddChapter(ChapterInfo[i]._ClearAreaCode);
                UpdateChapterReward(ChapterInfo[i]);
            }
        }
        // ---------------------

        // 스테이지 미션 --------
        StageInfo[] StageInfo = SingletonGameObjectBase<StageManager>.Instance.GetStageClearInfoList();
        if (StageInfo != null)
        {
            for (i = 0; i < StageInfo.Length; i++)
            {
                // Chapters were registered in the loop above, which AddStage needs before it
                // accepts these stages.
                AddStage(StageInfo[i].Code);
                UpdateStageMission(StageInfo[i]);
            }
        }
        // ---------------------
    }
    /// <summary>
    /// 미션의 진행을 시작합니다. (챕터 추가 및 갱신 업데이터 생성)
    /// </summary>
    /// <param name="ChapterCode">챕터 코드</param>
    /// <param name="StageCode">스테이지 코드</param>
    public void StartUpdater(int ChapterCode, int StageCode)
    {
        if(!FindChapter(ChapterCode))
        {
            AddChapter(ChapterCode);
        }

        // Registers directly on the chapter, keyed by the caller's ChapterCode rather than one
        // derived from the stage.
        if (!_myMission[ChapterCode].FindStage(StageCode))
        {
            _myMission[ChapterCode].AddStage(StageCode);
        }

        // The MissionUpdater constructor starts every mission of the stage; already cleared
        // missions stay Complete and get no checker.
        _Updater = new MissionUpdater(_myMission[ChapterCode], StageCode);
    }
    /// <summary>
    /// 스테이지 미션의 갱신
    /// </summary>
    public void Refresh()
    {
        if (_Updater != null)
            _Updater.RefreshData();
    }
    /// <summary>
    /// 스테이지 종료시 즉각처리 미션을 체크.
    /// </summary>
    public void EndCheck()
    {
        if (_Updater != null)
            _Updater.EndCheck();
    }
    /// <summary>
    /// 스테이지 미션을 확정적으로 변경. (스테이지 결과창 표시시 사용)
    /// </summary>
    /// <param name="StageCode">스테이지 코드</param>
    public void SyncStageMission(int StageCode)
    {
        // Dropping the updater first stops Refresh and EndCheck from changing states that are
        // about to be overwritten.
        ClearUpdater(); // 업데이터 죽임.
        if (StageCode <= 0) return;
        StageInfo stage = SingletonGameObjectBase<StageManager>.Instance.FindStageClearInfo(StageCode);
        if (stage != null)
            UpdateStageMission(stage);
        else
            ResetStageMission(StageCode);
    }
    /// <summary>
    /// 미션 업데이터를 날림.
    /// </summary>
    public void ClearUpdater()
    {
        _Updater = null;
    }
    /// <summary>
    /// 스테이지 미션을 초기화 (기록이 없는 스테이지 입장시에 사용)
    /// </summary>
    /// <param name="StageCode">스테이지 코드</param>
    public void ResetStageMission(int StageCode)
    {
        if (!FindStage(StageCode)) return;

        int ChapterCode = Constants.StageTable.GetAreaCode(StageCode);
        List<StageMissionData> MissionList = _myMission[ChapterCode].GetStageData(StageCode);
        if (MissionList == null) return;
        
        for (int i = 0; i < MissionList.Count; i++)
        {
            // None also removes each mission's checker, so live checking stops until MissionStart
            // runs again.
            MissionList[i].ChangeMissionState( StageMission.eState.None);
        }
    }
    /// <summary>
    /// 미션에서 보상을 수령합니다.
    /// </summary>
    /// <param name="ChapterCode">챕터코드</param>
    /// <param name="SlotIndex">슬롯위치.</param>
    public void SendTakeReward(int ChapterCode, int SlotIndex, Action<bool> afterEvent = null)
    {
        // Does nothing unless the slot is in the UnLock state.
        if (!IsTakeReward(ChapterCode, SlotIndex))
            return;
  
        // The request uses one-based slot numbers, so index 0 is sent as 1; afterEvent is passed
        // on with the request.
        ProtocolManager.Instance.characterProtocol.RequestRewardStageAchieve(ChapterCode, SlotIndex + 1, afterEvent);
    }
}
