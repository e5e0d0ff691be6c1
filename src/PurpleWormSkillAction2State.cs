/*
 * Runs the purple worm's second skill, which hits targets with repeated rectangular sweeps while
 * the skill animation plays. Animation events drive it. StartAni and EndAni open and close a
 * window during which Update sends the owner an Attack event with key index 1 every tick, and
 * OnMessage turns each Attack event into buff distribution. Key 0 fires one rectangle from the
 * owner to its head bone. Key 1 lays a rectangle along each pair of neighbouring body bones and
 * hits each found target at most once per visit to the state. MovingStart and MovingEnd switch the
 * owner's check type, which Leave resets along with the effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class PurpleWormSkillAction2State : MonsterSkillStateBase
{
	/// <summary>
	/// Seconds between self-sent Attack events while the window is open; 0.033 allows about 30 per
	/// second, fewer if frames are slower.
	/// </summary>
	protected float _atkTick = 0.033f;							//공격 체크 틱
	protected Transform _headBone;								//머리 뼈
	protected bool _isCheck = false;							//공격체크 하는지
	protected float _curAtkTick = 0;							//현재 공격 틱
	protected SimpleEffect _effect = null;						//이펙트
	/// <summary>
	/// Holds the _UniqueCode of each target already hit by a key 1 sweep; it is cleared only in
	/// Leave, so a target takes the sweep's buffs once per entry into this state however many ticks
	/// overlap it.
	/// </summary>
	protected List<int> _hashCodes = new List<int>();			//한 번 맞은 타겟들의 코드


	public PurpleWormSkillAction2State(MonsterRootBase owner) : base(owner)
	{
	}
	
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}	
	
	public override void Enter()
	{
		base.Enter();
		
		// The bone lookup runs only on the first Enter and the found transform is reused
		// afterwards; key 0 reads _headBone, so Enter must run before any Attack with key 0.
		if(_headBone == null)
		{
			_headBone = GameUtil.FindTransformByName(_owner.transform, "Bone10");
		}
	}
	
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		
		//이펙트 생성
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2") , "AssetBundleCacheAutoDelete" , _owner.transform);
		_effect.SetAnimationSpeed(_owner._AtkSpeed);
	}
	
	public override void Update()
	{
		base.Update();
		
		//공격인 경우 처리.
		if(_isCheck)
		{
			// Because _curAtkTick is 0 when the window opens, the first Attack goes out on the
			// first Update after StartAni. At 60 frames per second (deltaTime about 0.0167), 0.033
			// drops to about 0.0163 after one frame and below zero after the second, so one event
			// fires every second frame.
			if(_curAtkTick > 0)
			{
				_curAtkTick -= Time.deltaTime;
			}
			
			if(_curAtkTick <= 0)
			{
				_curAtkTick = _atkTick;
				// Key index 1 selects the bone-segment sweep in OnMessage below.
				_owner.OnMessage(_owner , new AnimationEvent(_owner._AnimationController._CurrentClipName , AnimationEventType.Attack , 1));
			}
		}
	}
	
	public override void Leave()
	{
		base.Leave();
		
		// Resetting here means the next visit starts with no pending tick, a closed window and an
		// empty hit list.
		_curAtkTick = 0;
		_isCheck = false;
		_hashCodes.Clear();
		
		//보스 처리 (방향 회전 처리)
		PurpleWorm worm = _owner as PurpleWorm;
		if(worm != null)
		{
			worm._CheckType = PurpleWorm.CheckType.Default;
		}
		
		ObdeniaPurpleWorm obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
		if(obdeniaPurpleWorm != null)
		{
			obdeniaPurpleWorm._CheckType = ObdeniaPurpleWorm.CheckType.Default;
		}
		
		//이펙트 삭제
		if(_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode() , 0);
			// Clearing the field makes a second Leave skip the delete.
			_effect = null;
		}
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent :
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch(animationEvent._AniEventType)
				{
					case AnimationEventType.MovingStart :
					{
						PurpleWorm worm = _owner as PurpleWorm;
						if(worm != null)
						{
							// Rectangles stays set from MovingStart until MovingEnd or Leave sets
							// it back to Default.
							worm._CheckType = PurpleWorm.CheckType.Rectangles;
						}
						
						ObdeniaPurpleWorm obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
						if(obdeniaPurpleWorm != null)
						{
							obdeniaPurpleWorm._CheckType = ObdeniaPurpleWorm.CheckType.Rectangles;
						}
					}
						break;
						
					case AnimationEventType.MovingEnd :
					{
						PurpleWorm worm = _owner as PurpleWorm;
						if(worm != null)
						{
							worm._CheckType = PurpleWorm.CheckType.Default;
						}
						
						ObdeniaPurpleWorm obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
						if(obdeniaPurpleWorm != null)
						{
							obdeniaPurpleWorm._CheckType = ObdeniaPurpleWorm.CheckType.Default;
						}
					}
						break;
						
					case AnimationEventType.StartAni :
					{
						// Opens the window for periodic Attack events; like every case in this
						// switch except Attack keys 0 and 1, it breaks and still reaches
						// base.OnMessage.
						_isCheck = true;
					}
						break;
					
					case AnimationEventType.EndAni :
					{
						_isCheck = false;
					}
						break;
						
					case AnimationEventType.Attack :
					{
						switch(animationEvent._KeyIndex)
						{
							case 0 :
							{
								List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_BuffEvents);
								_owner.SetSendBuffEvents(buffEvents);
								
								for(int i = 0 , max = buffEvents.Count ; i < max ; ++i)
								{
									buffEvents[i]._BuffAreaType = BuffAreaType.Rectangle;
									buffEvents[i]._BuffScope = 0.015f;
									// Reach is the distance from the owner's position to the head
									// bone's current position, and the scope is a fixed 0.015; the
									// rectangle is then laid out from the owner's position along
									// its forward.
									buffEvents[i]._BuffReach = Vector3.Distance(_owner.transform.position , _headBone.position);
								}
								
								SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(buffEvents , _owner.transform.position , _owner.transform.forward);
								return true;
							}
								
							case 1 :
							{
								// Gathers every target found along any segment, skipping
								// duplicates, so a target touching two segments appears once.
								List<ObjectBase> exceptionObjects = new List<ObjectBase>();
								List<BuffEvent> tempBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
								// This list is the one finally given to targets; the per-segment
								// clones below only shape the searches.
								_owner.SetSendBuffEvents(tempBuffEvents);
								
								PurpleWorm worm = _owner as PurpleWorm;
								if(worm != null)
								{
									// Walks neighbouring bone pairs from the last bone toward
									// index 0; with four bones it tests (3,2), (2,1) and (1,0),
									// and with fewer than two bones no search runs and nobody is
									// hit.
									for(int i = worm._Bones.Count - 1 ; i >= 1 ; --i)
									{
										List<BuffEvent> buffEvents = GameUtil.CloneBuffList(tempBuffEvents);
										
										for(int j = 0 , max = buffEvents.Count ; j < max ; ++j)
										{
											buffEvents[j]._BuffAreaType = BuffAreaType.Rectangle;
											buffEvents[j]._BuffScope = _owner._Radius;
											// Each segment's rectangle is as wide as the owner's
											// radius and as long as the straight-line distance
											// between the two bones.
											buffEvents[j]._BuffReach = Vector3.Distance(worm._Bones[i].position , worm._Bones[i - 1].position);
										}
										
										Vector3 firstPos = worm._Bones[i].position;
										// Both ends are moved to the owner's height so the search
										// direction stays horizontal; the search starts at bone
										// i-1 and points toward bone i.
										firstPos.y = _owner.transform.position.y;
										Vector3 secondPos = worm._Bones[i - 1].position;
										secondPos.y = _owner.transform.position.y;
										
										// Targets are only collected here; buffs are applied after
										// every segment has been searched.
										List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents , secondPos , (firstPos - secondPos).normalized);
										
										for(int j = 0 ; j < targets.Count ; ++j)
										{
											if(exceptionObjects.Contains(targets[j]) == false)
											{
												exceptionObjects.Add(targets[j]);
											}
										}
									}	
								}
								else
								{
									// Same segment walk as above, using this variant's own _Bones
									// list.
									ObdeniaPurpleWorm obdeniaPurpleWorm = _owner as ObdeniaPurpleWorm;
									if(obdeniaPurpleWorm != null)
									{
										for(int i = obdeniaPurpleWorm._Bones.Count - 1 ; i >= 1 ; --i)
										{
											List<BuffEvent> buffEvents = GameUtil.CloneBuffList(tempBuffEvents);
											
											for(int j = 0 , max = buffEvents.Count ; j < max ; ++j)
											{
												buffEvents[j]._BuffAreaType = BuffAreaType.Rectangle;
												buffEvents[j]._BuffScope = _owner._Radius;
												buffEvents[j]._BuffReach = Vector3.Distance(obdeniaPurpleWorm._Bones[i].position , obdeniaPurpleWorm._Bones[i - 1].position);
											}
											
											Vector3 firstPos = obdeniaPurpleWorm._Bones[i].position;
											firstPos.y = _owner.transform.position.y;
											Vector3 secondPos = obdeniaPurpleWorm._Bones[i - 1].position;
											secondPos.y = _owner.transform.position.y;
											
											List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffEvents , secondPos , (firstPos - secondPos).normalized);
											
											for(int j = 0 ; j < targets.Count ; ++j)
											{
												if(exceptionObjects.Contains(targets[j]) == false)
												{
													exceptionObjects.Add(targets[j]);
												}
											}
										}
									}							
								}
								
								//제외되지 않은 타겟에 대하여 버프 이벤트 분배
								for(int i = 0 ; i < exceptionObjects.Count ; ++i)
								{
									// Skips targets already hit during this visit; since Update
									// can send key 1 every tick, this keeps a target from taking
									// the buffs again on each tick.
									if(!_hashCodes.Contains(exceptionObjects[i]._UniqueCode))
									{
										SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(exceptionObjects[i] , tempBuffEvents);
										_hashCodes.Add(exceptionObjects[i]._UniqueCode);
									}
								}
							}
								// Keys 0 and 1 end here; any other key index breaks out and
								// reaches base.OnMessage.
								return true;
						}
					}
						break;
				}
				break;
		}
		return base.OnMessage(senderObj , evt);
	}
}
