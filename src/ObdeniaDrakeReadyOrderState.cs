/*
 * Ready-order state for the Drake. A dead owner goes straight to ActorDie. Otherwise it shows the
 * shadow and elite effect that were hidden at mesh setup, then loops idle_001.
 */
using UnityEngine;

/// <summary>
/// 관전 네트워크 타입의 아이들 이벤트 상태
/// </summary>
public class ObdeniaDrakeReadyOrderState : ObdeniaMonsterReadyOrderState
{
	public ObdeniaDrakeReadyOrderState(MonsterRootBase owner) : base(owner)
	{
		
	}
	
	public override void Enter()
    {
		// Dying takes priority, so the shadow, effect and idle animation are never turned on for a
		// dead owner.
		if(_owner._IsDie == true)
		{
			_owner.ChangeState(Constants.ObjectState.ActorDie);
			return;
		}
		
		if(null != _owner._Shadow)
		{
        	_owner._Shadow.SetActive(true);
		}
		
        if(null != _owner._eliteEffect)
        {
            _owner._eliteEffect._RootObject.SetActive(true);
        }
		
		_owner._AnimationController.Play(EnumHelper.FastToString<Constants.ActorCommonAniName>(Constants.ActorCommonAniName.idle_001), XWrapMode.Loop);
	}
}
