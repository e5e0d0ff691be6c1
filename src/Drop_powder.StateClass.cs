/*
 * Animates a powder drop from spawn, through waiting, to collection. All three states share the
 * Animation component that the base class finds, or adds, on the drop model. Wait attaches a
 * looping effect and removes it on Leave. It hands over to Direction after a table-driven delay or
 * when the player comes within the item's radius. Direction eases the drop toward the player over
 * the clip's length and passes it to ItemDropManager.Rooting.
 */
using UnityEngine;

#region State Class
public class PowderDropStateBase : State<DropItemBase>
{
	protected DropItemBase _dropItemShell = null;
	protected Animation _aniComponent = null;


	public PowderDropStateBase(DropItemBase dropItemShell)
	{
		if (dropItemShell != null)
		{
			_dropItemShell = dropItemShell;
			// When the model has no Animation, one is added, so _aniComponent is non-null whenever
			// a shell was given.
			_aniComponent = _dropItemShell._DropItem.GetComponent<Animation>();

			if (_aniComponent == null)
			{
				_aniComponent = _dropItemShell._DropItem.gameObject.AddComponent<Animation>();
			}
		}
	}
}

/// <summary>
/// Powder Drop 위로 나왔을 때의 함수.
/// </summary>
public class PowderDropUpState : PowderDropStateBase
{
	string _clipName = null;

	public PowderDropUpState(DropItemBase dropItemShell)
		: base(dropItemShell)
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		// The clip name is set in Enter, so Update compares against it only after the state has
		// been entered.
		_clipName = "fairy_spawn_001";
		AnimationClip clip = _aniComponent.GetClip(_clipName);
		clip.wrapMode = WrapMode.Once;
		_aniComponent.Play(_clipName);
	}
	
	public override void Update()
	{
		base.Update();
		// IsPlaying turns false once the Once-mode clip ends, and the state then moves to Wait.
		if (_aniComponent != null && _aniComponent.IsPlaying(_clipName) == false)
		{
			_dropItemShell.ChangeState(Constants.DropItemState.Wait);
		}
	}
}

/// <summary>
/// Powder Drop 대기 하고 있을 때의 처리.
/// </summary>
public class PowderDropWaitState : PowderDropStateBase
{
	
	//지우기 직전에 자신이 spawn 시킨 받아들이는 파티클 Object를 기억
	private GameObject _powderEffect = null;

	bool _bGot = false;
	string _clipName = null;
	private float _delayTime = 10f;
	
	public PowderDropWaitState(DropItemBase dropItemShell)
		: base(dropItemShell)
	{
	}
	
	public override void Enter()
	{
		base.Enter();

		// This overwrites the 10-second default each time the state is entered.
		_delayTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800192002, "value");

		//파우다가 판 상태로 있을 때부터 나타나는 이펙트 호출.
		int pathKey = 566901;
		// The effect is loaded by path key and only attached if the load returns a GameObject.
		GameObject wakkalist = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, true) as GameObject;
		if(wakkalist != null)
		{
			// World rotation and local scale are saved before reparenting and restored after it,
			// so that only the position is snapped to the model's origin.
			Quaternion q = wakkalist.transform.rotation;
			Vector3 s = wakkalist.transform.localScale;
			wakkalist.transform.parent = _dropItemShell._DropItem.transform;
			wakkalist.transform.localPosition = new Vector3(0f, 0f, 0f);
			wakkalist.transform.rotation = q;
			wakkalist.transform.localScale = s;
			// The reference is kept so that Leave can destroy this one instance.
			_powderEffect = wakkalist;
		}

		_clipName = "fairy_idle_001";
		AnimationClip clip = _aniComponent.GetClip(_clipName);
		clip.wrapMode = WrapMode.Loop;
		_aniComponent.Play(_clipName);

	}
	
	public override void Update()
	{
		base.Update();

		if (_dropItemShell._Player == null)
		{
			return;
		}

		if (_bGot == false)
		{
			bool bGo = false;
			_delayTime -= Time.deltaTime;
			// Each of the two triggers sets bGo by itself: the countdown reaching zero, or the
			// player standing closer than _Radius.
			if (bGo == false && _delayTime <= 0f)
			{
				bGo = true;
			}

			if (bGo == false && (Vector3.Distance(_dropItemShell.transform.position, _dropItemShell._Player.transform.position) < _dropItemShell._Radius))
			{
				bGo = true;
			}

			if (bGo)
			{
				// The flag stops this block after the first trigger.
				_bGot = true;
				_dropItemShell.ChangeState(Constants.DropItemState.Direction);
			}
		}
	}

	public override void Leave()
	{
		base.Leave();
		
		if (_powderEffect != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_powderEffect, 0f);
		}
	}
}

/// <summary>
/// Powder Drop 방향 전환 처리.
/// </summary>
public class PowderDropDirectionState : PowderDropStateBase
{
	private float _totalTime = 0f;
	private float _totalTimeRatio = 0f;
	private float _elapsedTime = 0f;
	string _clipName = null;
	Vector3 _startPos = new Vector3(0f, 0f, 0f);

	public PowderDropDirectionState(DropItemBase dropItemShell)
		: base(dropItemShell)
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		_clipName = "fairy_get_001";
		AnimationClip clip = _aniComponent.GetClip(_clipName);
		clip.wrapMode = WrapMode.Once;
		// The flight lasts exactly the get clip's length, and the ratio converts elapsed seconds
		// into a 0..1 progress fraction.
		_totalTime = clip.length;
		_totalTimeRatio = 1f / _totalTime;
		_startPos = _dropItemShell.transform.position;

		_aniComponent.Play(_clipName);
	}
	
	public override void Update()
	{
		base.Update();
		
		_elapsedTime += Time.deltaTime;
		// Clamping keeps the ease argument from going below zero on the last frame.
		if(_elapsedTime > _totalTime)
		{
			_elapsedTime = _totalTime;
		}
		// Progress is one minus the eased value of the remaining fraction, applied to the offset
		// from the start to a point 0.005 above the player.
		Vector3 dir = (_dropItemShell._Player.transform.position + new Vector3(0f, 0.005f, 0f) - _startPos) * (1f - GameUtil.EaseOutQuart(0f, 1f, 1f - _elapsedTime * _totalTimeRatio));
		_dropItemShell.transform.position = _startPos + dir;
		
		float dist = Vector3.Distance(new Vector3(_dropItemShell._Player.transform.position.x, 0f, _dropItemShell._Player.transform.position.z),
		                              new Vector3(_dropItemShell.transform.position.x, 0f, _dropItemShell.transform.position.z));

		//일정 거리까지 도착하면 드랍 아이템의 본체 파괴.
		if(_elapsedTime >= _totalTime || dist < 0.005f)
		{
			// _startPos goes to the manager together with the shell.
			SingletonGameObjectBase<ItemDropManager>.Instance.Rooting(_dropItemShell, _startPos, true);
		}


		return;
	}
}

#endregion
