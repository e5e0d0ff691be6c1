/*
 * Shared base for this class's skills. Init finds the AssassinBase owner. Enter turns on super
 * armor, applies data-table invincibility and lowers the nav agent's avoidance priority, and Leave
 * undoes those steps. An _orgAvoidancePriority of -1 means no original priority is stored.
 */
using UnityEngine;

public class AssassinSkillBase : Skill
{
    protected AssassinBase _AssassinRoot = null;

    protected int _orgAvoidancePriority = -1;
    protected int _DefaultAvoidancePriority = 5;

    protected int _SkillCodeCount = 1;

    public AssassinSkillBase()
    {

    }

    /// <summary>
    /// Combo step codes are 100 apart, so 325100001 at combo 3 gives 325100201; combo 1 returns the
    /// code unchanged.
    /// </summary>
    protected int calcComboSkillCode(int skillCode, int curComboCnt)
    {
        return skillCode + 100 * (curComboCnt - 1);
    }
    public override void Init(GameObject owner, int skillCode)
    {
        base.Init(owner, skillCode);
        _AssassinRoot = _owner.GetComponent<AssassinBase>();

        
    }

    public override void Enter()
    {
        base.Enter();

        _ownerRoot.SetSuperArmor(true);

        float unbeatable = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, _SkillCodeCount);
        if (unbeatable > 0)
        {
            float spd = _AssassinRoot._AtkSpeed;
            if (spd > 1.0f)
                unbeatable /= spd;

            _AssassinRoot.SetInvincible(unbeatable);
        }

        // Saves the original priority only when none is stored, so a second Enter before Leave
        // does not save 5 as the original.
        if (_orgAvoidancePriority == -1)
        {
            _orgAvoidancePriority = _ownerRoot._NavAgentController._Agent.avoidancePriority;
            _ownerRoot._NavAgentController._Agent.avoidancePriority = _DefaultAvoidancePriority;
        }
    }

    protected void ResetAttackCount()
    {
        _AssassinRoot.ResetAttackCount();
    }

    public override void Leave()
    {
        GameUtil.ResetPlayerSkillCritical(_ownerRoot);

        base.Leave();

        _ownerRoot.SetSuperArmor(false);

        if (_orgAvoidancePriority != -1)
        {
            _ownerRoot._NavAgentController._Agent.avoidancePriority = _orgAvoidancePriority;
            _orgAvoidancePriority = -1;
        }
    }
    /// <summary>
    /// Builds table keys such as "attack1_lv2" when _effectLevel is 2.
    /// </summary>
    protected string GetEffectKeyName(string baseString)
    {
        return baseString + "_lv" + _effectLevel;
    }
}
