/*
 * Timed crowd-control states for a player. The base state stops movement, sets the abnormal flag
 * through SetMarked, spawns an effect, then either starts a color fade or freezes the current
 * clip. Update counts down _abnormalTime, shows the owner the time left, and goes to auto idle
 * when the time or the fade runs out. Subclasses choose the clip, flag, effect and tint, and some
 * add behavior: Fear runs away, Sleep can be woken by buffs, and Magnet pulls toward the buff's
 * owner. Stop and its Stone and Frozen variants freeze the pose, hold their nav position and
 * swallow listed buffs. The duration arrives as the first SetActionValue argument.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;

public class AutoBattlePlayerAbnormalState : AutoBattlePlayerStateBase
{
	/// <summary>
	/// Duration in seconds; 5 until SetActionValue supplies one, and Magnet overwrites it from the
	/// buff.
	/// </summary>
	protected float _abnormalTime = 5f;
	/// <summary>
	/// The fade-in length; the fade then holds for the rest of the duration, so fade-in plus hold
	/// equals _abnormalTime.
	/// </summary>
	protected float _fadeInTime = 0.3f;
	/// <summary>
	/// When true, Enter freezes the current clip at speed 0 instead of looping GetClipName's clip.
	/// </summary>
	protected bool _IsAnimationStop = false;
	/// <summary>
	/// When true, the state ends when the color fader stops rather than on elapsed time.
	/// </summary>
	protected bool _IsColorFade = false;

	/// <summary>
	/// Seconds spent in the state; reset by SetActionValue and again on Enter.
	/// </summary>
	protected float _elapsedTime;

	/// <summary>
	/// Set by SetAbnormalEffect and deleted and cleared in Leave.
	/// </summary>
	protected SimpleEffect _abnormalEffect = null;

	public AutoBattlePlayerAbnormalState(Player owner) : base(owner)
	{
	}

	/// <summary>
	/// Sets or clears this state's abnormal flag on the owner; the base does nothing.
	/// </summary>
	protected virtual void SetMarked(bool mark)
	{

	}

	/// <summary>
	/// Default fade color, -1 on each RGB channel with alpha 1; Stone and Frozen return their own.
	/// </summary>
	protected virtual Color GetFadeColor()
	{
		return new Color(-1, -1, -1, 1);
	}

	/// <summary>
	/// Spawns the visual effect into _abnormalEffect; the base spawns none.
	/// </summary>
	protected virtual void SetAbnormalEffect()
	{
	}

	/// <summary>
	/// args[0] is read unconditionally, so at least one argument is required; a non-float first
	/// argument leaves the duration and elapsed time unchanged.
	/// </summary>
	public override void SetActionValue(params object[] args)
	{
		// 첫번째 값은 무조건 지속 시간.
		if (args[0] is float)
		{
			float abnormalTime = (float)args[0];
			_abnormalTime = abnormalTime;
			_elapsedTime = 0;
		}
	}

	/// <summary>
	/// Looping clip for states that keep animating; idle in the base.
	/// </summary>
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

		// Condition changes are counted in the stage playing info only in Field scenes.
		if(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
		{
			SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._ConditionChangeCount++;
		}

		if (_IsColorFade)
		{
			_owner._ColorFader.Stop();
			// Example: with a 5 s duration and 0.3 s fade-in, the color fades in over 0.3 s and
			// holds 4.7 s; Max keeps the hold at 0 when the duration is shorter than the fade-in.
			// Only the R, G and B channels are faded.
			_owner._ColorFader.Fade(_fadeInTime, Mathf.Max(_abnormalTime - _fadeInTime, 0f), 0, GetFadeColor(), 0, ColorFader.FadeColor.R | ColorFader.FadeColor.G | ColorFader.FadeColor.B);
		}

		if (_IsAnimationStop)
		{
			// Speed 0 freezes whichever clip was playing when the state began, keeping that pose.
			_owner._AnimationController._CurClip.speed = 0;
		}
		else
		{
			_owner._AnimationController.Play(GetClipName(), WrapMode.Loop);
		}

		// Reset here so the countdown starts at entry even if SetActionValue ran earlier.
		_elapsedTime = 0;
	}

	public override void Update()
	{
		bool isEnd = false;

		_elapsedTime += Time.deltaTime;

		// The time left is clamped at 0 and sent to the owner every frame.
		_owner.SetCurAbnormalTime(Mathf.Max(0f, _abnormalTime - _elapsedTime));

		// Fading states end when the fader stops, which follows the fade-in plus hold set in
		// Enter.
		if (_IsColorFade)
		{
			if (_owner._ColorFader._IsFading == false)
			{
				isEnd = true;
			}
		}
		else
		{
			// Example: with _abnormalTime 2, the first frame on which _elapsedTime reaches 2.0
			// ends the state.
			if (_elapsedTime >= _abnormalTime)
			{
				isEnd = true;
			}
		}

		if (isEnd)
		{
			// Every abnormal state that times out returns to the auto player idle state.
			_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);
		}
	}

	public override void Leave()
	{
		base.Leave();

		// Clears the abnormal flag set in Enter.
		SetMarked(false);

		//한꺼번에 지우기
		if (_abnormalEffect != null)
		{
			// The effect is deleted by its hash code, then the reference is dropped so a later
			// Leave does not try again.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_abnormalEffect.GetHashCode());
			_abnormalEffect = null;
		}
	}
}

public class AutoBattlePlayerStunState : AutoBattlePlayerAbnormalState
{
	public AutoBattlePlayerStunState(Player owner) : base(owner)
	{
	}

	/// <summary>
	/// Stun loops the stun clip and flags the owner as Stun.
	/// </summary>
	protected override string GetClipName()
	{
		return Constants.ActorCommonAniName.stun_001.FastToString();
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Stun, mark);
	}

	protected override void SetAbnormalEffect()
	{
		// The effect is parented under the mesh object and then lifted by _Height.
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform);
		_abnormalEffect.transform.position += new Vector3(0, _owner._Height, 0);
	}
}

public class AutoBattlePlayerFearState : AutoBattlePlayerAbnormalState
{
	/// <summary>
	/// The point to flee from, given as the second SetActionValue argument; when it is null the
	/// direction is taken from the owner's facing.
	/// </summary>
	protected Vector3? _startPos = null;

	public AutoBattlePlayerFearState(Player owner) : base(owner)
	{
	}

	protected override string GetClipName()
	{
		return Constants.ActorCommonAniName.run_001.FastToString();
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Fear, mark);
	}

	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FearEffect), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform);
		_abnormalEffect.transform.position += new Vector3(0, _owner._Height, 0);
	}

	/// <summary>
	/// Repeats the base duration handling and adds the optional start position; args[1] is read
	/// only when at least two arguments are passed.
	/// </summary>
	public override void SetActionValue(params object[] args)
	{
		if (args[0] is float)
		{
			float abnormalTime = (float)args[0];
			_abnormalTime = abnormalTime;
			_elapsedTime = 0;
		}

		if (args.Length >= 2 && args[1] is Vector3)
		{
			// 시작 위치 지정
			_startPos = (Vector3)args[1];
		}
	}

	public override void Update()
	{
		// The base handles the countdown and the exit to idle; the flee movement below follows
		// every frame.
		base.Update();

		Vector3 direction = Vector3.zero;

		if (_startPos.HasValue)
		{
			// The direction points from the start position to the owner: start (0,0,0) and owner
			// (3,0,4) give (0.6,0,0.8).
			direction = (_owner.transform.position - _startPos.Value).normalized;
		}
		else
		{
			// Without a start point the direction is the reverse of the owner's current forward.
			direction = -_owner.transform.forward;
		}

		// 순방향을 향하도록 하고
		_owner.transform.LookAt(_owner.transform.position + new Vector3(direction.x, 0, direction.z));

		// Example: run speed 4 and deltaTime 0.02 give a step of 4 * 0.5 * 0.02 = 0.04 along the
		// direction before GameUtil.CorrectMoveDelta is applied.
		_owner._NavAgentController.Move(GameUtil.CorrectMoveDelta(((direction * _owner._RunSpeed * 0.5f) * Time.deltaTime), 0.5f));
	}

	public override void Leave()
	{
		base.Leave();
		// Cleared so a later fear with no start point falls back to the owner's facing.
		_startPos = null;
	}
}

public class AutoBattlePlayerSleepState : AutoBattlePlayerAbnormalState
{
	/// <summary>
	/// Set when a buff event wakes the sleeper; the next Update then leaves for ActorIdle.
	/// </summary>
	protected bool _isChange = false;

	public AutoBattlePlayerSleepState(Player owner) : base(owner)
	{
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Sleep, mark);
	}

	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.SleepEffect), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform);
		_abnormalEffect.transform.position += new Vector3(0, _owner._Height, 0);
	}

	public override void Update()
	{
		// 다른 데미지에 의해 정지가 됐으면 AI쪽으로
		if (_isChange)
		{
			// Waking goes to ActorIdle, not to the auto player idle that a timed-out sleep uses.
			_owner.ChangeState(Constants.ObjectState.ActorIdle, true);
		}
		else
		{
			base.Update();
		}

	}

	public override void Leave()
	{
		base.Leave();
		// Reset so the next sleep starts out asleep.
		_isChange = false;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isContinue = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				// ActorValueDetector.IsLeaveSleep decides whether the buff wakes the sleeper; the
				// event still goes on to the base handler afterwards.
				case CommonEventType.BuffEvent:
					// 수면 해제 조건?
					if (ActorValueDetector.IsLeaveSleep(evt as BuffEvent))
					{
						_isChange = true;
					}
					break;
			}
		}

		if (isContinue)
		{
			return true;
		}

		return base.OnMessage(senderObj, evt);
	}
}

public class AutoBattlePlayerMagnetState : AutoBattlePlayerAbnormalState
{
	public AutoBattlePlayerMagnetState(Player owner) : base(owner)
	{
	}

	protected override void SetAbnormalEffect()
	{
		_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StunEffect), "AssetBundleCacheAutoDelete", _owner._PartsController._MeshObject.transform);
		// Magnet reuses the stun effect, lifted 0.006 higher than Stun lifts it.
		_abnormalEffect.transform.position += new Vector3(0, _owner._Height + 0.006f, 0);
	}

	protected override void SetMarked(bool mark)
	{
		// Magnet flags the owner with the Stun abnormal type.
		_owner.SetCurAbnormal(Constants.AbnormalType.Stun, mark);
	}

	public override void Enter()
	{
		base.Enter();

		// Only a pending magnet buff starts the pull; anything else sends the state straight to
		// auto idle.
		if (_owner._TempEvent != null && _owner._TempEvent._BuffCode == (int)BuffCodes.Magnet)
		{
			// The pull runs at constant velocity toward the buff owner's position. The second
			// argument is that owner's radius, raised to at least 0.003. The speed is _BuffValue *
			// 0.01, so a value of 50 gives 0.5.
			_owner._MoveController.MoveToTargetPositionConstVel(_owner._TempEvent._Owner.transform.position, _owner._TempEvent._Owner._Radius < 0.003f ? 0.003f : _owner._TempEvent._Owner._Radius, _owner._TempEvent._BuffValue * 0.01f);

			// The buff's total time overrides any SetActionValue duration and drives the base
			// countdown.
			_abnormalTime = _owner._TempEvent._BuffTotalTime;
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);
		}
	}

	public override void Leave()
	{
		base.Leave();

		// Stops any pull that has not finished.
		_owner._MoveController.Stop();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isContinue = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.MoveEvent:
					MoveEvent moveEvent = evt as MoveEvent;
					// When the pull completes, movement stops and the mesh shakes along local z
					// for one second; ResetLocalPosition runs when the shake ends.
					if (moveEvent._moveEventType == MoveEventType.Complete)
					{
						_owner._MoveController.Stop();
						// Removes earlier tweens on the mesh transform so shakes do not stack.
						HOTween.Kill(_owner._PartsController._MeshObject.transform);
						HOTween.Shake(_owner._PartsController._MeshObject.transform, 1f, new TweenParms().Prop("localPosition", new PlugVector3(new Vector3(0, 0, 1) * 0.01f, true)).TimeScale(1f).OnComplete(ResetLocalPosition), 1f, 10f);
						isContinue = true;
					}
					break;
			}
		}

		if (isContinue == false)
			return base.OnMessage(senderObj, evt);

		return isContinue;
	}

	/// <summary>
	/// Shake callback: returns early if the owner, its parts controller or its mesh is null, and
	/// otherwise zeroes the mesh's local position.
	/// </summary>
	protected void ResetLocalPosition()
	{
		if (this == null)
		{
			return;
		}

		if (_owner == null)
		{
			return;
		}

		if (_owner._PartsController == null)
		{
			return;
		}

		if (_owner._PartsController._MeshObject == null)
		{
			return;
		}

		_owner._PartsController._MeshObject.transform.localPosition = new Vector3(0, 0, 0);
	}
}

/// <summary>
/// HP를 제외한 데미지 중지
/// </summary>
public class AutoBattlePlayerStopState : AutoBattlePlayerAbnormalState
{
	/// <summary>
	/// The nav avoidance priority saved in Enter and restored in Leave.
	/// </summary>
	protected int _oriAvoidancePriority = 0;
	protected Constants.ActorAvoidancePriority _stopiAvoidancePriority = Constants.ActorAvoidancePriority.P10;

	public AutoBattlePlayerStopState(Player owner) : base(owner)
	{
		// Stop and its subclasses freeze the current clip and end when the color fade finishes.
		_IsAnimationStop = true;
		_IsColorFade = true;
	}

	public override void Enter()
	{
		base.Enter();

		// NavMesh의 avoidancePriority를 높게 설정함으로써 충돌체크시 안비켜주도록 하는 방식으로 처리
		_oriAvoidancePriority = _owner._NavAgentController.avoidancePriority;
		_owner._NavAgentController.avoidancePriority = ((int)_stopiAvoidancePriority);
	}

	public override void Leave()
	{
		base.Leave();

		// Restores the priority saved in Enter.
		_owner._NavAgentController.avoidancePriority = _oriAvoidancePriority;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isContinue = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.BuffEvent:
					BuffEvent buffEvent = evt as BuffEvent;
					// The control and damage buffs listed here are consumed and never reach the
					// base handler; every other buff and event type goes to the base.
					switch ((BuffCodes)buffEvent._BuffCode)
					{
						case BuffCodes.Stun:
						case BuffCodes.Sleep:
						case BuffCodes.KnockBack:
						case BuffCodes.Oust:
						case BuffCodes.Bash:
						case BuffCodes.Oust2:
						case BuffCodes.HpDrain:
						case BuffCodes.KnockBackWeaken:
						case BuffCodes.Damage_NormalAttack:
						case BuffCodes.Damage_SkillAttack:
						case BuffCodes.Damage_MaxHpPer:
						case BuffCodes.Damage_PetSkill:
						case BuffCodes.Damage_MonsterNormalAttack:
						case BuffCodes.Damage_RaidBossAttack:
							isContinue = true;
							break;
					}
					break;
			}
		}

		if (isContinue == false)
			return base.OnMessage(senderObj, evt);

		return isContinue;
	}
}

public class AutoBattlePlayerStoneState : AutoBattlePlayerStopState
{
	public AutoBattlePlayerStoneState(Player owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);

		// 돌변 흐리기 연출
		if (GameUtil.IsMarked((int)_owner._CurrentAbnormal, (int)Constants.AbnormalType.Stone))
		{
			// When the owner is already flagged Stone, a new duration resets the fader's hold to
			// that duration minus the fade-in, keeping the fade on.
			_owner._ColorFader.SetTime(Mathf.Max(_abnormalTime - _fadeInTime, 0f), ColorFader.FadeState.Keep);
		}
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Stone, mark);
	}

	protected override Color GetFadeColor()
	{
		// Tint of -0.6 on each RGB channel; alpha is 1 through this Color constructor.
		return new Color(-0.6f, -0.6f, -0.6f);
	}

	protected override void SetAbnormalEffect()
	{
		// The effect goes to the spine bone, lowered by 0.0045, when the model has one; otherwise
		// it goes to the owner's position.
		Transform effectPosTarget = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine");

		if (effectPosTarget != null)
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StoneEffect), "AssetBundleCacheAutoDelete", effectPosTarget.position + new Vector3(0, -0.0045f, 0));
		}
		else
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.StoneEffect), "AssetBundleCacheAutoDelete", _owner.transform.position);
			effectPosTarget = _owner.transform;
		}

		// A TraceObject is reused or added so the effect keeps its current offset from the target
		// transform.
		var ftObj = _abnormalEffect._RootObject.GetComponent<TraceObject>();

		if (ftObj == null)
		{
			ftObj = _abnormalEffect._RootObject.AddComponent<TraceObject>();
		}

		if (ftObj != null)
		{
			ftObj.SetOffset(effectPosTarget, _abnormalEffect.transform.position - effectPosTarget.position);
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isContinue = false;

		if (evt != null)
		{
			switch (evt._commonEventType)
			{
				case CommonEventType.BuffEvent:
					BuffEvent buffEvent = evt as BuffEvent;
					// While stoned, Frozen buffs are swallowed too, in addition to the Stop
					// state's list.
					switch ((BuffCodes)buffEvent._BuffCode)
					{
						case BuffCodes.Frozen:
							isContinue = true;
							break;
					}
					break;
			}
		}

		if (isContinue == false)
			return base.OnMessage(senderObj, evt);

		return isContinue;
	}
}

public class AutoBattlePlayerFrozenState : AutoBattlePlayerStopState
{
	public AutoBattlePlayerFrozenState(Player owner) : base(owner)
	{
	}

	public override void SetActionValue(params object[] args)
	{
		base.SetActionValue(args);

		// The same duration refresh as Stone, checked against the Frozen flag.
		if (GameUtil.IsMarked((int)_owner._CurrentAbnormal, (int)Constants.AbnormalType.Frozen))
		{
			_owner._ColorFader.SetTime(Mathf.Max(_abnormalTime - _fadeInTime, 0f), ColorFader.FadeState.Keep);
		}
	}

	protected override void SetMarked(bool mark)
	{
		_owner.SetCurAbnormal(Constants.AbnormalType.Frozen, mark);
	}

	protected override Color GetFadeColor()
	{
		// Tint of -1 on red and green and 0 on blue; alpha is 1.
		return new Color(-1, -1, 0);
	}

	protected override void SetAbnormalEffect()
	{
		Transform effectPosTarget = GameUtil.FindTransformByName(_owner.transform, "Bip001 Spine");

		if (effectPosTarget != null)
		{
			// Placement and tracking follow the Stone effect, but with the frozen prefab.
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FrozenEffect), "AssetBundleCacheAutoDelete", effectPosTarget.position + new Vector3(0, -0.0045f, 0));
		}
		else
		{
			_abnormalEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.FrozenEffect), "AssetBundleCacheAutoDelete", _owner.transform.position);
			effectPosTarget = _owner.transform;
		}

		var ftObj = _abnormalEffect._RootObject.GetComponent<TraceObject>();

		if (ftObj == null)
		{
			ftObj = _abnormalEffect._RootObject.AddComponent<TraceObject>();
		}

		if (ftObj != null)
		{
			ftObj.SetOffset(effectPosTarget, _abnormalEffect.transform.position - effectPosTarget.position);
		}
	}
}
