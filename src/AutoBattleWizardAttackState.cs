using UnityEngine;
using System;
using System.Collections.Generic;

//============================================================
//=====					AutoBattle Wizard 더미 공격 상태				=====
//============================================================
public class AutoBattleWizardAttackState : AutoBattlePlayerStateBase {

	//위자드 객체
	protected WizardBase _wizardRoot;

	//------------------------------------------------------------
	//-----						Constructor / Destructor						-----
	//------------------------------------------------------------
	public AutoBattleWizardAttackState(Player owner) : base(owner) {
		// Assumes a WizardBase component on the owner. Every later use dereferences it without a
		// null check.
		_wizardRoot = _owner.GetComponent<WizardBase>();
	}	

	//따로 관리할 시간
	protected float _attackAniTime = 0f;
	
	protected bool _isLastCombo = false;

	protected bool _isSpasticity = false;
	
	//활성화된 볼 객체
	protected GameObject _curMagicBallObj;
	
	//사용 이펙트(지팡이 끝의 반짝임)
	protected SimpleEffect _shootingEffect;

	//지팡이 끝 좌표
	protected Transform _attackSocketTrans;

	protected bool _isAttackCount;

	public float[] _shakeInfo;

	/// <summary>
	/// SetActionValue sets this, but ResetValue in Enter puts it back to true.
	/// </summary>
	protected bool _isResetCount = true;

	//변경 전 회피 우선순위
	protected int _orgAvoidancePriority = -1;

	/// <summary>
	/// Clears per-swing state. Enter calls it after the combo check and before the animation plays.
	/// </summary>
	protected void ResetValue() {
		_wizardRoot._isNextAttack = false;

		_attackAniTime = 0;

		_isSpasticity = false;

		_isResetCount = true;
		_isAttackCount = true;
	}

	/// <summary>
	/// Only reads args[0] when it is a bool. An empty args array throws.
	/// </summary>
	public override void SetActionValue(params object[] args) {
		//연타시 첫 공격에서만 발동되야 하므로 Change가 false일 때 동작
		if (args[0] is Boolean) {
			_isResetCount = (bool)args[0];
		}
	}

	public override void Enter() {
		base.Enter();

		if(null == _attackSocketTrans) {
			_attackSocketTrans = GameUtil.FindTransformByName(_wizardRoot.transform, "shot_dummy");
		}

		//AC 생성자에서 설정한 연속 공격 상태를 초기화한다
		if (_owner._AllowComboTime <= 0f) {
			_wizardRoot._CurAttackCount = 1;
			_isLastCombo = false;
		}

		_wizardRoot._MoveController.Stop();

		ResetValue();

		// Formats the combo step as three digits, for example step 2 gives the clip "atk_002".
		string atkAniName = _wizardRoot._CurAttackCount.ToString("000");
		_attackAniTime = _wizardRoot._AnimationController.Play(string.Concat("atk_", atkAniName), _wizardRoot._AtkSpeed, WrapMode.Once, false);
		if (_owner.IsHero() || _owner.IsAIHero()) {
			// The input window opens _beforeComboAllowTime before the clip ends and closes
			// _afterComboAllowTime after it.
			InputController.Instance.StartInputAllowCheck(_attackAniTime - _wizardRoot._beforeComboAllowTime, _attackAniTime + _wizardRoot._afterComboAllowTime);
			_owner.SetNextComboTime(_attackAniTime + _wizardRoot._afterComboAllowTime);
		}

		//마지막 단계의 공격일 경우 연속 공격 플래그 설정
		if (_wizardRoot._CurAttackCount == _wizardRoot._MaxAttackCount) {
			_isLastCombo = true;
		}

		// Camera shake values for this swing.
		_shakeInfo = new float[]{0.05f, 0.04f, 0.04f};

		//마지막 단계의 공격일 경우 슈퍼 아머 적용 및 회피 우선순위 변경
		if (_owner._CurAttackCount == _owner._MaxAttackCount) {
			_wizardRoot.SetSuperArmor(true);
			_orgAvoidancePriority = _wizardRoot._NavAgentController._Agent.avoidancePriority;
			_wizardRoot._NavAgentController._Agent.avoidancePriority = 5;
		}
	}


