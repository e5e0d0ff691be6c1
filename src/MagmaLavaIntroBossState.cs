/*
 * Plays the boss intro. Enter hides the hole stone and plays start_002 if the clip exists,
 * otherwise start_001, setting how long the hole stays hidden. Update counts that delay down and
 * then re-shows the hole at the monster's position. Once the intro clip stops, Update switches to
 * the looping idle clip and drops any start effect. Leave shows the hole again and resets _state
 * to Ready.
 */
using UnityEngine;
using Constants;
using Dragon.CommonModel;

public class MagmaLavaIntroBossState : BaseMonsterState
{
	public enum DirectionState
	{
		Ready,
		Play,
		End,
	}

	protected SimpleEffect _startEffect;
	protected float _delayTime = 3.1F;

	protected bool _endStartDirection;
	DirectionState _state;

	public MagmaLavaIntroBossState (MonsterRootBase owner) : base(owner)
	{
	}

	/// <summary>
	/// The stone is moved to the owner's current position before being toggled, so it appears under
	/// the monster wherever the monster now stands.
	/// </summary>
	protected void ActiveHole (bool onoff)
	{
		MagmaLava _magmaLava = _owner as MagmaLava;
		if (_magmaLava != null && _magmaLava._hole_stone != null) {
			_magmaLava._hole_stone.transform.position = _owner.transform.position;
			_magmaLava._hole_stone._RootObject.SetActive (onoff);
		} else {
			ObdeniaMagmaLava _obdeniaMagma = _owner as ObdeniaMagmaLava;
			if (_obdeniaMagma != null && _obdeniaMagma._hole_stone != null) {
				_obdeniaMagma._hole_stone.transform.position = _owner.transform.position;
				_obdeniaMagma._hole_stone._RootObject.SetActive (onoff);
			}
		}
	}

	public override void Enter ()
	{
		base.Enter ();

		ActiveHole (false);

		string _animName = Constants.ActorCommonAniName.start_002.FastToString ();
		if (_owner._AnimationController.IsHaveClip (_animName)) {
			// With start_002 the hole reappears about 3.1 s after Enter; the start_001 fallback
			// shows it after about 0.1 s.
			_delayTime = 3.1F;
			_owner._AnimationController.Play (_animName, WrapMode.ClampForever, false);
		} else {
			_delayTime = 0.1F;
			_owner._AnimationController.Play (Constants.ActorCommonAniName.start_001.FastToString (), WrapMode.ClampForever, false);
		}
		_state = DirectionState.Play;
	}

	public override void Update ()
	{
		base.Update ();
		// Once _delayTime reaches zero or below, this block is skipped, so ActiveHole(true) fires
		// only on the frame the countdown crosses zero.
		if (_delayTime > 0) {
			_delayTime -= Time.deltaTime;
			if (_delayTime <= 0) {
				ActiveHole (true);
			}
		}

		// Once the intro clip ends the idle clip is started a single time and _state moves to End.
		if (_state == DirectionState.Play && !_owner._AnimationController._IsPlaying) {
			_endStartDirection = true;
			_state = DirectionState.End;

			string _animName = _owner.GetIdleAnimationName ();
			_owner._AnimationController.Play (_animName, WrapMode.Loop, false);

			if (_startEffect != null) {
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode ());
				_startEffect = null;
			}
		}
	}

	public override void Leave ()
	{
		base.Leave ();

		// The hole is shown again here as well, which covers leaving the state before the
		// countdown has finished.
		ActiveHole (true);
		_state = DirectionState.Ready;
		if (_startEffect != null) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect (_startEffect.GetHashCode ());
			_startEffect = null;
		}
	}
}
