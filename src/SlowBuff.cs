/*
 * Slow stat buff: Apply marks the receiver's animation as slowed, and UnApply clears that flag
 * once and resets the nav agent speed to run speed.
 */
using UnityEngine;
using EventType = Constants.EventType;

public class SlowBuff : StatChangeBuff
{
	public SlowBuff(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
		:base(buffEvent, receiver, firstStatType, secondStatType)
	{
	}

	public override void Apply()
	{
		base.Apply();

		// 캐릭터 애니메이션 감속
		_ReceiveActor._bSlowAnimation = true;
	}

	public override void UnApply()
	{
		base.UnApply();

		if ( false == _isUnapplyProcess )
		{
			_ReceiveActor._bSlowAnimation = false;

			if ( null != _ReceiveActor._NavAgentController ) {
				_ReceiveActor._NavAgentController.speed = _ReceiveActor._RunSpeed;
			}

			_isUnapplyProcess = true;
		}
	}

	protected override void SignSet ()
	{
		if ( _BuffValue > 0f ) {
			// Positive values are negated, so the tick value is never positive: 30 becomes -30.
			_tickValue = -( _BuffValue );
		} else {
			_tickValue = _BuffValue;
		}
	}

    public override void ManualUpdate()
    {
        base.ManualUpdate();

		// Players have their abnormal time reset to the full total time on every update.
		if( _Receiver is Player )
		{
			Player _Player = _Receiver as Player;
			_Player.SetCurAbnormalTime( _buffEvent._BuffTotalTime );
		}
    }

	public override void ChangeBuffData ( BuffEvent buffEvent )
	{
		_buffEvent._BuffTotalTime = buffEvent._BuffTotalTime;
		_buffEvent._BuffTickTime = buffEvent._BuffTickTime;
		_buffEvent._BuffValue = buffEvent._BuffValue;
	}

	protected override void SetTick()
	{
		// Raises the accumulated delta to the tick value when it is below it: -50 with a tick of
		// -30 becomes -30.
		if(_totalDeltaValue < _tickValue)
		{
			_totalDeltaValue = _tickValue;
		}
	}

}
