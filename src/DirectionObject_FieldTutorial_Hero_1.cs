/*
 * Two-step tutorial sequence for a fallen hero. Step 1 mutes the hero, plays the die animation and
 * flattens the shadow. Step 2 loads an asset bundle, and once it has loaded it unmutes the hero,
 * plays the stand-up animation and spawns a particle that follows the pelvis bone. When the
 * stand-up animation stops, step 2 ends the whole direction. For archer owners, the
 * start-of-animation event also shows the attached arrow.
 */
using UnityEngine;

public class DirectionObject_FieldTutorial_Hero_1 : DirectionObject_Base
{
	protected override void InitState()
	{
		Direction_1 direction_1 = new Direction_1(this);
		_owner._StateMachine.AddState(Constants.ObjectState.Direction1, direction_1);

		Direction_2 direction_2 = new Direction_2(this);
		_owner._StateMachine.AddState(Constants.ObjectState.Direction2, direction_2);
	}

	protected override void ClearState()
	{
		_owner._StateMachine.RemoveState(Constants.ObjectState.Direction1);
		_owner._StateMachine.RemoveState(Constants.ObjectState.Direction2);
	}

	public class Direction_1 : DirectionObject_Base.DirectionBase
	{
		public Direction_1(DirectionObject_Base questDirection) : base(questDirection) { }
		public override void Enter()
		{
			_owner._ObjectAudioController.SetMute(true);

			string aniDie = Constants.ActorCommonAniName.die_001.ToString();
			// The clip's own play time is looked up and passed to Play along with the 2.0 value.
			float animationTime1 = _owner._AnimationController.GetClipPlayTime(aniDie);
			_owner._AnimationController.Play(aniDie, 2.0f, animationTime1, WrapMode.Once, false);

			// The shadow is stretched along z (0.03 instead of 0.013) and pushed 0.01 forward
			// while the hero lies down; Leave puts back the 0.013 scale and the origin position.
			_owner._Shadow.transform.localPosition = new Vector3(0f, 0f, 0.01f);
			_owner._Shadow.transform.localScale = new Vector3(0.013f, 1f, 0.03f);
		}

		public override void Update()
		{
		}

		public override void Leave()
		{
			_owner._Shadow.transform.localPosition = new Vector3(0f, 0f, 0f);
			_owner._Shadow.transform.localScale = new Vector3(0.013f, 1f, 0.013f);
		}
	}

	public class Direction_2 : DirectionObject_Base.DirectionBase
	{
		public Direction_2(DirectionObject_Base questDirection) : base(questDirection) { }
		private bool _standUpStarted = false;
		public override void Enter()
		{
			// Cleared on each entry so Update cannot end the direction before this entry's load
			// callback has started the stand-up.
			_standUpStarted = false;
            int pathKey = 550109;
            // Asset 550109 is registered as a player asset and loaded. The rest of the step runs
            // only in the load callback, so nothing happens until loading finishes.
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(pathKey);

			SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(pathKey, () =>
			{
                if (this != null)
                {
                    _owner._ObjectAudioController.SetMute(false);
                    _owner._AnimationController.Play(Constants.ActorCommonAniName.standup_001.FastToString(), 1.0f, WrapMode.Once, false);
                    _standUpStarted = true;

                    // The particle is placed 0.005 below the "Bip001" bone's world position.
                    Transform pelvis = GameUtil.FindTransformByName(_owner.transform, "Bip001");

                    SimpleParticle temp = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(pathKey, "AssetBundleCacheAutoDelete", pelvis.transform.position + new Vector3(0f, -0.005f, 0f), Quaternion.identity);
                    // The particle is parented under the ParticleManager object, not the hero, so
                    // it follows the hero only through the TraceObject below.
                    temp.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;

                    // An existing TraceObject is reused, or one is added. Its offset is the
                    // particle's start position minus the pelvis position, which is (0, -0.005,
                    // 0).
                    TraceObject trace = temp._RootObject.GetComponent<TraceObject>();
                    if (trace == null)
                    {
                        trace = temp._RootObject.AddComponent<TraceObject>();
                    }
                    if (trace != null)
                    {
                        trace.SetOffset(pelvis, temp.transform.position - pelvis.position);
                    }
                }
			});
		}

		public override void Update()
		{
			// Ends the whole direction once no animation is playing; it waits until the callback
			// has started the stand-up.
			if (_standUpStarted && _owner._AnimationController._IsPlaying == false)
			{
				_questDirection.EndDirection();
			}
		}

		/// <summary>
		/// Takes only StartAni animation events, and only for ArcherBase owners, by showing the
		/// attached arrow. Every other message, and this event for owners that are not archers,
		/// falls through to the base handler.
		/// </summary>
		public override bool OnMessage(object sender, BaseEvent evt)
		{
			bool isProcessed = false;

			AnimationEvent aniEvent = evt as AnimationEvent;
			if (aniEvent != null)
			{
				switch(aniEvent._AniEventType)
				{
					case AnimationEventType.StartAni:
						{
							ArcherBase playerBase = _owner as ArcherBase;
							if (playerBase != null) 
							{
								playerBase._AttachedArrow.SetActive(true);
								isProcessed = true;
							}
						}
						break;
				}
			}

			if (isProcessed)
			{
				return isProcessed;
			}

			return base.OnMessage(sender, evt);
		}
	}
}
