/*
 * Runs a charging skill driven by animation events. StartSkillAnimation spawns a smog effect. The
 * "move" event saves the owner's nav avoidance settings, switches avoidance off, and starts moving
 * forward at three times walk speed. While moving, LateUpdate sends the skill's buffs once to the
 * targets within the owner's radius in every direction. The "moveend" event or Leave restores
 * avoidance, and Leave also deletes the effects and stops all movement.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * 멘드레이크 스킬2 - AttackSkill3 상태 - 전기방출기
**/
public class MandrakeSkillAction2State : MonsterSkillStateBase
{
	#region field

	/// <summary>
	/// True from the "move" event until "moveend" or Leave. It drives the forward motion in Update
	/// and the hit check in LateUpdate.
	/// </summary>
	private bool _bMove			;
	/// <summary>
	/// Cleared at each animation start and set after the first successful search, so the buffs go
	/// out once per animation.
	/// </summary>
	private bool _bAttacked		;

	// 2015.03.03 매직넘버 대체
	private List<BuffEvent> _tempBuffs;

	/// <summary>
	/// Effect handles kept so Leave can delete them by hash code.
	/// </summary>
	protected SimpleEffect			_smogEffect				;
	protected SimpleEffect			_hitEffect				;

	/// <summary>
	/// The avoidance settings saved in "move" and written back in "moveend" or Leave.
	/// </summary>
	private UnityEngine.ObstacleAvoidanceType			_orgAvoidanceType		;
	private int					_orgAvoidanceValue		;

	#endregion

	public MandrakeSkillAction2State(MonsterRootBase owner) : base(owner)	{}

	// 2014.05.15 스킬 모션명 가져오기
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		base.Enter();
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		// Looks up the smog by the "atk3_smog" key through the owner's effect table.
		_smogEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
																	 (int)_owner.GetEffectPathKey("atk3_smog"),
																     Constants.AssetCacheType.AssetBundleCacheAutoDelete,
				                                                     _owner.transform);
		
		// 부모관계로 묶으면, 구불렁~ 해질 수 있기 때문에 부모-자식 관계는 패스
		_smogEffect.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
	
		_bAttacked = false;
	}

	public override void Update()
	{
		base.Update();
		
		if (_bMove == true)
		{
			// Moves forward by walk speed × 3 × deltaTime each frame; for example, a speed of 0.01
			// over 0.02 s moves 0.0006.
			_owner._MoveController.Move(
			_owner.transform.forward * _owner._WalkSpeed * 3.0f * Time.deltaTime
			);
		}
	}

	public override void LateUpdate()
	{
		base.LateUpdate();

		// Also needs a current target, even though the search is centered on the owner, not on the
		// target.
		if (_bMove == true &&
			_bAttacked == false &&
			_owner._TargetObject != null)
		{
			// 2015.03.03 매직넘버 대체 - 버프 스코프와 버프 각도 변경을 위해 버프 클론
			if ((_tempBuffs == null) || (_tempBuffs.Count <= 0))
			{
				// The clone is made once and kept, so changing scope and angle leaves the skill's
				// own _BuffEvents untouched.
				_tempBuffs = GameUtil.CloneBuffList(_BuffEvents);
			}

			for (int i = 0, imax = _tempBuffs.Count; i < imax; ++i)
			{
				// A scope equal to the owner's radius and an angle of 360 make the hit area a full
				// circle around the owner.
				_tempBuffs[i]._BuffScope = _owner._Radius;
				_tempBuffs[i]._BuffAngle = 360f;
			}

			
			List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(
				_tempBuffs, _owner.transform.position, _owner.transform.forward
			);

			// When nothing is found, _bAttacked stays false and the search repeats on the next
			// frame.
			if (targets.Count > 0)
			{
				_owner.SetSendBuffEvents(_tempBuffs);

				// 맞는 적이 있다면 타겟이 아니어도 버프를 전달
				targets = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_tempBuffs);

				// The hit effect appears only when the distribution actually reached someone.
				if (targets.Count > 0)
				{
					_hitEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((int)Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.Hit_HeadButt),
							                                                                   Constants.AssetCacheType.AssetBundleCacheAutoDelete,
					                                                                           _owner.transform);
					// Places the hit effect 0.01 ahead of the target along the owner's forward
					// direction, then moves it under the EffectManager.
					_hitEffect.transform.position = _owner._TargetObject.transform.position + _owner.transform.forward * 0.01f;
					_hitEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.transform;
				}

				// Set even when the distribution reached no one, so the buffs are not sent again
				// in this animation.
				_bAttacked = true;
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
		
		if (_smogEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_smogEffect.GetHashCode());
			_smogEffect = null;
		}
		
		if (_hitEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_hitEffect.GetHashCode());
			_hitEffect = null;
		}
		
		// Leave stops the charge and restores the avoidance settings if "moveend" did not arrive.
		if (_bMove == true)
		{
			_owner._NavAgentController.obstacleAvoidanceType = _orgAvoidanceType;
			_owner._NavAgentController.avoidancePriority = _orgAvoidanceValue;
		}
		_bMove = false;

		// Stops both the move controller and the nav agent, whether the charge ended normally or
		// was cut off.
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
		
	}

	/// <summary>
	/// Consumes Attack, "lookatend", "move" and "moveend", so the base never receives them; all
	/// other messages go to the base.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = (AnimationEvent)evt;
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.Attack:
				result = true;
				break;
			
			case AnimationEventType.Other:
				switch (animationEvent._KeyName)
				{
					case "lookatend":
						result = true;
						break;
					
					case "move":
						// 2014.05.15 네비게이션 의해 속도가 줄어 들지 않도록 주변 몬스터들을 밀 수 있도록 회피옵션변경
						_orgAvoidanceType = _owner._NavAgentController.obstacleAvoidanceType;	// 기존 옵셥 백업
						_orgAvoidanceValue = _owner._NavAgentController.avoidancePriority;		// 기존 수치 유지
						
						_owner._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
						// Stores the old values first, then turns off avoidance and sets priority
						// 60 so the charge pushes through nearby monsters.
						_owner._NavAgentController.avoidancePriority = 60;
						
						_bMove = true;
						result = true;
						break;
					
					case "moveend":
						if (_bMove == true)
						{
							_bMove = false;
						}
						
						// 2014.05.15 원래 데이터로 리셋
						_owner._NavAgentController.obstacleAvoidanceType = _orgAvoidanceType;
						_owner._NavAgentController.avoidancePriority = _orgAvoidanceValue;
						
						result = true;
						break;
				}
				break;
			}
			break;
		}
		
		// Only messages not handled here reach MonsterSkillStateBase.
		return (result == true) ? result : base.OnMessage(senderObj, evt);
		
	}

}
