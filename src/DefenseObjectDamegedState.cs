/// <summary>
/// Serves as the hit-reaction state. It plays the owner's damage sound on entry and returns to idle
/// as soon as the animation controller reports that nothing is playing.
/// </summary>
public class DefenseObjectDamegedState : DefenseObjectStateBase
{
    public DefenseObjectDamegedState(StageObjectBase owner) : base(owner)
    {
    }

    #region StageObjectStateBase
    public override void Enter()
    {
        // 히트 사운드
        PlayObjectSound(_owner._damageSoundPathKey);
    }

    public override void Update()
    {
        if (_owner._AnimationController._IsPlaying == false)
        {
            _owner.ChangeState(Constants.ObjectState.StageObjectIdle);
        }
    }

    public override void Leave()
    {
    }

    #endregion
}
