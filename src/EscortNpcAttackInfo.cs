/*
 * Loads an escort NPC's attack parameters from the data table. The object type decides whether the
 * NPC fires projectiles, and the action code is read from the given column of the object's row.
 * The action's row then supplies melee reach and scope, the delay bounds and the buff events built
 * for the owner. SetupInfo must run before GetAttackRange or GetAttackDelay, or they work on zero
 * values.
 */
using UnityEngine;

public class EscortNpcAttackInfo
{
    /// <summary>
    /// True when GetProjectilePathKey returns a positive key, which in the shown mapping means
    /// ObjectType 6 or 11.
    /// </summary>
    public bool _IsProjectileUse;

    private float _AttackRange;
    private float _AttackScope;

    private float _delayMin;
    private float _delayMax;


    public EscortNpcAttackInfo()
    {
    }

	public System.Collections.Generic.List<BuffEvent> _BuffEvents { get; private set; }

    public void SetupInfo(int ObjectCode, int ObjectType, string columnName, NpcRootBase owner)
    {
		// 투사체 체크
        if (GetProjectilePathKey(ObjectType) > 0)
        {
            _IsProjectileUse = true;
        }
        else
        {
            _IsProjectileUse = false;
        }

        int actionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(ObjectCode, columnName);
        if (!_IsProjectileUse)
        {
            // Table values are scaled by 0.01, so a reach of 250 becomes 2.5. For projectile users
            // both fields are left untouched, which means zero on a fresh instance.
            _AttackRange = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(actionCode, "buff1_reach") * 0.01f;
            _AttackScope = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(actionCode, "buff1_scope") * 0.01f;
        }

        _delayMin = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(actionCode, "delay_min");
        _delayMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(actionCode, "delay_max");

        //버프를 생성한다
        if (_BuffEvents == null)
        {
            _BuffEvents = new System.Collections.Generic.List<BuffEvent>();
        }
        _BuffEvents = GameUtil.GetBuffs((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(ObjectCode, columnName), owner, null);
    }

    public float GetAttackRange()
    {
        // Reach plus scope, for example 2.5 + 1.0 = 3.5.
        return _AttackRange + _AttackScope;
    }

    public float GetAttackDelay()
    {
        // A new random delay between the table bounds on every call; the bounds are not scaled
        // like the range values.
        return Random.Range(_delayMin, _delayMax);
    }

    /// <summary>
    /// Any type not listed returns 0, which SetupInfo treats as no projectile.
    /// </summary>
    public static int GetProjectilePathKey(int ObjectType)
    {
        switch (ObjectType)
        {
            case 6:
                return 550163;

            case 11:
                return 550164;

            default:
                return 0;
        }
    }
}
