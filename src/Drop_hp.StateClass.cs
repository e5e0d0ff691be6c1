/*
 * Moves the HP bubble from waiting on the ground to flying into the player. The wait state counts
 * down a table-driven delay and leaves when that time runs out or the player comes within the
 * item's radius. The direction state then pulls the bubble toward the player over one clip length
 * and hands it to ItemDropManager.Rooting.
 */
using UnityEngine;

#region HpBubbleDrop State
public class HpBubbleDropWaitState : HpBubbleDropStateBase
{
	private const string _clip = "manarecovery_idle";
	private bool _got = false;
	private float _delayTime = 10f;
	public HpBubbleDropWaitState(DropItemBase item)
		: base(item)
	{
	}
	
	public override void Enter()
	{
		base.Enter();
		
		// The table value replaces the 10-second default on every Enter, so each entry restarts
		// the countdown.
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
			// The bubble keeps waiting only while time remains and the player is outside the
			// radius; either condition alone starts the pickup.
			if(_delayTime > 0f &&
			   Vector3.Distance(_item.transform.position, _item._Player.transform.position) >= _item._Radius)
			{
				return;
			}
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

public class HpBubbleDropDirectionState : HpBubbleDropStateBase
{
	private const string _clip = "manarecovery_get";
	
	private float _totalTime;
	private float _totalTimeRatio;
	private float _elapsedTime;
	private Vector3 _start = Vector3.zero;
	public HpBubbleDropDirectionState(DropItemBase item)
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
		// This cached reciprocal turns elapsed time into progress; with the 2-second fallback it
		// is 0.5, so 0.5 s elapsed gives 0.25.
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
		Vector3 toPlayer = _item._Player.transform.position + new Vector3(0f, 0.005f, 0f) - _start;
		// The ease argument runs from 1 at entry to 0 when the clip time is used up, and one minus
		// the eased value scales the offset from _start.
		_item.transform.position = _start + toPlayer * (1f - GameUtil.EaseOutQuart(0f, 1f, 1f - _elapsedTime * _totalTimeRatio));
		
		// Height is ignored here, so the 0.005 vertical lift on the target cannot block the
		// arrival check.
		float dist = Vector3.Distance(new Vector3(_item._Player.transform.position.x, 0f, _item._Player.transform.position.z),
		                              new Vector3(_item.transform.position.x, 0f, _item.transform.position.z));

		if(_elapsedTime >= _totalTime || dist < 0.005f)
			SingletonGameObjectBase<ItemDropManager>.Instance.Rooting(_item, _start, true);
	}
}

#endregion
