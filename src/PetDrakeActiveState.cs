/*
 * Drives the drake's breath skill as a Start, Loop and End cycle. Enter caches transforms and
 * table values, stops movement, and turns the pet toward a point just ahead of the summoner. If
 * the second skill has buffs, it sends the owner an Attack event with key index 1, then plays the
 * start clip. Update moves from Start to Loop when that clip ends. Loop emits an Attack event with
 * key index 0 every proj_tic seconds until proj_lifevalue seconds have passed, then plays the end
 * clip. OnMessage turns key 0 into a hit from the head position along the pet's forward, and other
 * keys into spawn-buff distribution. On the "3_fire" spawn event it attaches the fire particle and
 * grounds its floor plane.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;
using OBTARIX;

public class PetDrakeActiveState : PetActiveState 
{
	protected enum State
	{
		Start,
		Loop,
		End
	}
	/// <summary>
	/// Current phase; Update dispatches on it, Enter resets it to Start, and UpdateStart and
	/// ChangeEndState advance it.
	/// </summary>
	protected State _state;

	protected float _curBreathTime = 0f;
	/// <summary>
	/// Null until the first Enter reads the skill's proj_lifevalue, so the breath duration is read
	/// from the table once per state instance.
	/// </summary>
	protected float? _maxBreathTime;
	protected Transform _ownerTrans;
	protected Transform _headTrans;

	protected SimpleParticle _loopParticle;

	/// <summary>
	/// Countdown to the next breath tick; because it starts at 0, the first Loop frame fires an
	/// attack at once.
	/// </summary>
	protected float _curatkTime = 0f;

	protected Vector3 _startFoward;
	/// <summary>
	/// Captured in Enter as the fallback origin for key-0 hits when the head or owner transform is
	/// missing.
	/// </summary>
	private Vector3 _summonerPos = Vector3.zero;      // 시전자 위치 
	private Vector3 _summonerForward = Vector3.zero;  // 시전자 방향 

	/// <summary>
	/// Seconds between breath ticks; the 0.1 default is replaced by the table's proj_tic on every
	/// Enter.
	/// </summary>
	protected float _attackTime = 0.1f;

	protected float _changeAngleSpeed = 70f;
	
	private int _skillCode;

	protected float _maxAngle = 60f;
	private static Dictionary<string, int> bfp;
	/// <summary>
	/// Buffs of the second active skill, re-read on each Enter and cloned for every Attack event
	/// with a non-zero key index.
	/// </summary>
	protected List<BuffEvent> _SpawnBuffEvents = new List<BuffEvent>();
	
	/// <summary>
	/// Fixed world rotation and a 0.03 uniform scale that SetFloorTrans applies to the fire
	/// particle's floor plane.
	/// </summary>
	protected Vector3 _floorRotation = new Vector3(359.4624f, 359.9964f, 0.004256693f);
	protected Vector3 _floorScale = Vector3.one * 0.03f;
	
	public PetDrakeActiveState(PetBase owner) : base(owner)
	{
	}
	
	public override void Enter()
	{
		base.Enter();

		if(_owner.transform != null)
		{
			_ownerTrans = _owner.transform;
		}

		if (_owner._Summoner != null)
		{
			_summonerPos = _owner._Summoner.transform.position;
			_summonerForward = _owner._Summoner.transform.forward;
		}
		
		if( _maxBreathTime == null )
		{
			_skillCode = _owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1);
			_maxBreathTime = (float)OBTARIX.DataTable.Instance.GetData(_skillCode, "proj_lifevalue");
		}
		
		if(_headTrans == null )
		{
			// Head bone is cached; key-0 hits start from its horizontal position at the owner's
			// height.
			_headTrans = GameUtil.FindTransformByName(_owner.transform, "Bip001 Head");
		}
		
		// Unlike the breath duration, the tick interval is re-read from the table on every Enter.
		_attackTime = (float)OBTARIX.DataTable.Instance.GetData(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_1), "proj_tic");

		_state = State.Start;
		// Both movement controllers are stopped so the pet stays in place while breathing.
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();

		// viewAngle is clamped to at least 0.08 but is not used after that. Without a summoner it
		// falls back to the clamped value.
		float viewAngle = _owner._Summoner != null ? _owner._Summoner._NotifySight : 0f;
		if(viewAngle <= 0)
		{
			viewAngle = 0.08f;
		}
		
		if (_owner._Summoner != null)
		{
			// Turns the pet toward a point 0.01 units ahead of the summoner; _startFoward then
			// records the resulting facing.
			_owner.transform.LookAt(_owner._Summoner.transform.position + _owner._Summoner.transform.forward * 0.01f);
		}
		_startFoward = _owner.transform.forward;

		_SpawnBuffEvents = GameUtil.GetBuffs(_owner.GetPetActiveSkillCode(Constants.enumPetActiveSkillType.Active_2), _owner, null);
		// A non-empty second-skill buff list triggers one spawn-buff distribution right away
		// through the owner's message path; key index 1 makes OnMessage take the non-zero branch.
		if(null != _SpawnBuffEvents && _SpawnBuffEvents.Count > 0)
		{
			AnimationEvent aniEvt = new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 1);
			_owner.OnMessage(_owner, aniEvt);
		}

		// The Start phase waits for this one-shot clip to finish before switching to the looping
		// clip.
		_owner._AnimationController.Play("skill1_start", WrapMode.Once);

		// Both counters are reset so each entry gets a full breath duration and an immediate first
		// tick.
		_curBreathTime = 0f;
		_curatkTime = 0f;
	}
	
	protected void UpdateStart()
	{
		// 시작 끝남.
		if(_owner._AnimationController._IsPlaying == false)
		{
			_state = State.Loop;

			_owner._AnimationController.Play("skill1_loop", WrapMode.Loop);
		}
	}
	
	protected void UpdateLoop()
	{
		// The check runs before this frame's time is added, so the phase ends one frame after the
		// total reaches the limit. For example, with a 2 s life and 0.5 s frames, the total
		// reaches 2.0 on the fourth frame and the switch happens on the fifth.
		if(_curBreathTime >= _maxBreathTime)
		{
			CleanLoopStateEffect();
			ChangeEndState();
			return;
		}
		_curBreathTime += Time.deltaTime;
		_curatkTime -= Time.deltaTime;
		
		// A tick fires when the countdown reaches zero or below, and leftover time is dropped by
		// resetting to the full interval. For example, with proj_tic 0.1 and 0.03 s frames, ticks
		// fire on frames 1, 5 and 9.
		if(_curatkTime <= 0)
		{
			_curatkTime = _attackTime;
			AnimationEvent evt = new AnimationEvent(_owner._AnimationController._CurrentClipName, AnimationEventType.Attack, 0);
			_owner.OnMessage(_owner, evt);
		}
	}

	protected void ChangeEndState()
	{
		// UpdateEnd is empty, so nothing in this class leaves the state after the end clip plays.
		_state = State.End;
		
		_owner._AnimationController.Play("skill1_end", WrapMode.Once);
	}

	protected void UpdateEnd()
	{

	}

	public override void Update()
	{
		switch(_state)
		{
			case State.Start:
				UpdateStart();
				break;
			case State.Loop:
				UpdateLoop();
				break;
			case State.End:
				UpdateEnd();
				break;
		}

		// base.Update runs after the phase logic on every frame.
		base.Update();
	}

	protected void CleanLoopStateEffect()
	{
		// Deleting by hash code and then nulling the field lets both UpdateLoop and Leave call
		// this without deleting twice.
		if(_loopParticle != null)
		{
			ParticleManager.Instance.DeleteParticle(_loopParticle.GetHashCode());
			_loopParticle = null;
		}
	}
	
	public override void Leave()
	{
		base.Leave();

		CleanLoopStateEffect();
		
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop();
	}
	
	public override bool OnMessage (object senderObj, BaseEvent evt)
	{
		bool ret = false;
		
		switch (evt._commonEventType) 
		{
			case CommonEventType.AnimationEvent:		// 에니메이션 관련 이벤트.
			{
				AnimationEvent aniEvt = evt as AnimationEvent;
				
				switch (aniEvt._AniEventType) 
				{
					case AnimationEventType.Attack:
					{
						// A missing or dead summoner consumes the event without dealing any hits.
						if(null == _owner._Summoner || _owner._Summoner._IsDie)
						{
							return true;
						}
						
						if (aniEvt._KeyIndex == 0)
						{
							// Each tick sends a fresh clone of the base state's action buffs, so
							// the sent list is never the stored one.
							List<BuffEvent> list = GameUtil.CloneBuffList(_BuffEvents);
							_owner.SetSendBuffEvents(list);

							Vector3 position = Vector3.zero;
							Vector3 forward = Vector3.zero;
							//진행 방향.
							if ((null != _headTrans) && (null != _ownerTrans))
							{
								// The origin takes the head's x and z at the owner's height, aimed
								// along the owner's forward.
								position = new Vector3 (_headTrans.position.x, _ownerTrans.position.y, _headTrans.position.z);
								forward = _ownerTrans.forward;
							}
							else
							{ // 데이터가 이상할 경우 처리.
								position = _summonerPos;
								forward = _summonerForward;
							}

							// The camera shakes only when at least one object was hit.
							List<ObjectBase> hitList = ObjectManager.Instance.AutoDistributionBuffs(list, position, forward);
							if (hitList.Count > 0)
							{
								ShakeCamera(true);
							}
						}
						else
						{
							// Any non-zero key index, such as the 1 sent from Enter, distributes
							// the second skill's buffs with no position or direction.
							List<BuffEvent> spawnList = GameUtil.CloneBuffList(_SpawnBuffEvents);
							_owner.SetSendBuffEvents(spawnList);

							ObjectManager.Instance.AutoDistributionBuffs(spawnList);
						}

						ret = true;
					}
					break;
					
					case AnimationEventType.SpawnParticle:
					{
						switch (aniEvt._KeyName)
						{
							case "3_fire":
							{
								// Only one fire particle is attached per active period; repeated
								// spawn events are consumed without creating another.
								if (_loopParticle == null)
								{
									_loopParticle = ParticleManager.Instance.CreateParticle(_owner.GetEffectPathKey("3_fire"), "AssetBundleCacheNoDelete",
									                                                        _headTrans); 
									

									// When the particle has a plane_floor child, that plane is
									// flattened and placed on the ground under the pet.
									Transform plane = GameUtil.FindTransformByName(_loopParticle.transform, "plane_floor");
									if(plane != null)
									{
										SetFloorTrans(plane);
									}
								}
								// The event counts as handled even when the particle already
								// existed.
								ret = true;
							}
							break;
						}
					}
					break;
				}
			}
			break;
		}
		
		if(ret)
		{
			return true;
		}
		
		// Events not handled here, including SpawnParticle events with other names, go to the base
		// state.
		return base.OnMessage(senderObj, evt);
	}

	protected void SetFloorTrans(Transform trans)
	{
		trans.rotation = Quaternion.Euler(_floorRotation);
		trans.localScale = _floorScale;

		RaycastHit hitInfo;
		// Casts from 0.1 above the pet straight down for 0.2 units against the FieldBottom layer,
		// so only ground within 0.1 below the pet's origin counts. The plane sits 0.07 below the
		// hit point, or 0.07 below the pet when nothing is hit.
		if(Physics.Raycast(_owner.transform.position + Vector3.up * 0.1f, Vector3.down, out hitInfo,
		                   0.2f, 1 << LayerMask.NameToLayer("FieldBottom")))
		{
			trans.position = hitInfo.point + new Vector3(0f, -0.07f, 0f);
		}
		else
		{
			trans.position = _owner.transform.position + new Vector3(0f, -0.07f, 0f);
		}
	}
}
