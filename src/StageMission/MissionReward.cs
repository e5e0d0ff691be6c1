/// <summary>
/// Holds one chapter reward slot's state, starting at Lock; ChangeState overwrites it with any
/// value.
/// </summary>
public class MissionRewardData
{
    private StageMission.Reward.eState _RewardState;
    public MissionRewardData()
    {
        _RewardState = StageMission.Reward.eState.Lock;
    }
    public void ChangeState(StageMission.Reward.eState state)
    {
        _RewardState = state;
    }
    public StageMission.Reward.eState GetState()
    {
        return _RewardState;
    }
}
