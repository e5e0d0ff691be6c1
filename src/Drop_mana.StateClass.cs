/*
 * Runs the mana bubble drop through three states: spawn, wait and direction. The spawn state plays
 * its clip and makes the shadow, then moves to Wait once the clip stops. Wait leaves on a
 * table-driven timeout or when the player is near. Direction eases the bubble onto the player and
 * calls ItemDropManager.Rooting. Each state reaches the next only through the item's ChangeState.
 */
using UnityEngine;

#region ManaBubbleDrop State
public class ManaBubbleDropStateBase : State<DropItemBase>
{
	protected ManaBubbleDropItem _item;
	protected Animation _ani;
	
	/// <summary>
	/// A null item leaves both fields null; otherwise the item is cast to ManaBubbleDropItem, and
	/// the Animation is read from its model object.
	/// </summary>
	public ManaBubbleDropStateBase(DropItemBase item)
	{
		if(item != null)
		{
			_item = item as ManaBubbleDropItem;
			_ani = _item._DropItem.GetComponent<Animation>();
		}
	}
}

public class ManaBubbleDropUpState : ManaBubbleDropStateBase
{
	private const string _clip = "manarecovery_spawn";
	private const string _particle = "glow_loop";
	public ManaBubbleDropUpState(DropItemBase item)
		: base(item)
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		
		if(_ani != null)
		{
			AnimationClip clip = _ani.GetClip(_clip);
			clip.wrapMode = WrapMode.Once;
			_ani.Play(_clip);
		}

		//MagicEffect에서 발동 시키는 애니메이션이 먼저 재생되어 버려서 투명도 설정.
		Transform t = _item.transform.GetChild(0);
		if(t == null)	return;

		// The glow particle is found by name under the first child, and its colour is set to
		// opaque white.
		Transform par = t.transform.FindChild(_particle);
		if(par == null)	return;

		par.gameObject.renderer.material.color = Color.white;

		// The early returns above also skip this call, so a bubble without the glow child gets no
		// shadow; Wait's Leave destroys the shadow again.
		_item.CreateShadow();
	}
	
	public override void Update()
	{
		base.Update();
		
		// The move to Wait is tied to the spawn clip and is checked only when an Animation
		// component exists.
		if(_ani != null && !_ani.IsPlaying(_clip))
		{
			_item.ChangeState(Constants.DropItemState.Wait);
		}
	}
}

public class ManaBubbleDropWaitState : ManaBubbleDropStateBase
{
	private const string _clip = "manarecovery_idle";
	private bool _got = false;
	private float _delayTime = 10f;
	public ManaBubbleDropWaitState(DropItemBase item)
		: base(item)
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		
		_delayTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800192002, "value");
		
		if(_ani != null)
		{
			AnimationClip clip = _ani.GetClip(_clip);
			clip.wrapMode = WrapMode.Loop;
			_ani.Play(_clip);
		}
	}
	
	public override void Update()
	{
		base.Update();
		
		if(_item._Player == null)
		{
			return;
		}
		if(!_got)
		{
			_delayTime -= Time.deltaTime;
			if(_delayTime > 0f && Vector3.Distance(_item.transform.position, _item._Player.transform.position) >= _item._Radius)
			{
				return;
			}
			// Setting the flag first means ChangeState is requested only once even if this state
			// stays active.
			_got = true;
			_item.ChangeState(Constants.DropItemState.Direction);
		}
	}

	public override void Leave()
	{
		base.Leave();
		_item.DestroyShadow();
	}
}

public class ManaBubbleDropDirectionState : ManaBubbleDropStateBase
{
	private const string _clip = "manarecovery_get";
	
	private float _totalTime;
	private float _totalTimeRatio;
	private float _elapsedTime;
	private Vector3 _start = Vector3.zero;
	public ManaBubbleDropDirectionState(DropItemBase item)
		: base(item)
	{
	}
	
	public override void Enter()
	{
		base.Enter();

		if(_ani != null)
		{
			AnimationClip clip = _ani.GetClip(_clip);
			clip.wrapMode = WrapMode.Once;
			_totalTime = clip.length;
			_ani.Play(_clip);
		}
		else
		{
			_totalTime = 2f;
		}
		_totalTimeRatio = 1f / _totalTime;
		_start = _item.transform.position;
	}
	
	public override void Update()
	{
		base.Update();
		
		_elapsedTime += Time.deltaTime;
		if(_totalTime < _elapsedTime)
		{
			_elapsedTime = _totalTime;
		}
		// Scaling by a uniform vector is the same as multiplying by the factor: at half progress
		// the bubble sits at _start plus that fraction of the offset to the player.
		Vector3 dir = Vector3.Scale(_item._Player.transform.position + new Vector3(0f, 0.005f, 0f) - _start, (1f - GameUtil.EaseOutQuart(0, 1, (1f - _elapsedTime * _totalTimeRatio))) * Vector3.one);
		_item.transform.position = _start + dir;
		
		// The comparison is made on the ground plane, so the 0.005 lift on the target does not
		// block arrival.
		float dist = Vector3.Distance(new Vector3(_item._Player.transform.position.x, 0, _item._Player.transform.position.z),
		                                          new Vector3(_item.transform.position.x, 0, _item.transform.position.z));

		if(_elapsedTime >= _totalTime || dist < 0.005f)
			SingletonGameObjectBase<ItemDropManager>.Instance.Rooting(_item, _start, true);
	}
}

#endregion
