/*
 * Runs the death of a poison mandrake monster in one of two ways. Elite monsters, or ones given no
 * buff events through SetActionValue, play a plain death animation and leave per-frame work to the
 * base state. The others stop, play die_001, register the death, drop rewards and spawn a die
 * effect; Update then waits for playback to stop, hides the body and moves to the Effect stage,
 * which waits for the EndAni message before cleaning up and destroying the object. An Attack
 * animation event hands copies of the buff events to the owner and the object manager.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;


//독달래
public class PoisonMandrakeDieState : MonsterDieState
{
	/// <summary>
	/// Stages of the explosion death: Animation until the die clip stops playing, then Effect until
	/// the end message arrives.
	/// </summary>
	public enum State
	{
		Animation,
		Effect,
	}
	protected State _ownState = State.Animation;
	protected bool _isAniEnd = false;

	protected SimpleEffect _dieEffect = null;

	/// <summary>
	/// Starts empty, so without a SetActionValue call the plain death path is used.
	/// </summary>
	protected List<BuffEvent> _BuffEvents = new List<BuffEvent>();

	public PoisonMandrakeDieState(MonsterRootBase owner) : base( owner )
	{ }

	private bool _isElite = false;

	/// <summary>
	/// Set when Enter already dropped items, so UpdateEffect does not drop them a second time.
	/// </summary>
	private bool _isRewarded = false;

	/// <summary>
	/// Keeps only arguments that are a List&lt;BuffEvent&gt;; with several, the last one wins, and
	/// other types are ignored.
	/// </summary>
	public override void SetActionValue( params object[] args )
	{
		foreach ( var item in args ) {
			if ( item is List<BuffEvent> ) {
				_BuffEvents = (List<BuffEvent>)item;
			}
		}
	}

	public override void Enter()
	{
		// In boss relay mode the relay manager is told of the death before either path runs.
		if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay ) {
			SingletonGameObjectBase<ModeBossRelayManager>.Instance.DieMonster( _owner );
		}

		// Elite status is read from the owner's flags each time the state is entered.
		_isElite = GameUtil.IsMarked( (int)_owner._ExistType, (int)Constants.ActorExistType.Elite );

		//	기본 몬스터 처럼
		if ( _isElite || null == _BuffEvents || 0 >= _BuffEvents.Count ) {
			DieNotExplosion();
		}
		else {
			//  장판기에 대한 자기처리
			foreach ( Buff item in _owner.GetBuffs( 330130010 ) ) {
				//  죽으면 사라지게
				item._IsFinished = true;
			}

			_ownState = State.Animation;
			// 종료 했으니 멈춰라
			_owner._MoveController.Stop();
			// Both regular movement and any outside-force movement are stopped.
			_owner._MoveController.StopOutsideForceMoveID();

			_owner._AnimationController.Play(
					EnumHelper.FastToString( Constants.ActorCommonAniName.die_001 ),
					WrapMode.Once );

			// Death
			SingletonGameObjectBase<ObjectManager>.Instance.DieObject( _owner._UniqueCode );
			_owner.DestroyHpBar();

			// 아이템드랍
			if ( _owner._IsMinion == false ) {
				// Rewards go only to non-minions in Field scenes; hard mode grants Paragon
				// experience, otherwise Normal.
				if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ) {
					_isRewarded = true;
					SingletonGameObjectBase<ItemDropManager>.Instance.Drop( _owner, Drop.DropOption.All );
					if ( SingletonGameObjectBase<StageManager>.Instance._IsHardMode )
						SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( _owner, LevelType.Paragon );
					else
						SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( _owner, LevelType.Normal );
				}
			}

			SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro( _owner );

			// Created once per state object and parented to the owner until UpdateAnimation moves
			// it.
			if ( null == _dieEffect ) {
				_dieEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
						_owner.GetEffectPathKey("die"),
						"AssetBundleCacheAutoDelete",
						_owner.transform );

				_dieEffect.SetOwner( _owner );
			}
		}
	}

	// 죽는 몬스터
	private void DieNotExplosion()
	{
		// The plain death uses die_002 and removes the elite and additional effects before the
		// base DieProcess runs.
		_owner._AnimationController.Play(
				EnumHelper.FastToString( Constants.ActorCommonAniName.die_002 ),
				WrapMode.Once );

		if ( null != _owner._eliteEffect ) {
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _owner._eliteEffect.GetHashCode() );
			_owner._eliteEffect = null;
		}

		if ( _owner._additoryEffects != null ) {
			var len = _owner._additoryEffects.Count;
			for ( var i = 0; i < len; i++ ) {
				SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect( _owner._additoryEffects[i].GetHashCode() );
			}
			_owner._additoryEffects.Clear();
		}

		DieProcess();

		_dmgSocket = GameUtil.FindTransformByName( _owner.transform, "socket_damage" );
	}

	/// <summary>
	/// Polled each frame until the animation controller stops playing.
	/// </summary>
	protected void UpdateAnimation()
	{
		// 애니 끝
		if ( _owner._AnimationController._IsPlaying == false ) {
			if ( null != _dieEffect ) {
				// Moved under the effect manager, since in Unity destroying the body would also
				// destroy a child effect.
				_dieEffect.SetParent( SingletonGameObjectBase<EffectManager>.Instance.gameObject.transform );
			}
			// 외형변경
			_owner._PartsController.SetVisible( false );

			if ( _owner._NavAgentController != null ) {
				_owner._NavAgentController.radius = 0;
				_owner._NavAgentController.enabled = false;
			}

			// 변경
			_ownState = State.Effect;
		}
	}

	protected void UpdateEffect()
	{
		// _isAniEnd is set only by the EndAni message in OnMessage, so this stage can keep waiting
		// after playback has stopped.
		if ( _isAniEnd ) {
			// 이펙트 삭제
			SingletonGameObjectBase<EffectManager>.Instance.RemoveEffect( _dieEffect.GetHashCode() );

			// The effect leaves the manager's tracking and destroys itself one second later.
			DestroySelfByTime destroyTime = _dieEffect._RootObject.AddComponent<DestroySelfByTime>();
			destroyTime.lifeTime = 1f;

			if ( _owner._IsMinion == false && !_isRewarded ) {
				if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ) {
					SingletonGameObjectBase<ItemDropManager>.Instance.Drop( _owner, Drop.DropOption.All );
					if ( SingletonGameObjectBase<StageManager>.Instance._IsHardMode )
						SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( _owner, LevelType.Paragon );
					else
						SingletonGameObjectBase<CharacterManager>.Instance._Hero.AddDelayUpdateExp( _owner, LevelType.Normal );
				}
			}

			// 이거 거르면 사라진다.
			_isDied = true;
			SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject( _owner._UniqueCode );
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject( _owner.gameObject );
		}
	}

	public override void Update()
	{
		// The same test as in Enter picks the path; once _isDied is set the explosion path does
		// nothing more.
		if ( _isElite || null == _BuffEvents || 0 >= _BuffEvents.Count ) {
			base.Update();
		}
		else {
			if ( _isDied ) {
				return;
			}

			switch ( _ownState ) {
			case State.Animation:
				UpdateAnimation();
				break;

			case State.Effect:
				UpdateEffect();
				break;
			}
		}
	}

	/// <summary>
	/// Buff events are consumed here so the base state never handles them; anything not handled
	/// falls through to the base.
	/// </summary>
	public override bool OnMessage( object senderObj, BaseEvent evt )
	{
		bool isProccess = false;

		switch ( evt._commonEventType ) {
		case CommonEventType.BuffEvent:
			isProccess = true;
			break;

		case CommonEventType.AnimationEvent:
			AnimationEvent aniEvt = evt as AnimationEvent;

			if ( null != aniEvt ) {
				switch ( aniEvt._AniEventType ) {
				case AnimationEventType.EndAni:
					_isAniEnd = true;
					isProccess = true;
					break;

				case AnimationEventType.Attack:
					// A fresh copy goes out on each Attack event, so the stored _BuffEvents list
					// itself is never handed out.
					var cloneList = GameUtil.CloneBuffList( _BuffEvents );
					_owner.SetSendBuffEvents( cloneList );
					SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs( cloneList );
					isProccess = true;
					break;
				}
			}
			break;
		}

		if ( isProccess ) {
			return true;
		}

		return base.OnMessage( senderObj, evt );
	}
}
