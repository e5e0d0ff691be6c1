/*
 * Runs skill 1: plays attack_001 and, once the base start delay has passed, moves the owner
 * forward at 1.5 times walk speed each frame. On its "tooth" animation event it spawns the tooth
 * particle. Leave stops both movement controllers.
 */
using UnityEngine;
using OBTARIX;

public class MandrakeSkillActionState : MonsterSkillStateBase
{
	public MandrakeSkillActionState(MonsterRootBase owner) : base(owner) {}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(1);
	}
	
	public override void Enter()
	{
		base.Enter();
	}

	public override void Update()
	{
		base.Update();

		// No forward motion while the base start delay is still running.
		if (_checkStartDelay) return;

		// Moves by walk speed × 1.5 × deltaTime; for example, a speed of 0.02 over 0.02 s moves
		// 0.0006.
		_owner._MoveController.Move(_owner.transform.forward * _owner._WalkSpeed * 1.5f * Time.deltaTime);
	}

	public override void Leave()
	{
		base.Leave();

		// Stops both the move controller and the nav agent so the charge does not continue after
		// leaving.
		_owner._MoveController.Stop();
		_owner._NavAgentController.Stop(false);
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool result = false;
		
		switch (evt._commonEventType)
		{
		case CommonEventType.AnimationEvent:
			AnimationEvent animationEvent = (AnimationEvent)evt;
			switch (animationEvent._AniEventType)
			{
			case AnimationEventType.SpawnParticle:
				switch (animationEvent._KeyName)
				{
					case "tooth":
						// The key is lowercased before lookup; the matched "tooth" name is already
						// lowercase, so it finds the "tooth" entry.
						SimpleParticle particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_owner.GetEffectPathKey(animationEvent._KeyName.ToLower()),
																												   Constants.AssetCacheType.AssetBundleCacheAutoDelete,
						                                                                                           _owner._PartsController._MeshObject.transform);
						// Keeps the particle's x and y and sets its local z to 0.005 under the
						// mesh.
						particle.transform.localPosition = new UnityEngine.Vector3(particle.transform.localPosition.x,
						                                                       particle.transform.localPosition.y,
						                                                       0.005f);
						result = true;
						break;
				}
				break;
			}
			break;
		}
		
		// The tooth event is consumed; all other messages go to the base.
		return (result == true) ? result : base.OnMessage(senderObj, evt);
	}
}
