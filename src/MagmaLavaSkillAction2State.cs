/*
 * A monster skill state that damages targets along a line of bones while its animation plays.
 * Between StartAni and EndAni events, Update sends the owner an Attack animation event with key
 * index 1 every 0.033 seconds. OnMessage handles key index 1 by sweeping one rectangle per
 * consecutive bone pair and buffing each target found at most once per use, tracked in _hashCodes.
 * Key index 0 instead casts one thin rectangle from the owner toward its head bone. MovingStart
 * and MovingEnd switch the owner's CheckType, and Leave resets the tick, flag, hit list and
 * CheckType and deletes the effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagmaLavaSkillAction2State : MonsterSkillStateBase
{
	public MagmaLavaSkillAction2State(MonsterRootBase owner) : base(owner) { }
	/// <summary>
	/// Seconds between generated attack ticks, so about 30 ticks per second.
	/// </summary>
	protected float _atkTick = 0.033f;
	protected Transform _headBone;
	/// <summary>
	/// Set by StartAni and cleared by EndAni and Leave; Update only generates ticks while it is
	/// true.
	/// </summary>
	protected bool _isCheck = false;
	protected float _curAtkTick = 0f;
	protected SimpleEffect _effect;
	/// <summary>
	/// Unique codes of objects already buffed by key-index-1 ticks during this use. Because ticks
	/// repeat every 0.033 seconds, this keeps a target from being hit on every tick.
	/// </summary>
	protected List<int> _hashCodes = new List<int>();

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(2);
	}

	public override void Enter()
	{
		base.Enter();
		// The bone is looked up only on the first Enter, and later entries reuse the cached
		// transform.
		if(_headBone == null)
		{
			_headBone = GameUtil.FindTransformByName(_owner.transform, "Bone10");
		}		
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();
		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey("2"), "AssetBundleCacheAutoDelete", _owner.transform);
		_effect.SetAnimationSpeed(_owner._AtkSpeed);
	}

	public override void Update()
	{
		base.Update();
		if(_isCheck)
		{
			// The countdown starts at 0, so the first Update with _isCheck true fires at once and
			// reloads 0.033. At 60 fps (about 0.0167 s per frame) it then fires about every second
			// frame.
			if(_curAtkTick > 0f)
			{
				_curAtkTick -= Time.deltaTime;
			}
			if(_curAtkTick <= 0f)
			{
				_curAtkTick = _atkTick;
				_owner.OnMessage(_owner, new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 1));
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
		_curAtkTick = 0f;
		_isCheck = false;
		// Clearing here lets the next use of the skill hit the same targets again.
		_hashCodes.Clear();
		// The owner can be either MagmaLava or ObdeniaMagmaLava, so both casts are tried and each
		// one runs only if the owner matches.
		MagmaLava magmaLava = _owner as MagmaLava;
		if(magmaLava != null)
		{
			magmaLava._CheckType = MagmaLava.CheckType.Default;
		}
		ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
		if(obdeniaMagmaLava != null)
		{
			obdeniaMagmaLava._CheckType = ObdeniaMagmaLava.CheckType.Default;
		}
		if(_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		switch(evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				AnimationEvent animationEvent = evt as AnimationEvent;
				switch(animationEvent._AniEventType)
				{
					case AnimationEventType.MovingStart:
						MagmaLava magmaLava1 = _owner as MagmaLava;
						if(magmaLava1 != null)
						{
							magmaLava1._CheckType = MagmaLava.CheckType.Rectangles;
						}
						ObdeniaMagmaLava obdeniaMagmaLava1 = _owner as ObdeniaMagmaLava;
						if(obdeniaMagmaLava1 != null)
						{
							obdeniaMagmaLava1._CheckType = ObdeniaMagmaLava.CheckType.Rectangles;
						}
					break;
					case AnimationEventType.MovingEnd:
						MagmaLava magmaLava2 = _owner as MagmaLava;
						if(magmaLava2 != null)
						{
							magmaLava2._CheckType = MagmaLava.CheckType.Default;
						}
						ObdeniaMagmaLava obdeniaMagmaLava2 = _owner as ObdeniaMagmaLava;
						if(obdeniaMagmaLava2 != null)
						{
							obdeniaMagmaLava2._CheckType = ObdeniaMagmaLava.CheckType.Default;
						}
					break;
					case AnimationEventType.StartAni:
						_isCheck = true;
						break;
					case AnimationEventType.EndAni:
						_isCheck = false;
						break;
					case AnimationEventType.Attack:
						switch(animationEvent._KeyIndex)
						{
							case 0:
								{
									List<BuffEvent> attackBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
									_owner.SetSendBuffEvents(attackBuffEvents);
									for(int i = 0, loop = attackBuffEvents.Count; i < loop; i++)
									{
										attackBuffEvents[i]._BuffAreaType = BuffAreaType.Rectangle;
										attackBuffEvents[i]._BuffScope = 0.005f;
										// The rectangle is 0.005 wide, and its length is the
										// current distance from the owner to the head bone. It is
										// cast from the owner's position along its forward
										// direction.
										attackBuffEvents[i]._BuffReach = Vector3.Distance(_owner.transform.position, _headBone.position);
									}
									SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(attackBuffEvents, _owner.transform.position, _owner.transform.forward);
									// Only handled Attack key indexes set result. MovingStart,
									// MovingEnd, StartAni and EndAni still fall through to
									// base.OnMessage.
									result = true;
								}
								break;
							case 1:
								{
									List<ObjectBase> checkObjects = new List<ObjectBase>();
									
									List<BuffEvent> attackBuffEvents = GameUtil.CloneBuffList(_BuffEvents);
									
									_owner.SetSendBuffEvents(attackBuffEvents);
									MagmaLava magmaLava = _owner as MagmaLava;
									if(magmaLava != null)
									{
										// Each step covers the segment from bone i-1 to bone i,
										// going from the last pair down to the first. With 4 bones
										// that is 3-2, 2-1, 1-0, and with fewer than 2 bones no
										// segment is searched.
										for(int i = magmaLava._Bones.Count - 1; i >= 1; i--)
										{
											List<BuffEvent> buffList = GameUtil.CloneBuffList(attackBuffEvents);
											for(int j = 0; j < buffList.Count; j++)
											{
												buffList[j]._BuffAreaType = BuffAreaType.Rectangle;
												buffList[j]._BuffScope = _owner._Radius;
												buffList[j]._BuffReach = Vector3.Distance(magmaLava._Bones[i].position, magmaLava._Bones[i - 1].position);
											}
											Vector3 curBonePos = magmaLava._Bones[i].position;
											// Both ends are flattened to the owner's height, so
											// the search direction is horizontal.
											curBonePos.y = _owner.transform.position.y;
											Vector3 targetBonePos = magmaLava._Bones[i - 1].position;
											targetBonePos.y = _owner.transform.position.y;
											// Each search starts at bone i-1 and faces bone i,
											// with the owner's radius as width and the segment
											// length as reach.
											List<ObjectBase> results = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffList, targetBonePos, (curBonePos - targetBonePos).normalized);
											for(int j = 0; j < results.Count; j++)
											{
												// Adjacent segments overlap at shared bones, so a
												// target may be returned more than once. Duplicates
												// are dropped here.
												if(!checkObjects.Contains(results[j]))
												{
													checkObjects.Add(results[j]);
												}
											}
										}
									}
									else
									{
										ObdeniaMagmaLava obdeniaMagmaLava = _owner as ObdeniaMagmaLava;
										if(obdeniaMagmaLava != null)
										{
											for(int i = obdeniaMagmaLava._Bones.Count - 1; i >= 1; i--)
											{
												List<BuffEvent> buffList = GameUtil.CloneBuffList(attackBuffEvents);
												for(int j = 0; j < buffList.Count; j++)
												{
													buffList[j]._BuffAreaType = BuffAreaType.Rectangle;
													buffList[j]._BuffScope = _owner._Radius;
													buffList[j]._BuffReach = Vector3.Distance(obdeniaMagmaLava._Bones[i].position, obdeniaMagmaLava._Bones[i - 1].position);
												}
												Vector3 curBonePos = obdeniaMagmaLava._Bones[i].position;
												curBonePos.y = _owner.transform.position.y;
												Vector3 targetBonePos = obdeniaMagmaLava._Bones[i - 1].position;
												targetBonePos.y = _owner.transform.position.y;
												List<ObjectBase> results = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(buffList, targetBonePos, (curBonePos - targetBonePos).normalized);
												for(int j = 0; j < results.Count; j++)
												{
													if(!checkObjects.Contains(results[j]))
													{
														checkObjects.Add(results[j]);
													}
												}
											}
										}
									}
									for(int i = 0; i < checkObjects.Count; i++)
									{
										if(!_hashCodes.Contains(checkObjects[i]._UniqueCode))
										{
											// Targets are buffed with attackBuffEvents, not with
											// the per-segment lists that carry the changed area
											// fields.
											SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(checkObjects[i], attackBuffEvents);
											_hashCodes.Add(checkObjects[i]._UniqueCode);
										}
									}
									result = true;
								}
							break;
						}
						break;
				}
				break;
		}
		if(result)
		{
			return true;
		}
		return base.OnMessage(senderObj, evt);
	}
}
