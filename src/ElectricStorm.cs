/*
 * Runs a channelled skill as a small state machine: Start plays an intro clip, Loop repeats
 * attacks while the owner can move, End plays an outro, and None is an idle state that owns no
 * effect. Enter pays the cast cost, applies the shared critical and invincibility setup, stops the
 * owner and switches to Start, and Update then drives whichever phase is current. Each visible
 * phase creates its own level-keyed effect on entry and deletes it on leaving. A matching input
 * action, or Loop finding the skill unusable or its auto time spent, moves play to End, and Leave
 * parks the machine in None.
 */
using UnityEngine;

public class ElectricStorm : HammerlinSkillBase
{
	public StateMachine<State, object> _StateMachine{get; protected set;}
	public enum State
	{
		None = -1,
		Start = 0,
		Loop,
		End,
	}
	
	public ElectricStorm()
	:base()
	{
		_AnimationFileName = "skill02";
	}

	/// <summary>
	/// Registers three shared combat assets for the current effect level; levels outside 1 to 4
	/// register nothing.
	/// </summary>
	public override void PrepareAssets()
	{
		switch(_effectLevel)
		{
			case 1:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550086);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550087);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550088);
				}
				break;
			case 2:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550068);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550069);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550070);
				}
				break;
			case 3:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550052);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550053);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550054);
				}
				break;
			case 4:
				{
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550019);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550020);
					SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550021);
				}
				break;
		}
	}

	/// <summary>
	/// Creates and at once deletes the start, loop and end effects for the current level, using the
	/// same path keys the phases use, so none stays live; a null result is skipped.
	/// </summary>
	public override void PreLoadEffects()
	{
		SimpleEffect effect = null;
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill2s"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		if(effect!=null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		}
		
		effect = null;
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill2l"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		if(effect!=null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		}
		
		effect = null;
		effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill2e"+_effectLevel), "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
		if(effect!=null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(effect.GetHashCode(), 0.0f);
		}
		
		effect = null;
	}

	public override void Enter()
	{
		GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);

		//無敵設定
		float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
		// Invincibility only gets shorter with speed: a table value of 1.0 at attack speed 2.0
		// gives 0.5 seconds, while speeds at or below 1.0 leave it at 1.0.
		if(invincibleTime > 0.0f)
		{
			float atkspeed = _hammerlinRoot._AtkSpeed;
			if(atkspeed > 1.0f)
			{
				invincibleTime /= atkspeed;
			}
			_hammerlinRoot.SetInvincible(invincibleTime);
		}

		if(_ownerRoot.IsHero())
		{
			_ownerRoot.MoveInputProcess(null);
		}
		_ownerRoot._MoveController.Stop();
		// The cost is paid once here, and Loop pays it again on every attack tick.
		AddMp( -_NeedMp );
		
		_DefaultAvoidancePriority = 35; // 적들이 회피비율이 높을것 같음
		
		OnSuperArmor();
		
		// States are built only on the first cast and their effect path keys are fixed then, so a
		// later change to _effectLevel does not change which effects the phases create.
		if( _StateMachine == null )
		{
			_StateMachine = new StateMachine<State, object>();
		
			_StateMachine.AddState(State.None, new StormEmptyState(this));
			_StateMachine.AddState(State.Start, new StormStartState(this, _ownerRoot.GetEffectPathKey("skill2s"+_effectLevel) ) );
			_StateMachine.AddState(State.Loop, new StormLoopState(this, _ownerRoot.GetEffectPathKey("skill2l"+_effectLevel) ) );
			_StateMachine.AddState(State.End, new StormEndState(this, _ownerRoot.GetEffectPathKey("skill2e"+_effectLevel) ) );
		}
		
		_StateMachine.ChangeState(State.Start);
	}
	
	public override void Update()
	{
		CheckSKillInput();
		
		_StateMachine.Update();
	}
	
	public override void InputAction()
	{
		// Only Start and Loop can jump to End, so repeated presses during End or while idle do not
		// restart the outro.
		if(_StateMachine!=null && _StateMachine._CurrentKey != State.End && _StateMachine._CurrentKey != State.None)
		{
			_StateMachine.ChangeState(State.End);
		}
	}

	public override void Leave()
	{
		SetHighLightEffect(false);
		
		SetCoolTime( 1.0f );
		_StateMachine.ChangeState(State.None);
		
		base.Leave();
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool handled = false;
		
		if(evt != null)
		{
			switch(evt._commonEventType)
			{
				case CommonEventType.InputActionEvent:
				{
					InputActionEvnet inputEvent = evt as InputActionEvnet;
					// Only a hero owner's input for this skill's own code is taken; anything else
					// goes to the base handler.
					if(inputEvent != null && _ownerRoot.IsHero() && _MyCode == inputEvent._actionCode)
					{
						InputAction();
						handled = true;
					}
				}
				break;
			}
		}
		
		if( handled == false )
		{
			return base.OnMessage(senderObj, evt);
		}
		
		return true;
	}
	
	public class StormEmptyState : State<object>
	{
		public StormEmptyState(ElectricStorm storm)
		{
		}
	}
	
	/// <summary>
	/// Shared base for the visible phases: Enter spawns the phase's effect on the owner at its
	/// attack speed, and Leave deletes it with no delay and clears the field, so a second Leave
	/// does nothing.
	/// </summary>
	public class StormStateBase : State<object>
	{
		protected int _pathkey;
		protected SimpleEffect _effect;
		protected ElectricStorm _storm;
		
		public StormStateBase(ElectricStorm storm, int pathkey)
		{
			_storm = storm;
			_pathkey = pathkey;
		}
		
		public override void Enter()
		{
			// A path key of zero or less means the phase plays no effect.
			if( _pathkey > 0 )
			{
				_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_pathkey, "AssetBundleCacheNoDelete", _storm._ownerRoot.transform, null);
				_effect.SetAnimationSpeed(_storm._ownerRoot._AtkSpeed);
			}
		}
		
		public override void Leave()
		{
			if(_effect != null)
			{
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0.0f);
				_effect = null;
			}
		}
	}
	
	public class StormStartState : StormStateBase
	{
		public StormStartState(ElectricStorm storm, int pathkey)
		:base(storm, pathkey)
		{
		}
		
		public override void Enter()
		{
			base.Enter();
			
			_storm._ownerRoot._AnimationController.Play(_storm._AnimationFileName + "_start_001", _storm._ownerRoot._AtkSpeed, WrapMode.Once, false);
		}
		
		public override void Update ()
		{
			// Moves to Loop on the first frame the intro clip is no longer playing.
			if(!_storm._ownerRoot._AnimationController._IsPlaying)
			{
				_storm._StateMachine.ChangeState(State.Loop);
			}
		}
	}
	
	public class StormLoopState : StormStateBase
	{
		/// <summary>
		/// Countdown to the next attack; it starts at zero, so the first Loop update attacks at
		/// once.
		/// </summary>
		protected float _atkTick;
		protected float _autoSkillTime; //무한 반복을 막기위한 자동공격 시간
		protected float _moveSpeedRatio;
		/// <summary>
		/// Not reset on Enter, so it carries over between casts; its first value of zero makes the
		/// first hero update send a move.
		/// </summary>
		protected float _curSmoothMoveSendRemainTime;
		protected static readonly float _SmoothMoveSendTime = 0.2f; // smoothmove 보낼 주기
		
		public StormLoopState(ElectricStorm storm, int pathkey)
		:base(storm, pathkey)
		{
		}
		
		public override void Enter()
		{
			base.Enter();
			
			_atkTick = 0.0f;
			_autoSkillTime = 0.0f; //무한 반복을 막기위한 자동공격 시간
			
			_storm._ownerRoot._AnimationController.Play(_storm._AnimationFileName + "_loop_001", _storm._ownerRoot._AtkSpeed, WrapMode.Loop, false);
			
			// Without auto-skill the time stays zero, so an auto-controlled owner with auto skill
			// use on leaves Loop on its first update.
			if( _storm.CheckAutoSkill() )
			{
				_autoSkillTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storm._MyCode, "proj_lifevalue");
			}

			if( _storm._ownerRoot.IsHero() || _storm._ownerRoot.IsAIHero() || _storm._ownerRoot.IsAIPuppet() )
			{
				// The table value is a percentage: 50 becomes 0.5 times run speed. It is read only
				// for owners that can move during the loop, so other owners keep whatever ratio was set before.
				_moveSpeedRatio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storm._MyCode, "proj_spd") * 0.01f;
			}

			_storm.SetHighLightEffect( true );
		}
		
		protected void Move(Vector3 dir)
		{
			if( _storm._ownerRoot._NavAgentController != null )
			{
				// Step is direction times run speed times ratio times frame time: run speed 5,
				// ratio 0.5 and 0.02 seconds give 0.05 per frame before CorrectMoveDelta. Owners
				// without a nav agent do not move.
				_storm._ownerRoot._NavAgentController.Move( GameUtil.CorrectMoveDelta(dir * _storm._ownerRoot._RunSpeed * _moveSpeedRatio * Time.deltaTime, 0.5f)  );
			}
		}
		
		public override void Update ()
		{
			// Once the skill is unusable, Loop ends and nothing else runs that frame.
			if( _storm.IsUseAble() == false )
			{
				_storm._StateMachine.ChangeState(State.End);
			}
			else
			{
				if(_storm._ownerRoot.IsHero())
				{
					Vector3 dir = SingletonGameObjectBase<InputController>.Instance.GetMovementDirection();
					if( dir.sqrMagnitude > 0.0001f )
					{
						Move( dir.normalized );
					}
					
					_curSmoothMoveSendRemainTime -= Time.deltaTime;
					// Sends the owner's position at most every 0.2 seconds while channelling
					// rather than every frame.
					if( _curSmoothMoveSendRemainTime < 0.0f )
					{
						NetProxy.PlayerProxy.SmoothMove(_storm._ownerRoot);
						_curSmoothMoveSendRemainTime = _SmoothMoveSendTime;
					}
				}
				
				_atkTick -= Time.deltaTime;
				// Every proj_tic seconds the owner attacks and pays _NeedMp again: a tick of 0.5
				// gives about two attacks and two charges per second.
				if( _atkTick <= 0.0f ) 
				{
					_atkTick  = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_storm._MyCode, "proj_tic");
					_storm._ownerRoot.OrderSelfAttack();
					
					_storm.AddMp( -_storm._NeedMp );
				}
				
				if( (_storm._ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto) || _storm._ownerRoot.IsAIHero()  || _storm._ownerRoot.IsAIPuppet())
				{
					if( _storm._ownerRoot._TargetObject == null || _storm._ownerRoot._TargetObject._IsDie ) // 타겟이 없으면 찾는다
					{
						// Searches a full circle within the owner's notify sight.
						_storm._ownerRoot._TargetObject = GameUtil.SearchEnemy(_storm._ownerRoot, _storm._ownerRoot._NotifySight, 360.0f, false);
					}
					
					if( _storm._ownerRoot._TargetObject != null )
					{
						Move( (_storm._ownerRoot._TargetObject.transform.position - _storm._ownerRoot.transform.position).normalized );
					}
					
					_autoSkillTime -= Time.deltaTime;
					// Auto time ends the loop only when auto skill use is on; otherwise Loop runs
					// until another path ends it.
					if( _autoSkillTime <= 0.0f && SingletonBase<GameInfo>.Instance._autoUseSkill )
					{
						_storm._StateMachine.ChangeState(State.End);
					}
				}
			}
		}
	}
	
	public class StormEndState : StormStateBase
	{
		public StormEndState(ElectricStorm storm, int pathkey)
		:base(storm, pathkey)
		{
		}
		
		public override void Enter()
		{
			base.Enter();
			
			_storm._ownerRoot._MoveController.Stop();
			_storm._ownerRoot._AnimationController.Play(_storm._AnimationFileName + "_end_001", _storm._ownerRoot._AtkSpeed, WrapMode.Once, false);
			
			// Real clip length at current speed: a 1.2 second clip at attack speed 1.5 takes 0.8
			// seconds, and the next-state input window opens _skillInputAllowTime before that end.
			float endplaytime = _storm._ownerRoot._AnimationController.GetClipPlayTime(_storm._AnimationFileName + "_end_001") * (1.0f/_storm._ownerRoot._AtkSpeed);
			_storm.StartInputCheckForNextState(endplaytime - _storm._skillInputAllowTime, endplaytime);
		}
		
		public override void Update ()
		{
			if(!_storm._ownerRoot._AnimationController._IsPlaying)
			{
				_storm.ChangeNextState();
			}
		}
	}
}
