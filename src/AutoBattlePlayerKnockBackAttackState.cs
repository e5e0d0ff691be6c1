/*
 * Plays the counter-attack clip that follows a knockback, at the owner's attack speed. When it
 * finishes, an auto-playing hero or an AI puppet returns to next-action thinking, and any other
 * owner goes to plain actor idle. SetActionValue keeps a Vector3 first argument as the start
 * position.
 */
using UnityEngine;
using Constants;


public class AutoBattlePlayerKnockBackAttackState : AutoBattlePlayerStateBase
{
	protected Vector3		_startPos = default(Vector3);

	public AutoBattlePlayerKnockBackAttackState(Player owner) : base(owner)
	{
       
	}

    public override void SetActionValue(params object[] args)
    {
        if (args[0] is Vector3)
        {
            _startPos = (Vector3)args[0];
        }
    }


    public override void Enter()
    {
        base.Enter();
		
		_owner._AnimationController.Play(Constants.ActorCommonAniName.knockback_atk_001.FastToString(), _owner._AtkSpeed, WrapMode.Once, false);
    }

    public override void Update()
    {
        base.Update();

        if (_owner._AnimationController._IsPlaying == false)
        {
            // A hero not in Auto play type falls through to ActorIdle unless it is also an AI
            // puppet.
            if (_owner.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
            {
                _owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
            }
            else if (_owner.IsAIPuppet())
            {
                _owner.ChangeState(ObjectState.AutoPlayerNextActionThink);
            }
            else
            {
                _owner.ChangeState(ObjectState.ActorIdle);
            }
        }
    }
}
