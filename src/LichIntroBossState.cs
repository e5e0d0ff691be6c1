/*
 * Plays the lich's boss intro. On entry it spawns a start effect and plays a start animation once,
 * and each update waits for that animation to stop before switching the owner to idle. The effect
 * lives until the state is left, when it is deleted through the effect manager and the reference
 * is cleared.
 */
using UnityEngine; 
public class LichIntroBossState : BaseMonsterState 
{
	public LichIntroBossState(MonsterRootBase owner)
		: base(owner)
	{
	}

	protected SimpleEffect _startEffect;

    protected bool _endStartDirection;
    private DirectionState _state;

    public enum DirectionState
    {
        Ready = 0,
        Play = 1,
        End = 2,
    }

	public override void Enter()
	{
		base.Enter(); 
		// The effect is created at the owner's transform and then reparented under the effect
		// manager, so it is no longer a child of the lich.
		_startEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("start"),
			"AssetBundleCacheAutoDelete",
			_owner.transform);

		_startEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.transform);

        // Prefer start_002 when the animation set has that clip; otherwise fall back to start_001.
        string aniName = Constants.ActorCommonAniName.start_002.FastToString();
        if( _owner._AnimationController.IsHaveClip(aniName) )
        {
		    _owner._AnimationController.Play(aniName, WrapMode.Once);
        }
        else
        {
            _owner._AnimationController.Play(Constants.ActorCommonAniName.start_001.FastToString(), WrapMode.Once);
        }

        _state = DirectionState.Play;
	}

	public override void Update()
	{
		base.Update();

        if (_state == DirectionState.Play && !_owner._AnimationController._IsPlaying)
        {
            _endStartDirection = true;
            _state = DirectionState.End;
            _owner.ChangeState(Constants.ObjectState.ActorIdle);
            return;
        }
	}

	public override void Leave()
	{
		base.Leave();

        if (_startEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_startEffect.GetHashCode());
            _startEffect = null;
        }
	}
}
