/*
 * Counts down the pause between totem attacks and then switches to CommonAttack. The delay is the
 * "delay" column of the skill referenced by the owner's trap_skill1_code, read once per state
 * instance. A positive value passed through SetActionValue resumes a partial countdown instead of
 * starting a full one. The end-game state adds nothing to its base state.
 */
using UnityEngine;

public class TotemTrapAttackDelayState : TotemTrapBaseState
{
    protected float? _attackDelay = null;
    protected float _remainTime = 0f;
    public TotemTrapAttackDelayState(ObjectBase owner) : base(owner)
    {
    }

    public override void SetActionValue(params object[] args)
    {
        if (args[0] is float)
        {
            _remainTime = (float)args[0];
        }
    }

    public override void Enter()
    {
        if (_attackDelay == null)
        {
            int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "trap_skill1_code");
            _attackDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skillCode, "delay");
        }

        if (_remainTime <= 0f)
        {
            _remainTime = _attackDelay.Value;
        }
    }

    public override void Update()
    {
        _remainTime -= Time.deltaTime;
        if (_remainTime <= 0f)
        {
            _owner.ChangeState(Constants.ObjectState.CommonAttack);
        }
    }
}

public class TotemTrapEndGameState : TotemTrapBaseState
{
    public TotemTrapEndGameState(ObjectBase owner) : base(owner)
    {
    }
}
