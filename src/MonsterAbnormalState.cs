/*
 * A base state for timed abnormal conditions such as fear, sleep, freeze and stun. Enter halts
 * navigation and movement, lets the subclass spawn its effect, and then either freezes the current
 * clip or loops a clip, optionally starting a color fade. Update adds frame time, reports the
 * remaining time to the owner and switches to ActorNextActionThink when the fade ends or the timer
 * runs out. Subclasses change behaviour through SetMarked, GetFadeColor, SetAbnormalEffect and
 * GetClipName. Leave unmarks the owner and deletes the effect.
 */
using UnityEngine;

public class MonsterAbnormalState : BaseMonsterState
{
	protected bool _IsAnimationStop = false;
	protected bool _IsColorFade = false;
	
	protected float _elapsedTime = 0f;
	protected float _abnormalTime = 5f;
	protected float _fadeInTime = 0.3f;

	protected SimpleEffect _abnormalEffect		= null;

	public MonsterAbnormalState(MonsterRootBase owner) : base(owner)
	{
	}

	protected virtual void SetMarked(bool mark)
	{
	}

	protected virtual Color GetFadeColor()
	{
		return new Color(-1, -1, -1, 1f);
	}

	protected virtual void SetAbnormalEffect()
	{
	}

	public override void SetActionValue(params object[] args)
	{
		// Only a float first argument resets the duration and the clock; any other type keeps the
		// previous duration.
		if (args[0] is float)
		{
			float time = (float)args[0];

			_abnormalTime = time;
			_elapsedTime = 0f;
		}
	}

	protected virtual string GetClipName()
	{
		return Constants.ActorCommonAniName.idle_001.FastToString();
	}

	public override void Enter()
	{
		base.Enter();
		SetMarked(true);

		_owner._NavAgentController.Stop(false);
		_owner._MoveController.Stop();

		SetAbnormalEffect();

		if (_IsColorFade)
		{
			_owner._ColorFader.Stop();
			// The second argument is the abnormal time minus the fade-in time, floored at zero, so
			// the defaults of 5 and 0.3 give 4.7.
			_owner._ColorFader.Fade(_fadeInTime, Mathf.Max(_abnormalTime - _fadeInTime, 0f), 0f, GetFadeColor());
		}

		if (_IsAnimationStop)
		{
			_owner._AnimationController._CurClip.speed = 0f;
		}
		else
		{
			_owner._AnimationController.Play(GetClipName(), WrapMode.Loop);
		}
		_elapsedTime = 0f;
	}

	public override void Update()
	{
		bool isComplete = false;

		_elapsedTime += Time.deltaTime;
		_owner.SetCurAbnormalTime(Mathf.Max(0f, _abnormalTime - _elapsedTime));
		// With color fade on, the state ends when the fader stops, not when the timer runs out,
		// although the remaining time is still reported.
		if (_IsColorFade)
		{
			if (!_owner._ColorFader._IsFading)
			{
				isComplete = true;
			}
		}
		else
		{
			if (_elapsedTime >= _abnormalTime)
			{
				isComplete = true;
			}
		}

		if (isComplete)
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
	}

	public override void Leave()
	{
		base.Leave();

		SetMarked(false);

		if (_abnormalEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_abnormalEffect.GetHashCode());
			_abnormalEffect = null;
		}
	}
}
