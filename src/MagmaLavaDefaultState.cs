/*
 * Defines the MagmaLava monster's states. Most classes subclass the generic monster states and
 * only pass the owner through, while the attack-delay state turns off trace movement. The die
 * state spawns a "die" effect once and runs a small Animation, Wait, Delete loop. When the death
 * clip stops, it disables navigation, destroys the actor, strips components, moves to Wait, and
 * deletes the hole-stone effect held by either a MagmaLava or an ObdeniaMagmaLava owner.
 */
using UnityEngine;
using Constants;
using OBTARIX;

public class MagmaLavaAttackDelayState : MonsterAttackDelayState
{
	public MagmaLavaAttackDelayState (MonsterRootBase owner) : base(owner)
	{
		// Cleared here so the inherited attack-delay behaviour runs with trace movement off for
		// this monster.
		_isTraceMove = false;
	}
}

public class MagmaLavaDamagedState : MonsterDamagedState
{
	public MagmaLavaDamagedState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class MagmaLavaKnockBackState : MonsterKnockBackState
{
	public MagmaLavaKnockBackState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class MagmaLavaStunState : MonsterStunState
{
	public MagmaLavaStunState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class MagmaLavaReturnToSpawnPosState : MonsterReturnToSpawnPosState
{
	public MagmaLavaReturnToSpawnPosState (MonsterRootBase owner) : base(owner)
	{
	}
}

public class MagmaLavaDieState : MonsterDieState
{
	public MagmaLavaDieState (MonsterRootBase owner) : base(owner)
	{
	}

	public override void Enter ()
	{
		base.Enter ();
		// The effect is created only if base Enter left _dieEff null, so entering again does not
		// spawn a second die effect.
		if (_dieEff == null) {
			_dieEff = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect (_owner.GetEffectPathKey ("die"), "AssetBundleCacheAutoDelete", _owner.transform);
			// Reparenting to the effect manager's object means the effect no longer follows the
			// owner's transform.
			_dieEff.SetParent (SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform);
		}
	}

	public override void Update ()
	{
		switch (_state) {
		case State.Animation:
			UpdateAnimation ();
			break;
		case State.Wait:
			UpdateWait ();
			break;
		case State.Delete:
			UpdateDelete ();
			break;
		}
	}

	protected override void UpdateAnimation ()
	{
		// _isDied latches on the first frame the clip has stopped, so the teardown below runs
		// once.
		if (_isDied) {
			return;
		}

		if (!_owner._AnimationController._IsPlaying) {
			_isDied = true;
			_owner._NavAgentController.enabled = false;

			DestroyActor ();

			_owner.DelComponents ();
			_state = State.Wait;

			// The hole stone may live on either owner type. A failed cast yields null, so the else
			// branch handles ObdeniaMagmaLava and also a MagmaLava whose stone is already null.
			MagmaLava _magmaLava = _owner as MagmaLava;
			if (_magmaLava != null && _magmaLava._hole_stone != null) {
				if (_magmaLava._hole_stone != null) {
					SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_magmaLava._hole_stone.GetHashCode ());
					_magmaLava._hole_stone = null;
				}
			} else {
				ObdeniaMagmaLava _obdeniaMagma = _owner as ObdeniaMagmaLava;
				if (_obdeniaMagma != null && _obdeniaMagma._hole_stone != null && _obdeniaMagma._hole_stone != null) {
					SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_obdeniaMagma._hole_stone.GetHashCode ());
					_obdeniaMagma._hole_stone = null;	
				}
			}
		}
	}
}
