/*
 * Plays the one-shot damage clip with the nav agent stopped, then returns to auto idle with the
 * argument 0.0f once the clip ends. Leave resumes the nav agent whatever state follows.
 */
using UnityEngine;
using Constants;



public class AutoBattlePlayerDamagedState : AutoBattlePlayerStateBase
{
    public AutoBattlePlayerDamagedState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		base.Enter();
		_owner._NavAgentController.Stop();

		_owner._AnimationController.Play(GetClipName(), WrapMode.Once, false);
    }								  
									  
	/// <summary>
	/// Virtual so that derived states can swap the clip; the knockback state overrides it.
	/// </summary>
	public virtual string GetClipName()
	{
		return Constants.ActorCommonAniName.damage_001.FastToString();
	}

	public override void Update()
	{
		if (_owner._AnimationController._IsPlaying == false)
		{
			_owner.ChangeState(ObjectState.AutoPlayerIdle, true, new object[] { 0.0f });
		}
	}


	public override void Leave()
	{
		base.Leave();

        _owner._NavAgentController.Resume();
    }
}