	/// <summary>
	/// Turns toward the target every frame. It then counts the clip time down and moves to
	/// after-idle on the last combo step, or to attack delay otherwise.
	/// </summary>
	public override void Update() {
		base.Update();
		
		if (_owner._TargetObject != null) {
			Vector3 toTarget = _owner._TargetObject.transform.position - _wizardRoot.transform.position;
			toTarget.y = 0f;
			toTarget.Normalize();
			//앞쪽 회전각
			float resultAngle = GameUtil.ContAngle(_wizardRoot.transform.forward, toTarget);
			//타겟이 뒤에 위치할 경우 반대로 회전할 수 있도록 각을 수정
			if (resultAngle >= 180 && resultAngle < 360f) {
				resultAngle = -(360f - resultAngle);
			}

			_wizardRoot.transform.Rotate(0f, resultAngle, 0f);
		}

		if (_attackAniTime > 0f) {
			// The clip timer pauses while the animation is frozen, for example during hit-stop, so
			// the state is not left early.
			if (_wizardRoot._AnimationController.GetAnimaionSpeed() > 0f) {
				_attackAniTime -= Time.deltaTime;
			}
		}
		else {
			if (_isLastCombo) {
				_wizardRoot.ChangeState(Constants.ObjectState.AutoPlayerAttackAfterIdle);
			}
			else{
				_wizardRoot.ChangeState(Constants.ObjectState.AutoPlayerAttackDelay);
			}
		}

	}

	public override void Leave() {
		_attackAniTime = 0f;

		// Opens a 0.5 second window in which the next attack continues the combo.
		_wizardRoot.SetAllowComboTime(0.5f);		//공격 종료 후 콤보 어택 가능 시간 설정
		
		_wizardRoot._NavAgentController.Stop(false);
		
		//등록된 키 이벤트가 없을 경우를 위한 이펙트 삭제
		if (null != _shootingEffect) {
			EffectManager.Instance.DeleteEffect(_shootingEffect.GetHashCode());
			_shootingEffect = null;
		}
		
		//공격 종료 시 슈퍼 아머 제거
		_wizardRoot.SetSuperArmor(false);
		if (_orgAvoidancePriority != -1) {
			_wizardRoot._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
			_orgAvoidancePriority = -1;
		}

		//마지막 콤보 공격일 경우 공격 횟수 초기화
		if (_isLastCombo) {
			_owner.ResetAttackCount();
			_isLastCombo = false;
		}

	}

	//각 공격 인덱스의 번호와 대미지 전달
	private void ShootBullet(int atkIndex, float delay = 0f) {
		if (atkIndex < 1 && atkIndex > 4) {
			return;
		}

		//이동 방향을 지정하기 위한 각도 설정이 필요하면 라디안으로 할당
		Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _owner.GetAttackDamage(atkIndex));

		//소유자가 3인칭 객체 또는 손목 객체일 경우 소유자 포인트 위치 설정
		Vector3 generatePos = new Vector3(0f, 0f, 0f);

		//투사체 생성 좌표 설정(지팡이 끝)
		if (null != _attackSocketTrans) {
			generatePos = _attackSocketTrans.position;
		}
		else {
			// Without a socket, the ball spawns just ahead of the owner in its move direction and
			// slightly above.
			generatePos = _owner.transform.position + info._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;
		}

		//버프 목록 사전에 생성
		List<BuffEvent> hitBuffs = null;
		// Hit buff code for a step, for example step 2 gives 323999001 + 1 + 100 = 323999102. The
		// buffs are only attached when the table holds that code.
		int buffCode = 323999001 + atkIndex - 1 + 100;
		
