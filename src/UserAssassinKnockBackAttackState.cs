/*
 * Runs the Assassin's knock-back attack, which hits targets with the owner's knock-back buffs and
 * then moves the owner forward along the navigation mesh. Enter clones the buff list, records the
 * largest reach and scope, and sets the agent's avoidance priority to 35. OnMessage applies the
 * buffs on the attack key and adds a follow-up buff set and effects when something was hit. It
 * performs the forward move when the animation ends. Leave drops the cloned lists so the next
 * Enter builds fresh ones, restores the priority and deletes the attack effect.
 */
using UnityEngine;

using OBTARIX;
using System.Collections.Generic;
using Constants;

public class UserAssassinKnockBackAttackState : UserPlayerKnockBackAttackState
{
    protected SimpleEffect _attackEffect;

    /// <summary>
    /// Largest _BuffReach among the cloned buffs, and the distance GetWarpPos walks forward. It is
    /// never reset in Leave, so it keeps the largest value from any entry.
    /// </summary>
    protected float _maxMoveLength = 0f;
    protected float _maxScope = 0f;

	protected int _DefaultAvoidancePriority;
    /// <summary>
    /// Priority found on Enter; it becomes -1 once Leave has restored it.
    /// </summary>
    protected int _OrgAvoidancePriority;

    protected List<BuffEvent> _tempBuffs;

    protected List<BuffEvent> _subKnockBackEvents;
	
	public UserAssassinKnockBackAttackState(Player owner) : base(owner) { }

    /// <summary>
    /// Steps forward from the owner in 0.01 increments, asking for a walkable path to each point.
    /// It returns the first point with no path, or the last point tried when every step has one. A
    /// 3-unit reach takes up to about 300 path queries, and a reach of 0 returns the current
    /// position.
    /// </summary>
    protected Vector3 GetWarpPos()
    {
        NavMeshPath path = new NavMeshPath();

        const float DIV_VALUE = 0.01f;

        float fDistance = 0f;
        Vector3 ret = _owner.transform.position;

        while(fDistance <= _maxMoveLength)
        {
            ret = _owner.transform.position + (_owner.transform.forward * fDistance);
            if(!NavMesh.CalculatePath(_owner.transform.position, ret, _owner._NavAgentController.walkableMask, path))
            {
                break;
            }

            fDistance += DIV_VALUE;
        }

        return ret;
    }

	public override void Enter()
	{
		base.Enter();
		_DefaultAvoidancePriority = 35;
		_OrgAvoidancePriority = _owner._NavAgentController._Agent.avoidancePriority;
        _owner._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;

        // Follow-up buffs are fetched once per entry and cloned on every hit.
        if(null == _subKnockBackEvents) _subKnockBackEvents = GameUtil.GetBuffs( 321992002, _owner );

		// This is null only after construction or Leave, so one clone serves the whole attack.
		if(null == _tempBuffs)
        {
            _tempBuffs = GameUtil.CloneBuffList(_owner._KnockBackAttackBuffs);
            for(int i = 0; i < _tempBuffs.Count; i++)
            {
                if(_maxMoveLength < _tempBuffs[i]._BuffReach)
                   _maxMoveLength = _tempBuffs[i]._BuffReach;

                if(_maxScope < _tempBuffs[i]._BuffScope)
                    _maxScope = _tempBuffs[i]._BuffScope;
            }
			
			// The cloned list is sent and later distributed, not the owner's own list.
			_owner.SetSendBuffEvents( _tempBuffs );
		}
	}

	public override void Leave()
	{
		base.Leave();

		_tempBuffs = null;
        _subKnockBackEvents = null;

		if(_OrgAvoidancePriority != -1)
		{
			_owner._NavAgentController._Agent.avoidancePriority = _OrgAvoidancePriority;
			_OrgAvoidancePriority = -1;
		}

		if(_attackEffect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _attackEffect.GetHashCode() );
			_attackEffect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isFlag = false;

		if(evt != null)
		{
			switch(evt._commonEventType)
			{
				case CommonEventType.AnimationEvent: {
                    var animEvent = evt as AnimationEvent;
					switch(animEvent._AniEventType)
					{
						case AnimationEventType.Attack: {

                            // The hit effect, sound and follow-up buffs only happen when the
                            // search finds targets.
                            var targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffsTargets(_tempBuffs);

                            if(0 < targets.Count)
                            {
                                var eff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect( _owner.GetEffectPathKey("knockback_hit"),
                                                                                                        "AssetBundleCacheAutoDelete",
                                                                                                        _owner.transform);
                                if(eff)
                                {
                                    // Reparented to the effect manager so it does not move with
                                    // the owner, and removed after 1.5 seconds.
                                    eff.SetParent(SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
                                    SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(eff.GetHashCode(), 1.5f);
                                }

                                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(453936);

                                List<BuffEvent> cloneBuffs = GameUtil.CloneBuffList(_subKnockBackEvents);
                                _owner.SetSendBuffEvents(cloneBuffs);
                                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffs);
                            }

                            // The main buffs are distributed even when no target was found.
                            SingletonGameObjectBase<ObjectManager>.Instance.DistributionBuffEvents(targets, _tempBuffs);

                            isFlag = true;
						} break;

						case AnimationEventType.EndAni: {
							// Moves the owner by the offset to the warp point. The event is not
							// marked handled, so the base also receives it.
							_owner._NavAgentController.Move(GetWarpPos() - _owner.transform.position);
						} break;

						case AnimationEventType.SpawnEffect: {
							switch( animEvent._KeyName.ToLower() )
							{
								case "knockbackattack":
									// Stored so Leave can delete it.
									_attackEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_owner.GetEffectPathKey(animEvent._KeyName.ToLower()),
																													"AssetBundleCacheAutoDelete",
																													_owner.transform);
									isFlag = true;
									break;
							}

						} break;

					}
				} break;

				default:
					break;
			}
		}

		// Null or unhandled events go to the base.
		if(isFlag) return true;
		return base.OnMessage(senderObj, evt);
	}
}
