/*
 * Drives a network puppet player from received actions. Init seeds the previous and current act
 * from the owner's pose, and Play swaps in a new act and changes the owner's state. The movement
 * helpers turn a target into per-frame steps scaled by run speed and play speed.
 * P2PPuppetPlayerStateBase gives state-machine states access to the handler.
 */
using UnityEngine;

//=============================================================
//====== P2Pパペット　ステートハンドラ
//=============================================================
public class P2PPuppetStateHandler
{
	public const float DistanseCheckValue = 0.001f;

	public P2PPuppetStateHandler()
	{
		_PlaySpeed = 1f;
	}

	public Player _Owner{ get; protected set; }
	public float _PlaySpeed{ get; protected set; }
	public P2PPuppetAct _PrevAct{ get; protected set; }
	public P2PPuppetAct _CurAct{ get; protected set; }
	public bool IsChangeTransform{get;set;}

	public void Init(Player owner)
	{
		_Owner = owner;
		P2PPuppetAct tmpAct = new P2PPuppetAct();
		tmpAct._changeStateTime = Time.realtimeSinceStartup;
		tmpAct._position = _Owner.transform.position;
		tmpAct._direction = _Owner.transform.forward;
		tmpAct._state = Constants.ObjectState.ActorIdle;
		// Both fields point to the same act, so the first Play sees an idle previous state.
		_PrevAct = _CurAct = tmpAct;

		FieldPlayManager.Instance.InitAutoPlayPathList(_Owner);
	}

	public void PlayIdle()
	{
		P2PPuppetAct tmpAct = new P2PPuppetAct();
		tmpAct._direction = _Owner.transform.forward;
		tmpAct._position = _Owner.transform.position;
		tmpAct._state = Constants.ObjectState.ActorIdle;
		Play(tmpAct);
	}

	/// <summary>
	/// Returns with both acts unchanged when the owner or its move or animation controller is
	/// missing, and play speed resets to 1 for each act. Run followed by run changes no state, so
	/// only the target position moves on. Attack followed by attack re-enters the state with both
	/// flags false. Every other pair calls ChangeState with true.
	/// </summary>
	public void Play(P2PPuppetAct act)
	{
		if(_Owner == null) {
			return;
		}

		if(_Owner._MoveController == null) {
			return;
		}

		if(_Owner._AnimationController == null) {
			return;
		}

		_PrevAct = _CurAct;
		_CurAct = act;
		_CurAct._changeStateTime = Time.realtimeSinceStartup;
		SetSpeed(1.0f);

		switch(_PrevAct._state) {
		case Constants.ObjectState.ActorRun: // 走りながらの通常攻撃などは処理分けする。
			if(_CurAct._state == Constants.ObjectState.ActorRun) {
				return;
			}
			break;
		case Constants.ObjectState.ActorAttack: // 走りながらの通常攻撃などは処理分けする。
			if(_CurAct._state == Constants.ObjectState.ActorAttack) {
				_Owner.ChangeState(_CurAct._state, false, false);
				return;
			}
			break;
		}
		_Owner.ChangeState(_CurAct._state, true);
	}

	public void SetSmoothMove(params object[] args)
	{
		P2PEvent networkEvent = new P2PEvent(P2PEventType.SmoothMove, new System.Collections.Generic.List<object>(args));
		_Owner._StateMachine.OnMessage(this, networkEvent);
	}

	public void SetOwnerDirection(Vector3 direction)
	{
		_Owner.transform.forward = direction; // 移動取得のための方向はここで決定しない。
	}

	public void SetSpeed(float speed)
	{
		_PlaySpeed = speed;
	}

	public Vector3 GetMovement(Vector3 direction) // 決定された方向ができたら
	{
		float distance = (_CurAct._position - _Owner.transform.position).magnitude;
		if(distance <= DistanseCheckValue) { // 現在位置に対し目的地の距離がないなら　距離未計算移動という状態
			return new Vector3(0.0f, 0.0f, 0.0f);
		}

		Vector3 movement = new Vector3(0.0f, 0.0f, 0.0f);
		// Snaps to the target when it is within one frame's step. For example, run speed 5, delta
		// 0.02 s and speed 1 give a step of 0.1, so a 0.06 gap returns the exact 0.06 offset.
		// Farther targets move one corrected step along direction.
		if(distance < _Owner._RunSpeed * Time.deltaTime * _PlaySpeed) { // 到着するかどうかマッチング
			movement = _CurAct._position - _Owner.transform.position; // この場合は補正なし。
		} else {
			movement = GameUtil.CorrectMoveDelta(direction * _Owner._RunSpeed * Time.deltaTime * _PlaySpeed, 0.5f);
		}

		return movement;
	}

	public Vector3 GetMovement(Vector3 target, Vector3 direction) // 決定された位置の方向ができたら
	{
		float distance = (target - _Owner.transform.position).magnitude;
		if(distance <= DistanseCheckValue) { // 現在位置に対し目的地の距離がないなら　距離未計算移動という状態
			return new Vector3(0.0f, 0.0f, 0.0f);
		}

		Vector3 movement = new Vector3(0.0f, 0.0f, 0.0f);
		if(distance < _Owner._RunSpeed * Time.deltaTime * _PlaySpeed) { // 到着するかどうかマッチング
			movement = target - _Owner.transform.position; // この場合は補正なし。
		} else {
			movement = GameUtil.CorrectMoveDelta(direction * _Owner._RunSpeed * Time.deltaTime * _PlaySpeed, 0.5f);
		}

		return movement;
	}


	public Vector3 GetDirection(Vector3 direction)
	{
		// A purely vertical direction flattens to zero, and Unity normalizes it to zero.
		direction.y = 0.0f; // Y軸は０として扱う。
		return direction.normalized;
	}
}


//=============================================================
//====== P2Pパペット　プレイヤー特化ベース　ステートマシン用ベース
//=============================================================
public class P2PPuppetPlayerStateBase : State<System.Object>
{
	protected P2PPuppetStateHandler _handler;

	/// <summary>
	/// Keeps the handler only when its owner is a player, and otherwise _handler stays null. The
	/// handler must already have an owner from Init.
	/// </summary>
	public P2PPuppetPlayerStateBase(P2PPuppetStateHandler handler)
	{
		if(handler != null && handler._Owner.IsPlayer()) {
			_handler = handler;
		}
	}
}
