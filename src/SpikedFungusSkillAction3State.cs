/*
 * Drives skill 3, a moving attack that hits anything within the owner's radius.
 * StartSkillAnimation attaches two effects to the monster. The "move" animation event turns off
 * obstacle avoidance and starts hit checks in Update, and "moveend" restores avoidance and stops
 * the checks. Leave restores any changed avoidance, stops movement and deletes both effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Proj;


/// <summary> 스파이크 피칸 스킬3 상태 
/// </summary>
public class SpikedFungusSkillAction3State : MonsterSkillStateBase
{
	private bool _bCheckAttack = false;
	/// <summary>
	/// This starts at 0, so the first check runs on the first Update after "move".
	/// </summary>
	private float _bCheckAttackDelay = 0.0f;
    private List<BuffEvent> _tempBuffs = null;
	private SimpleEffect _effect = null;
	private SimpleEffect _groundEffect = null;
	private UnityEngine.ObstacleAvoidanceType _orgAvoidanceType;
    private int _orgAvoidanceValue;
	private bool _bAvoidanceChanged = false;
	public SpikedFungusSkillAction3State(MonsterRootBase owner)
	: base(owner)
	{
	}
	
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(3);
    }		
	
	public override void Enter()
	{
		base.Enter();

		_bCheckAttack = false;
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		
		// Both effects are parented to the owner, so they follow it during the move until Leave
		// deletes them.
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk03"), "AssetBundleCacheAutoDelete", _owner.transform);
		_groundEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("atk03_ground"), "AssetBundleCacheAutoDelete", _owner.transform);
	}
	
	public override void Update()
	{
		base.Update();
		
		if(true == _bCheckAttack)
		{
            if (null != _owner._TargetObject)
            {
                _bCheckAttackDelay -= Time.deltaTime;

                // After each check the timer is reset to 0.01. At a frame time of about 0.0167,
                // that means a check runs every frame.
                if(_bCheckAttackDelay <= 0.0f)
                {
                    if (null == _tempBuffs || _tempBuffs.Count <= 0) //collide시 destroy되므로 최초 한번만 가공.
                    {
                        _tempBuffs = GameUtil.CloneBuffList(_BuffEvents);
                    }
                    for (int i=0;i<_tempBuffs.Count;++i) //체크마다 범위 최신화.
                    {
                        // The scope is refreshed from the owner's current radius, and an angle of
                        // 360 makes the search cover a full circle around the owner rather than a
                        // cone.
                        _tempBuffs[i]._BuffScope = _owner._Radius;
                        _tempBuffs[i]._BuffAngle = 360.0f;
                    }
                    List<ObjectBase> target_list = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(_tempBuffs, _owner.transform.position, _owner.transform.forward);
                    // Once any target is found, the buffs are sent and distributed and checking
                    // stops, so each "move" event deals at most one hit. With no target, checking
                    // goes on until "moveend" or Leave.
                    if (target_list.Count > 0)
                    {
                        _owner.SetSendBuffEvents(_tempBuffs);
                        target_list = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(_tempBuffs);
                        _bCheckAttack = false;
                    }

                    _bCheckAttackDelay = 0.01f;
                }
            }
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		
		_bCheckAttackDelay = 0.0f;
		_bCheckAttack = false;
		// This covers leaving the state between "move" and "moveend", which would otherwise keep
		// avoidance off and the priority at 60.
		if(_bAvoidanceChanged)
		{
			_owner._NavAgentController.obstacleAvoidanceType = _orgAvoidanceType;
			_owner._NavAgentController.avoidancePriority = _orgAvoidanceValue;
			_bAvoidanceChanged = false;
		}
		
        _owner._MoveController.Stop();
        _owner._NavAgentController.Stop(false);
					
		if(null != _effect)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode(), 0f);
			_effect = null;
		}		
		if(null != _groundEffect)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_groundEffect.GetHashCode(), 0f);
			_groundEffect = null;
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool bTreatment = false;
		
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
			{
				AnimationEvent _event = evt as AnimationEvent;		
				
				switch(_event._AniEventType)
				{
			        case AnimationEventType.Attack:
						
						// The Attack event is consumed without acting, so the base class does not
						// process it. Hits for this skill come only from Update.
						bTreatment = true;
						break;
						
			        case AnimationEventType.Other:
						switch(_event._KeyName)
                        {
                            case "move":
							{
								// The current settings are saved before they are overwritten, so
								// both "moveend" and Leave can put them back.
								_orgAvoidanceType = _owner._NavAgentController.obstacleAvoidanceType;
                                _orgAvoidanceValue = _owner._NavAgentController.avoidancePriority;
							
								_owner._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
								_owner._NavAgentController.avoidancePriority = 60;
								_bAvoidanceChanged = true;
								_bCheckAttack = true;
							
								bTreatment = true;
							}	
								break;
                            case "moveend":
							{
								_owner._NavAgentController.obstacleAvoidanceType = _orgAvoidanceType;
                                _owner._NavAgentController.avoidancePriority = _orgAvoidanceValue;
                                _bAvoidanceChanged = false;
                                _bCheckAttack = false;
							
								bTreatment = true;
							}	
							break;
						}
						break;				
				}
			}
			break;
		}
		
		if(true == bTreatment)
			return bTreatment;	
			
		return base.OnMessage(senderObj, evt);
	}	
}
