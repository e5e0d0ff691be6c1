/*
 * Runs a poison puddle trap that applies its data-table skill buffs on a fixed tick. SetObjectCode
 * loads the buff list and InitStateMachine registers one CommonAttack state, solo or party, and
 * enters it at once. The solo play state spawns a particle on entry. It then sends its owner an
 * Attack animation event every 0.4 seconds. Its OnMessage handles that event by cloning the buffs
 * and distributing them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoisonPuddle : TrapBase {
    public List<BuffEvent> _BuffEvents { get; protected set; }

    #region Main Methods

    public override void SetObjectCode(int code)
    {
        // The base call must run first so _ObjectCode is set before the skill code is read.
        base.SetObjectCode(code);
        _BuffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "trap_skill1_code"), this);
    }

    public override void InitMeshObjectComponent()
    {
		// Both null checks let a puddle without parts or mesh skip hiding.
		if (_PartsController != null && _PartsController._MeshObject != null)
			_PartsController._MeshObject.SetActive(false);
    }

    public override void InitStateMachine()
    {
		// Solo play gets PoisonPuddlePlayState and party play gets ObdeniaPoisonPuddlePlayState,
		// under the same key.
		if (!SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new PoisonPuddlePlayState(this));
		else
			_StateMachine.AddState(Constants.ObjectState.CommonAttack, new ObdeniaPoisonPuddlePlayState(this));

		ChangeState(Constants.ObjectState.CommonAttack, true);
	}

    #endregion

    #region Destory Methods

    public override void Destroy()
    {
        if (_ObjectAudioController != null)
        {
            _ObjectAudioController.StopSoundAll();
        }
    }
    #endregion
}

public class PoisonPuddlePlayState : State<object>
{
    #region Variables
    protected PoisonPuddle _owner = null;
    protected SimpleParticle _particle = null;

    protected float _curTime = 0.0f;
    /// <summary>
    /// Seconds between attack events.
    /// </summary>
    protected float _atkTick = 0.4f;
    #endregion

    public PoisonPuddlePlayState(ObjectBase owner) { _owner = owner as PoisonPuddle; }

    #region SubClass Methods
    public override void Enter()
    {
        _particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(563600, "AssetBundleCacheAutoDelete", _owner.transform, null);
        SingletonGameObjectBase<ParticleManager>.Instance.RemoveParticle(_particle.GetHashCode());
    }

    public override void Update()
    {
        // No attack events are sent once the stage is complete.
        if (_owner.IsStageComplete())
            return;
        if (_curTime > 0.0f)
        {
            _curTime -= Time.deltaTime;
        }
        // _curTime starts at 0, so the first event fires on the first Update; with 0.1-second
        // frames the next one comes four frames later.
        if (_curTime <= 0.0f)
        {
            _curTime = _atkTick;
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack));
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool ret = false;

        switch (evt._commonEventType)
        {
            case CommonEventType.AnimationEvent:
            {
				AnimationEvent animEvent = evt as AnimationEvent;
                switch (animEvent._AniEventType)
                {
                    case AnimationEventType.Attack:
                    {
                        // Cloned per attack so the stored _BuffEvents stays the template; the
                        // clone is what the owner records as sent.
                        List<BuffEvent> sendBuffs = GameUtil.CloneBuffList(_owner._BuffEvents);
                        _owner.SetSendBuffEvents(sendBuffs);

                        List<ObjectBase> attackedObjs = SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(sendBuffs);

						// The Trap mission message goes out only in a field scene and only if the
						// hero's actor root was among the targets.
						if (0 < attackedObjs.Count
							&& SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
							&& attackedObjs.Contains(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot))
						{
							SingletonGameObjectBase<FieldPlayManager>.Instance._FieldMissionManager.OnMissionMessage(FieldMissionType.Trap);
						}
                        // True only for Attack animation events; every other event returns false.
                        ret = true;
                    }
                    break;

                }
            }
            break;

        }

        return ret;
    }

    public override void Leave()
    {
        base.Leave();
    }
    #endregion
}
