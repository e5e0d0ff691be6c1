using UnityEngine;

/// <summary>
/// 미션 상태를 갱신합니다.
/// </summary>
public class MissionUpdater
{
    private ChapterMissionData _Target;
    private int _EnterStageCode;
    private bool _bUpdate;

    /// <summary>
    /// 미션 업데이터를 생성합니다.
    /// </summary>
    /// <param name="target">갱신시 될 챕터 코드.</param>
    /// <param name="stageCode">들어간 스테이지 코드.</param>
    public MissionUpdater(ChapterMissionData target, int stageCode)
    {
        _Target = target;
        _EnterStageCode = stageCode;
        // If the stage is not registered in the chapter, the updater stays inert and Refresh and
        // EndCheck do nothing.
        _bUpdate = MissionStart();
    }
    /// <summary>
    /// 미션을 시작합니다.
    /// </summary>
    public bool MissionStart()
    {
        if (_Target == null) return false;
        if (!_Target.FindStage(_EnterStageCode)) return false;

        for (int i = 0; i < _Target.GetStageData(_EnterStageCode).Count; i++)
            _Target.GetStageData(_EnterStageCode)[i].MissionStart();

        return true;
    }
    /// <summary>
    /// 데이터를 갱신
    /// </summary>
    public void RefreshData()
    {
        if (!_bUpdate) return;
        for (int i = 0; i < _Target.GetStageData(_EnterStageCode).Count; i++)
            _Target.GetStageData(_EnterStageCode)[i].RefreshCondition();
    }
    /// <summary>
    /// 스테이지 종료시 즉각처리 미션을 체크.
    /// </summary>
    public void EndCheck()
    {
        if (!_bUpdate)
            return;
        
        for (int i = 0; i < _Target.GetStageData(_EnterStageCode).Count; i++)
            _Target.GetStageData(_EnterStageCode)[i].ConditionEndCheck();
    }
}
