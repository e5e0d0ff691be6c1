using UnityEngine;

/// <summary>
/// A drop lying in the field (gold, hero coin, bubbles, powder, items): its kind, code and amount,
/// its model, and a state machine (rise, wait, fly to the hero) that hands it to ItemDropManager
/// once the hero picks it up. The kinds give the model and the states.
/// </summary>
public class DropItemBase : MonoBehaviour
{
	public global::Drop.DropType _Type { get; protected set; }
	public int _Code { get; protected set; }
	public int _Amount { get; protected set; }
	/// <summary>The hero's actor, who picks drops up.</summary>
	public Player _Player { get; protected set; }
	/// <summary>The drop's model.</summary>
	public GameObject _DropItem { get; protected set; }
	/// <summary>How near the hero must come to pick the drop up.</summary>
	public float _Radius = 0.005f;

	protected StateMachine<Constants.DropItemState, DropItemBase> _stateMachine = new StateMachine<Constants.DropItemState, DropItemBase>();

	public void Initialize(global::Drop.DropType type, int code, Vector3 position, int amount)
	{
		_Type = type;
		_Code = code;
		_Amount = amount;
		transform.position = position;

		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		_Player = hero != null ? hero._ActorRoot : null;

		_Init();

		int pathKey = GetModelPathKey();
		_DropItem = pathKey > 0 ? SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, true) as GameObject : null;
		if (_DropItem == null)
			_DropItem = new GameObject("DropModel");
		_DropItem.transform.parent = transform;
		_DropItem.transform.localPosition = Vector3.zero;

		InitStates();
	}

	public void ChangeState(Constants.DropItemState state)
	{
		_stateMachine.ChangeState(state);
	}

	protected virtual void _Init() { }

	protected virtual int GetModelPathKey()
	{
		return 0;
	}

	/// <summary>
	/// A plain drop waits for the hero and then flies to him.
	/// </summary>
	protected virtual void InitStates()
	{
		_stateMachine.AddState(Constants.DropItemState.Wait, new DropItemWaitState(this));
		_stateMachine.AddState(Constants.DropItemState.Direction, new DropItemDirectionState(this));
		_stateMachine.ChangeState(Constants.DropItemState.Wait);
	}

	protected virtual void Update()
	{
		_stateMachine.Update();
	}
}
