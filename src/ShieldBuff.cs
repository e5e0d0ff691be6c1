/*
 * Time-limited damage absorb pool. Apply calls SetData, which turns a non-positive total time into
 * 10 seconds and lets a subclass fill _reduceDamage through SetReduceDamage. ManualUpdate counts
 * the time down and finishes on expiry, death or an empty pool.
 */
using UnityEngine;
using EventType = Constants.EventType;

public class ShieldBuff : Buff
{
    protected float _buffTime;
    protected int _reduceDamage;    // 총 방어 수치
	protected int _ccImmuneCount;	// CC기 방어 횟수

    public ShieldBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

    public override void Apply()
    {
        base.Apply();

        if (IsDie())
        {
            _IsFinished = true;
            return;
        }

        SetData();
    }

    protected void SetData()
    {
        if (_buffEvent._BuffTotalTime <= 0)
            _buffEvent._BuffTotalTime = 10f;

        _buffTime = _buffEvent._BuffTotalTime;

        // Receivers that are not an Actor end the buff and get no pool.
        Actor _Actor = _Receiver as Actor;
        if (_Actor == null)
        {
            _IsFinished = true;
        }
        else
        {
            SetReduceDamage(_Actor);
        }
    }

    protected virtual void SetReduceDamage(Actor actor)
    {

    }

    public override void ManualUpdate()
    {
        if (_IsFinished)
        {
            return;
        }

        _buffTime -= Time.deltaTime;

        if (_buffTime <= 0 || IsDie() || _reduceDamage <= 0)
        {
            SetFinish();
        }
    }

    /// <summary>
    /// 실드를 계산한다. 초과되는 값이 바로 현재 데미지에 반영되고 남을 때까지 감소하여 데미지는 아닌 감소 수치가 가야함
    /// </summary>
    public float CalcReduceDamage(float damage)
    {
        if (_reduceDamage <= 0)
        {
            SetFinish();
            return damage;
        }

        // Damage is truncated to int. Example: pool 100 and damage 30 return 0 and leave 70;
        // damage 130 returns 30 and empties the pool.
        int _NewDamage = (int)damage - _reduceDamage;
        if (_NewDamage >= 0)
        {
            _reduceDamage = 0;
            return _NewDamage;
        }

        _reduceDamage -= (int)damage;
        return 0;
    }

    public void SetFinish()
    {
        _IsFinished = true;
    }

	public override int SetValues(params object[] args)
	{
		if( args.Length > 0)
		{
			// args[0] must be a boxed int. The pool is clamped at zero, and the buff finishes when
			// the pool runs out.
			_reduceDamage -= (int)args[0];

			if(_reduceDamage <= 0)
			{
				_reduceDamage = 0;
				_IsFinished = true;
			}
		}

		return _reduceDamage;
	}

	public int GetCurrentReduceValue()
	{
		return _reduceDamage;
	}

	public void SetCCImmuneCount(int count)
	{
		_ccImmuneCount = count;
	}

	public bool IsCCImmune()
	{	
		if(_ccImmuneCount > 0)
		{
			// Each true result uses up one immunity charge.
			_ccImmuneCount--;
			return true;
		}

		return false;
	}

    public override void ChangeBuffData(BuffEvent buffEvent)
    {
        // Only the time and value are copied; SetData then resets the timer and recomputes the
        // pool from scratch.
        _buffEvent._BuffTotalTime = buffEvent._BuffTotalTime;
        _buffEvent._BuffValue = buffEvent._BuffValue;

        SetData();
    }
}