		if (OBTARIX.DataTable.Instance.HasCode(buffCode)) {
			hitBuffs = GameUtil.GetBuffs(buffCode, _owner);
			_owner.SetSendBuffEvents(hitBuffs);
		}
		
		StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();


		WizardDefaultAttackReadyState readyState = new WizardDefaultAttackReadyState(atkIndex);
		readyState.SetActionValue(delay);
		stateMachine.AddState(Constants.ObjectState.CommonStart, readyState);

		stateMachine.AddState(Constants.ObjectState.CommonMove, new WizardDefaultAttackMoveState(atkIndex, (int)_shakeCameraMode, hitBuffs));
		stateMachine.AddState(Constants.ObjectState.CommonEnd, new WizardDefaultAttackFinishState(atkIndex));
		
		//최초 1회 생성하는 볼 효과
		Projectile projectile = ObjectManager.Instance.CreateProjectile(_wizardRoot.GetEffectPathKey("attack"), "AssetBundleCacheAutoDelete", generatePos, info, stateMachine);
		projectile.transform.LookAt(projectile.transform.position + info._MoveDirection);
		
		//미사일 그림자 생성
		GameObject shadow = ShadowManager.Instance.CreateShadow(projectile.gameObject, 0.7f, 0f, Constants.ShadowType.Projectile);
		shadow.transform.localRotation = Quaternion.identity;
		Vector3 localPos = shadow.transform.localPosition;
		// Drops the shadow toward the owner's feet by 60% of the spawn height.
		localPos.y = (_owner.transform.position.y - generatePos.y) * 0.6f;
		shadow.transform.localPosition = localPos;
	}
	
	//애니메이션 이벤트 메시지 처리
	public override bool OnMessage (object senderObj, BaseEvent evt) {
		if(null == evt)
			return false;
		
		bool bCompleteEvt = false;
			
		switch(evt._commonEventType) {
			
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvt = evt as AnimationEvent;
				
				switch(animationEvt._AniEventType) {
					//키 이벤트 타입이 공격이면 발사체 발사
					case AnimationEventType.Attack:
						
						// keyIndex가 1보다 작으면 처리하지 않는다.
						if( animationEvt._KeyIndex <= 0 ) {
							return true;
						}

						// The combo count advances at most once per swing, because ResetValue
						// re-arms the flag on Enter.
						if (_isAttackCount && animationEvt._KeyIndex <= _owner._MaxAttackCount) {
							_isAttackCount = false;
							_wizardRoot.AddAttackCount(1);
						}

						//기본 공격의 경우 3단계 미만
						if(animationEvt._KeyIndex < _owner._MaxAttackCount) {
							ShootBullet(animationEvt._KeyIndex);

							//공격의 경우 1타, 2타는 쌍발로 쏜다
							if(1 == animationEvt._KeyIndex || 2 == animationEvt._KeyIndex) {
								ShootBullet(animationEvt._KeyIndex, 0.1f);
							}
						}
						//기본 공격이 아닐 경우
						else {
							// Skill keys map to buff code 323999001 + key - 1, with key 5 pinned
							// to 323999005. If the table lacks the code, the key is consumed
							// silently.
							int buffCode = 323999001 + (animationEvt._KeyIndex - 1);
							if(5 == animationEvt._KeyIndex) {
								buffCode = 323999005;
							}

							bool hasCode = OBTARIX.DataTable.Instance.HasCode(buffCode);

							if(false == hasCode) {
								return true;
							}

							Proj.ProjectileInfo info = GameUtil.GetDefaultProjectileInfo(_owner, _owner.GetAttackDamage(animationEvt._KeyIndex));

							//3인칭 객체의 손, 손목 또는 포인트 위치 설정
							Vector3 generatePos = new Vector3(0f, 0f, 0f);

							//투사체 생성 좌표 설정
							if (animationEvt._KeyIndex == 6) {
								generatePos = _wizardRoot.transform.position;
							}
							else if (null != _attackSocketTrans) {
								generatePos = _attackSocketTrans.position;
							}
							else {
								generatePos = _owner.transform.position + info._MoveDirection * 0.5f * 0.01f + Vector3.up * 0.01f;
							}

							List<BuffEvent> hitBuffs = GameUtil.GetBuffs(buffCode, _owner);
							if (hitBuffs.Count > 0) {
								List<BuffEvent> sendBuffInfos = GameUtil.CloneBuffList(hitBuffs);
								_owner.SetSendBuffEvents(sendBuffInfos);

								//5번일 경우 y축을 소유자 y위치로 셋팅
								if(5 == animationEvt._KeyIndex) {
									// Key 5 distributes from the owner's position, so its height
									// follows the owner rather than the socket.
									SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffInfos, _owner.transform.position, _owner.transform.forward);
								}
								else {
									SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffInfos, generatePos, _owner.transform.forward);
								}
							}
						}
						return true;

					//이벤트에 대한 임의 처리, 필요 없을 경우 빈 메소드 유지
					case AnimationEventType.EndAni:
						return true;
					case AnimationEventType.StartAni:
						break;
					case AnimationEventType.Spasticity:
						if(_isSpasticity) {
							_wizardRoot.SpasticityAnimation();
						}
						break;

					case AnimationEventType.Other:
						// A "nondel" key hands the looping charge effect to an effect projectile
						// carrying the 323999008 buffs. The field is cleared so Leave does not
						// delete it.
						if(animationEvt._KeyName.Contains("nondel")) {
							if(null != _shootingEffect) {
								//무한으로 들어가 있어있는 스킬 효과를 제거하고 버프에 끝 이펙트를 추가한다
								EffectManager.Instance.RemoveEffect(_shootingEffect.GetHashCode());

								List<BuffEvent> effectProjBuffs = GameUtil.GetBuffs(323999008, _owner);
								for(int i = 0, bCount = effectProjBuffs.Count; i < bCount; i++) {
									ProjDamageEvent projBuff = effectProjBuffs[i] as ProjDamageEvent;
									if(null != projBuff) {
										projBuff._ProjType = Proj.Type.Effect;
									}
								}
								List<BuffEvent> sendBuffInfos = GameUtil.CloneBuffList(effectProjBuffs);
								_owner.SetSendBuffEvents(sendBuffInfos);

								Proj.EffectProjectileInfo info = GameUtil.GetDefaultEffectProjectileInfo(_wizardRoot, sendBuffInfos);

								info._Effect = _shootingEffect;
								_shootingEffect = null;
								
								StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
								
								//무조건 생성되면 됨으로 준비/종료 단계는 넣지 않음
								stateMachine.AddState(Constants.ObjectState.CommonStart, new EffectProjectileReadyState());
								stateMachine.AddState(Constants.ObjectState.CommonMove, new WizardWavePlayState());
								stateMachine.AddState(Constants.ObjectState.CommonEnd, new EffectProjectileFinishState());

								Projectile projectile = ObjectManager.Instance.CreateProjectile(0, null, _owner.transform.position, info, stateMachine);
								projectile.transform.forward = _owner.transform.forward;
							}
						}

						bCompleteEvt = true;
						break;

					//효과 생성 타입이면 효과 생성
					case AnimationEventType.SpawnEffect:
						// Lower-cased so the key name matches regardless of case.
						string keyNameLower = animationEvt._KeyName.ToLower();	//대소문자 구분이 없게 적용
						int pathKey = _owner.GetEffectPathKey(keyNameLower);
						
						if(0 < pathKey) {
							_shootingEffect = EffectManager.Instance.CreateEffect(pathKey, "AssetBundleCacheAutoDelete", _owner.transform);
							if(null != _shootingEffect) {
								_shootingEffect.SetOwner(_owner);
								_shootingEffect.SetAnimationSpeed(_owner._AtkSpeed);
							}
						}
						break;
				}
				break;
		}

		return bCompleteEvt;
	}

}
