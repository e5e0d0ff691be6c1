/*
 * Provides base states for village NPCs. Each state keeps its owning NPC. The idle state replays
 * idle clips whenever the current one ends, while the want-to-talk, talking and direction states
 * have empty hooks for per-NPC subclasses to fill.
 */
using UnityEngine;

//기본
public class VillageNpcStateBase : State<object>
{
	/// <summary>
	/// Derived states reach the NPC's animation and interaction controllers through this reference.
	/// </summary>
	protected VillageNpcBase _owner;
	public VillageNpcStateBase(VillageNpcBase owner)
	{
		_owner = owner;
	}
}
public class VillageNpcGlobalState : VillageNpcStateBase
{
	public VillageNpcGlobalState(VillageNpcBase owner) : base(owner)
	{
	}
}
public class VillageNpcIdleState : VillageNpcStateBase
{
	public VillageNpcIdleState(VillageNpcBase owner) : base(owner)
	{
	}
	public override void Enter()
	{
		// Starts idle_001 once. Update takes over when that clip stops playing.
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Once, false);
	}
	public override void Update()
	{
		// The next clip is chosen only when a controller exists and nothing is playing, so a clip
		// is never cut short.
		if (null != _owner._AnimationController && false == _owner._AnimationController._IsPlaying)
		{
			// The integer Random.Range excludes its upper bound. Values 0 to 8 (9 of 11) play
			// idle_001 and values 9 to 10 (2 of 11) play idle_002.
			int iRandomIdle = Random.Range(0, 11); //0 ~ 10
			if (iRandomIdle < 9)
			{
				_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Once, false);
			}
			else
			{
				_owner._AnimationController.Play(EnumHelper.FastToString(Constants.ActorCommonAniName.idle_002), WrapMode.Once, false);
			}
		}
	}
}
public class VillageNpcWantToTalkState : VillageNpcStateBase
{
	public VillageNpcWantToTalkState(VillageNpcBase owner) : base(owner)
	{
	}
	public override void Enter()
	{
	}
	public override void Leave()
	{
	}
}
public class VillageNpcTalkingState : VillageNpcStateBase
{
	public VillageNpcTalkingState(VillageNpcBase owner) : base(owner)
	{
	}
	public override void Enter()
	{
	}
	public override void Leave()
	{
	}
}
public class VillageNpcDirectionState : VillageNpcStateBase
{
	public VillageNpcDirectionState(VillageNpcBase owner) : base(owner)
	{
	}
}
