using UnityEngine;

/// <summary>
/// 스테이지 판정 미션의 소속정보를 가지고 있습니다.
/// </summary>
public class StageMissionData
{
    private int                                 _missionCode;       // 어떤미션인지.
    private int                                 _missionValue;      // 미션에 필요한 변수.
    private string                              _missionName;       // 미션의 이름.
    private bool                                _isNewClear;        // 이번에 미션을 클리어 했는지.
    private StageMission.eState                 _state;             // 현재의 상태.
    private StageMission.Checker.StageConditionBase _ConditionCheker;   // 미션의 진행정보.
    public StageMissionData(int Code, int Value)
    {
        // 초기 진행상황.
        _missionCode = Code;
        _missionValue = Value;
        _missionName = StageMission.DataSet.Parser.GetName(Code, Value);
        _state = StageMission.eState.None;
    }
    /// <summary>
    /// 미션의 상태 변화시킴.
    /// </summary>
    /// <param name="state">다음 상태</param>
    public void ChangeMissionState(StageMission.eState state)
    {
        // _isNewClear is set only on a transition into Complete, so reapplying Complete to a
        // mission already cleared does not flag it as new.
        if (_state != StageMission.eState.Complete &&
            state == StageMission.eState.Complete)
            _isNewClear = true;
        _state = state;

        // Leaving Process drops the checker, so a mission that completed or failed stops
        // refreshing until MissionStart parses it again.
        if (_state != StageMission.eState.Process)
        {
            _ConditionCheker = null;
        }
    }
    /// <summary>
    /// 미션상태를 초기 설정해줍니다.
    /// </summary>
    /// <returns>성공여부.</returns>
    public bool MissionStart()
    {
        // Already cleared missions are not rechecked. A failed mission is parsed again and reset
        // to Process.
        _isNewClear = false;
        if (IsClear()) 
            return false;

        return MissionDataParsing();
    }
    /// <summary>
    /// 이 미션이 클리어 되었는지 리턴합니다.
    /// </summary>
    public bool IsClear()
    {
        return _state == StageMission.eState.Complete ? true : false;
    }
	public bool IsFailMission()
	{
		return _state == StageMission.eState.Fail ? true : false;
	}
    /// <summary>
    /// 이미션이 이번에 클리어 되었는지 리턴합니다.
    /// </summary>
    public bool IsNewClear()
    {
        return _isNewClear;
    }
    public string GetMissionName()
    {
        return _missionName;
    }
    /// <summary>
    /// 미션상태를 갱신
    /// </summary>
    public void RefreshCondition()
    {
        if (_ConditionCheker != null)
        {
            ChangeMissionState(_ConditionCheker.ConditionRefresh());

            // The achievement UI is refreshed only when the state settles, not on every tick.
            if (_state != StageMission.eState.Process)
                RereshUI();
        }
    }
    /// <summary>
    /// 종료시 체크해줌
    /// </summary>
    public void ConditionEndCheck()
    {
        if (_ConditionCheker != null)
        {
            ChangeMissionState(_ConditionCheker.ConditionEndCheck());
        }
    }
    /// <summary>
    /// 미션의 정보들을 파싱하여 상태클래스로 전환합니다.
    /// </summary>
    /// <returns>성공여부.</returns>
    private bool MissionDataParsing()
    {
        _ConditionCheker = StageMission.DataSet.Parser.Parsing(_missionCode, _missionValue);

        if (_ConditionCheker != null)
        {
            ChangeMissionState(StageMission.eState.Process);
            return true;
        }
        return false;
    }
    /// <summary>
    /// UI를 갱신합니다.
    /// </summary>
    private void RereshUI()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageAchieve.GetDefaultName()))
        {
            UIStageAchieve achieveContainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStageAchieve.GetDefaultName()) as UIStageAchieve;
            if (achieveContainer != null)
            {
                achieveContainer.SetUpdateStageAchieveInfo();
            }
        }
    }
}
