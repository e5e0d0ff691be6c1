/*
 * Builds and runs data-driven passive effects: a Passive ties an owner, a table code and an id to
 * an optional Condition and an Action. The factories read action and condition types from the
 * DataTable, pick the matching subclasses and install them through SetLogicParts, which fires an
 * unconditioned passive once right away. Conditioned passives fire through ConditionExecution when
 * the caller reports a matching event, or through ManualUpdate for conditions flagged for
 * continuous checking. Actions share a use counter, and stat actions keep at most one live Buff
 * per passive through SetBuff and DelBuff.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

/// <summary>
/// 패시브 관련
/// _Action의 값으로 진짜 Action을 결정
/// </summary>
public class Passive
{
    /// <summary>
    /// Read from the table's action_type column as an int and cast, so the implicit numbering of
    /// these members must match the table data.
    /// </summary>
    public enum ActionType
    {
        None = 0,

        // stat
        Hp,
        Mp,
        NormalAtk,
        NormalDef,
        AtkSpd,
        MoveSpd,

        // battle
        CriProb,
        CriAtk,
        SkillAtk,
        SkillCoolTime,
        SkillNeedMp,
        TrapDamage,

        // reward
        GoldReward,
        ExpReward,

        // fever
        FeverTime,
        FeverChargeValue,

        ChargeMp,

        // restoration
        RestorationHp,
        RestorationMp,

        // drop
        ItemDropProb,
        ItemGradeProb,

        // pet
        PetUseCoolTime,

        // add const damage, damageDecrease
        AddConstDamage,
        AddPerDamDecrease,

        // abnormal prob
        PoisonProb,
        BleedingProb,
        SlowProb,
        StunProb,

        Reflection,
        BloodSucking,
        ItemEquipLevel,
        Resurrection,
        RestorationAll,
    }

    public enum ID
    {
        Pet = -100010,
        Cash = -100011,
        StageBless = -100012,
        Rune = -100013,
    }

    public struct AbnormalProbInfo
    {
        public ActionType _AbnormalProbType;
        public float _AbnormalProb;
    }

    /// <summary>
    /// Orders entries by probability from highest to lowest, so 0.3 comes before 0.1; equal
    /// probabilities compare as 0.
    /// </summary>
    public class SortDescendingProb : IComparer<AbnormalProbInfo>
    {
        public int Compare(AbnormalProbInfo x, AbnormalProbInfo y)
        {
            //내림차순
            if (x._AbnormalProb < y._AbnormalProb)
                return 1;
            if (x._AbnormalProb > y._AbnormalProb)
                return -1;
            else
                return 0;
        }
    }

    /// <summary>
    /// Breaks ties between equal probabilities by the numeric ActionType value, smaller first;
    /// entries whose probabilities differ compare as equal, so this comparer alone does not order
    /// by probability.
    /// </summary>
    public class SortAscendingType : IComparer<AbnormalProbInfo>
    {
        public int Compare(AbnormalProbInfo x, AbnormalProbInfo y)
        {
            //오름차순
            if (x._AbnormalProb == y._AbnormalProb)
            {
                if ((int)x._AbnormalProbType > (int)y._AbnormalProbType)
                    return 1;
                if ((int)x._AbnormalProbType == (int)y._AbnormalProbType)
                    return 0;
                return -1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Cast from the table's condition_type int, so the member numbering must match the table data.
    /// </summary>
    public enum ConditionType
    {
        None = 0,

        // target, character
        EnemyPlayer,
        EnemyEliteMonster,

        // battle
        AfterCriticalAtk,
        AfterRollSkill,
        AfterDashAtk,
        AfterNormalAtk,

        MyHpBelow,
        MyHpAbove,
        MyMpBelow,
        MyMpAbove,

        EnemyHpBelow,
        EnemyHpAbove,
        EnemyMpBelow,
        EnemyMpAbove,

        // game world
        PlayField,
        PlayVillage,

        Combo,
        Damaged,
        AfterAttack,

        UsePotion, // 포션 사용시 모든 정보 올림(시간제한 있음)
        UseRecoveryPond, // 자가회복 옹달샘 사용시 장신구 정보들 올림(시간 제한 있음)

        TargetCode, // 타겟 몬스터 코드
        CategoryCode, // 타겟 몬스터 카테고리 코드

        MyLevel,
    }

    public class Condition
    {
        /// <summary>
        /// The base condition is event-checked only, and its IsValidCondition holds for every
        /// target.
        /// </summary>
        public Condition(Passive passive, ConditionType type)
        {
            _passive = passive;
            _Type = type;
            _IsConsistentlyCheck = false;
        }
    protected Passive _passive;
    public ConditionType _Type { get; protected set; }
    public bool _IsConsistentlyCheck { get; protected set; } // 조건을 지속적으로 검사하는지 여부 (전장 진입 후 캐릭터 체력 상황에 따른 버프 등)
    /// <summary>
    /// Base version returns true for any target and event; subclasses override it.
    /// </summary>
    public virtual bool IsValidCondition(ObjectBase checkTarget = null, DamageEvent evt = null)
    {
        return true;
    }
}

/// <summary>
/// Compares owner or target HP/MP percentages, or the owner's level, against values read from the
/// table.
/// </summary>
public class ValueCondition : Condition
{
    public float? _value;
    public float? _value2;

    public ValueCondition(Passive passive, ConditionType type, float? value = null, float? value2 = null) : base(passive, type)
    {
        _value = value;
        _value2 = value2;

        // Own value conditions are re-checked every ManualUpdate instead of only on events. Enemy
        // value conditions need a target, so they are checked on events.
        _IsConsistentlyCheck = type != ConditionType.EnemyHpBelow && type != ConditionType.EnemyHpAbove &&
                               type != ConditionType.EnemyMpBelow && type != ConditionType.EnemyMpAbove;
    }

    /// <summary>
    /// Turns current/max into a 0 to 100 percentage and treats _value as an inclusive bound: for
    /// MyHpBelow with _value 30, 25 of 100 HP gives 25 and passes, while 40 of 100 fails. A null
    /// _value never fails.
    /// </summary>
    public override bool IsValidCondition(ObjectBase checkTarget = null, DamageEvent evt = null)
    {
        bool isValid = true;

        float percentage = 0f;
        switch (_Type)
        {
            case ConditionType.MyHpBelow:
            case ConditionType.MyHpAbove:
                percentage = _passive._Owner._CurrentHp / _passive._Owner._MaxHp * 100f;
                break;

            case ConditionType.MyMpBelow:
            case ConditionType.MyMpAbove:
                percentage = _passive._Owner._CurrentMp / _passive._Owner._MaxMp * 100f;
                break;

            case ConditionType.EnemyHpBelow:
            case ConditionType.EnemyHpAbove:
                percentage = checkTarget._CurrentHp / checkTarget._MaxHp * 100f;
                break;

            case ConditionType.EnemyMpBelow:
            case ConditionType.EnemyMpAbove:
                percentage = checkTarget._CurrentMp / checkTarget._MaxMp * 100f;
                break;
        }

        switch (_Type)
        {
            case ConditionType.MyHpBelow:
            case ConditionType.MyMpBelow:
            case ConditionType.EnemyHpBelow:
            case ConditionType.EnemyMpBelow:
                if (_value != null && percentage > _value)
                {
                    isValid = false;
                }
                break;

            case ConditionType.MyHpAbove:
            case ConditionType.MyMpAbove:
            case ConditionType.EnemyHpAbove:
            case ConditionType.EnemyMpAbove:
                if (_value != null && percentage < _value)
                {
                    isValid = false;
                }
                break;

            // _value is the minimum and _value2 the maximum level, both inclusive: with 10 and 20,
            // levels 10 through 20 pass, 9 and 21 fail.
            case ConditionType.MyLevel:
                if (_value != null && _passive._Owner._Level < _value)
                {
                    isValid = false;
                }
                else if (_value2 != null && _passive._Owner._Level > _value2)
                {
                    isValid = false;
                }
                break;
        }

        return isValid;
    }
}

/// <summary>
/// Matches the event target against a monster code or a category code read once from the table row
/// of the passive's code.
/// </summary>
public class SearchCodeCondition : Condition
{
    private int _searchCode;

    /// <summary>
    /// A null passive or an unsupported type logs an error and leaves _searchCode at 0.
    /// </summary>
    public SearchCodeCondition(Passive passive, ConditionType type) : base(passive, type)
    {
        if (passive == null)
        {
            Debug.LogError("passive is null");
            return;
        }

        switch (type)
        {
            case ConditionType.TargetCode:
                _searchCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passive._Code, "mon_target_code");
                break;

            case ConditionType.CategoryCode:
                _searchCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passive._Code, "mon_category_code");
                break;

            default:
                Debug.LogError("not exist conditionType !! type : " + type);
                break;
        }
    }

    public override bool IsValidCondition(ObjectBase checkTarget = null, DamageEvent evt = null)
    {
        // A _searchCode of 0, which stays after the constructor's error paths, makes the condition
        // never hold.
        if (_searchCode == 0)
        {
            return false;
        }

        if (checkTarget == null)
        {
            return false;
        }

        // Targets without a positive object code never match.
        if (checkTarget._ObjectCode <= 0)
        {
            return false;
        }

        switch (_Type)
        {
            case ConditionType.TargetCode:
                return _searchCode == checkTarget._ObjectCode;

            case ConditionType.CategoryCode:
                // Category mode compares against GameUtil.GetCategory of the target's code rather
                // than the code itself.
                return _searchCode == GameUtil.GetCategory(checkTarget._ObjectCode);
        }

        return false;
    }
}

/// <summary>
/// Base for passive effects; Active runs the subclass effect and then consumes one use, while
/// DeActive runs only the undo hook.
/// </summary>
public class Action
{
	public Action(Passive passive, ActionType actionType, float actionValue)
	{
		_passive = passive;
		_Type = actionType;

		// Table-backed passives take their use limit from action_count; code-less passives get -1,
		// which DecreaseCount never lowers, so they never run out. With a count of 2, two Active
		// calls leave 0, after which _IsActive is false and ConditionExecution refuses to run.
		if (_passive._Code > 0)
		{
			_ActiveCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_passive._Code, "action_count");
		}
		else
		{
			_ActiveCount = -1;
		}

		_ActionValue = actionValue;
	}
	protected Passive _passive;
	public ActionType _Type { get; protected set; }
	public int _ActiveCount { get; protected set; }
	public float _ActionValue { get; protected set; }
	public void Active(params System.Object[] args)
	{
		ActiveAction(args);
		DecreaseCount();
	}

	public void DeActive(params System.Object[] args)
	{
		DeActiveAction(args);
	}

	protected virtual void ActiveAction(params System.Object[] args) { }
	protected virtual void DeActiveAction(params System.Object[] args) { }

	/// <summary>
	/// Only positive counts drop, so 0 stays spent and -1 stays unlimited.
	/// </summary>
	protected void DecreaseCount()
		{
			if (_ActiveCount > 0)
			{
				--_ActiveCount;
			}
		}
	}

/// <summary>
/// Applies the passive's effect as a Buff on the owner, built from a template BuffEvent.
/// </summary>
public class StatChangeAction : Action
{
    public StatChangeAction(Passive passive, ActionType actionType, float actionValue) : base(passive, actionType, actionValue)
    {
        // The template comes from GameUtil for the passive code, with its value replaced by the
        // action value.
        _buffEvt = GameUtil.GetPassiveBuff(_passive._Code, _passive._Owner);
        _buffEvt._BuffValue = _ActionValue;
    }

    /// <summary>
    /// Used for code-less stat passives: the base gets ActionType.None and 0, then _ActionValue is
    /// taken from the caller's event.
    /// </summary>
    public StatChangeAction(Passive passive, BuffEvent customEvt = null) : base(passive, ActionType.None, 0)
    {
        _buffEvt = customEvt;
        _ActionValue = _buffEvt._BuffValue;
    }

    protected BuffEvent _buffEvt;

    protected override void ActiveAction(params System.Object[] args)
    {
        // Each activation sends a fresh Clone of the template carrying the current _ActionValue.
        BuffEvent clonedEvt = _buffEvt.Clone();
        clonedEvt._BuffValue = _ActionValue;

        // The previous buff is removed before the new one is taken, so repeated activations
        // replace rather than stack.
        _passive.DelBuff();

        Buff buff = _passive._Owner.TakeBuff(clonedEvt);
        // If the owner returns no buff, the passive is left with none.
        if (buff != null)
        {
            _passive.SetBuff(buff);
        }
    }
}

/// <summary>
/// Scales the damage range of a DamageEvent passed in by the caller instead of applying a buff.
/// </summary>
public class AddDamageAction : Action
{
    public AddDamageAction(Passive passive, ActionType actionType, float actionValue) : base(passive, actionType, actionValue)
    {
        _buffEvt = GameUtil.GetPassiveBuff(_passive._Code, _passive._Owner);
        _buffEvt._BuffValue = _ActionValue;
    }

    protected BuffEvent _buffEvt;

    protected override void ActiveAction(params System.Object[] args)
    {
        // Expects args[0] as the owner and args[1] as the DamageEvent; a missing one logs an error
        // and leaves the event unchanged.
        ObjectBase owner = args[0] as ObjectBase;
        DamageEvent evt = args[1] as DamageEvent;

        if (_buffEvt == null)
        {
            Debug.LogError("_buffEvt is null");
            return;
        }

        if (owner == null)
        {
            Debug.LogError("owner is null");
            return;
        }

        if (evt == null)
        {
            Debug.LogError("evt is null");
            return;
        }

        // Multiplies rather than adds: with a buff value of 1.2, a 100 to 150 range becomes 120 to
        // 180.
        evt._NormalAtkMin *= _buffEvt._BuffValue;
        evt._NormalAtkMax *= _buffEvt._BuffValue;
    }
}

public class ReflectionAction : Action
{
    public ReflectionAction(Passive passive, ActionType actionType, float actionValue) : base(passive, actionType, actionValue) { }

    protected override void ActiveAction(params System.Object[] args)
    {
        ObjectBase target = args[0] as ObjectBase;
        // args[0] is the object to hit back and args[1] a boxed float of the damage received.
        float originDamage = (float)args[1];

        DamageEvent evt = new DamageEvent();
        // _ActionValue is a percentage: 200 damage with a value of 15 sends back 30 as both min
        // and max, from the owner.
        evt._NormalAtkMin = originDamage * (_ActionValue * 0.01f);
        evt._NormalAtkMax = originDamage * (_ActionValue * 0.01f);
        target.OnMessage(_passive._Owner, evt);
    }
}

public class BloodSuckingAction : Action
{
    public BloodSuckingAction(Passive passive, ActionType actionType, float actionValue) : base(passive, actionType, actionValue) { }

    protected override void ActiveAction(params System.Object[] args)
    {
        float dealDamage = (float)args[0];

        // The heal is a percentage of dealt damage truncated to int: 95 damage at 10 gives 9.5,
        // which heals 9.
        float addHp = dealDamage * (_ActionValue * 0.01f);
        _passive._Owner.AddHp((int)addHp, false);
    }
}

public class ResurrectionAction : Action
{
    public ResurrectionAction(Passive passive, ActionType actionType, float actionValue) : base(passive, actionType, actionValue) { }

    protected override void ActiveAction(params System.Object[] args)
    {
        // Passes _ActionValue into the resurrection state change.
        _passive._Owner.ChangeState(Constants.ObjectState.ActorResurrection, true, _ActionValue);
    }
}

/// <summary>
/// Does nothing on activation; it carries a type and value that GetPassiveValue can sum, and its
/// use counter is still consumed.
/// </summary>
public class NormalAction : Action
{
    public NormalAction(Passive passive, ActionType actionType, float actionValue) : base(passive, actionType, actionValue) { }

    protected override void ActiveAction(params System.Object[] args)
    {

    }
}

/// <summary>
/// A null owner returns early, leaving every field at its default, including _Code 0.
/// </summary>
public Passive(ObjectBase owner, int code, int id)
{
    if (owner == null)
    {
        return;
    }

    _Buff = null;
    _Condition = null;
    _Action = null;

    _Owner = owner;
    _Code = code;
    _ID = id;
}

/// <summary>
/// Sums _ActionValue over the player's passives whose action type matches; with ConditionType.None
/// only unconditioned passives count, otherwise only those whose condition has that type.
/// AutoInvoke passives are skipped. Two unconditioned GoldReward passives of 5 and 10 give 15.
/// </summary>
public static float GetPassiveValue(Player p, ActionType actionType, ConditionType conditionType = ConditionType.None)
{
    float value = 0f;
    for (int i = 0; i < p._MyPassives.Count; ++i)
    {
        if (p._MyPassives[i] is AutoInvoke.InvokePassive) // 자동 발동용 패시브는 스킬 어트리뷰트가 아니다
        {
            continue;
        }

        if (conditionType != ConditionType.None)
        {
            if (p == null)
            {
                continue;
            }

            if (p._MyPassives[i]._Condition == null)
            {
                continue;
            }

            if (p._MyPassives[i]._Condition._Type != conditionType)
            {
                continue;
            }
        }
        else // conditionType이 없는 경우에는 p 값만 null이 아니면 됨
        {
            if (p == null)
            {
                continue;
            }

            if (p._MyPassives[i]._Condition != null)
            {
                continue;
            }
        }

        if (p._MyPassives[i]._Action._Type == actionType)
        {
            value += p._MyPassives[i]._Action._ActionValue;
        }
    }

    return value;
}

    /// <summary>
    /// False once there is no action or its uses are spent; -1 counts as active.
    /// </summary>
    public virtual bool _IsActive
	{
		get
		{
			if (_Action == null || _Action._ActiveCount == 0)
			{
				return false;
			}

			return true;
		}
	}

	public ObjectBase _Owner { get; protected set; }
	public int _Code { get; protected set; }
	public int _ID { get; protected set; }
	public Condition _Condition { get; protected set; }
	public Action _Action { get; protected set; }

	/// <summary>
	/// Only passives with a continuously checked condition are driven by ManualUpdate.
	/// </summary>
	public bool _IsUpdate
	{
		get
		{
			if (_Condition == null)
			{
				return false;
			}

			return _Condition._IsConsistentlyCheck;
		}
	}

	public Buff _Buff { get; protected set; }

	/// <summary>
	/// An unconditioned passive fires its action here, once, at install time; conditioned ones wait
	/// for ConditionExecution or ManualUpdate.
	/// </summary>
	public void SetLogicParts(Condition con, Action act)
	{
		_Condition = con;
		_Action = act;

		if (_Condition == null)
		{
			Active();
		}
	}

	/// <summary>
	/// A null buff is ignored and the current one kept; otherwise the old buff is removed first,
	/// keeping at most one.
	/// </summary>
	public void SetBuff(Buff buff)
	{
		if (buff != null)
		{
			DelBuff();
			_Buff = buff;
		}
	}

	public void DelBuff()
	{
		if (_Buff != null)
		{
			// Marked finished before the owner removes it, and _Buff is cleared so a second call
			// does nothing.
			_Buff._IsFinished = true;
			_Owner.RemoveBuffProcess(_Buff);
			_Buff = null;
		}
	}

	/// <summary>
	/// Runs the action only when the reported event matches the condition type, uses remain and the
	/// condition holds for target, and returns whether it ran. Only target reaches
	/// IsValidCondition; args go to the action, so their layout must fit the subclass, such as the
	/// DamageEvent second for AddDamageAction.
	/// </summary>
	public bool ConditionExecution(ConditionType conditionType, ObjectBase target, params System.Object[] args)
	{
		bool isRealExec = false;

		if (_Condition == null ||
			_Condition._Type != conditionType ||
			_Action._ActiveCount == 0 ||
			false == _Condition.IsValidCondition(target)) // 현재 유호하지 않다면 실행 중지
		{
			return isRealExec;
		}

		_Action.Active(args);
		isRealExec = true;

		return isRealExec;
	}

	/// <summary>
	/// While the condition holds, every call activates again, which for stat actions replaces the
	/// buff and for counted actions consumes a use; once it fails, the buff is removed. No target
	/// is passed, so only owner-based conditions fit here.
	/// </summary>
	public virtual void ManualUpdate()
	{
		if (_IsUpdate == false)
		{
			return;
		}

		if (_Condition.IsValidCondition() == true)
		{
			Active();
		}
		else
		{
			DeActive();
		}
	}

	/// <summary>
	/// Skips the condition check and goes straight to the action, still consuming a use.
	/// </summary>
	public virtual void Active(params System.Object[] args)
	{
		_Action.Active(args);
	}

	/// <summary>
	/// Only removes the buff; the action's DeActive hook is not called here.
	/// </summary>
	public void DeActive()
	{
		DelBuff();
	}

	/// <summary>
	/// Builds a code-less passive from explicit buff settings; code -1 makes its use count
	/// unlimited, and the null condition applies the buff at once.
	/// </summary>
	public static Passive MakeStatPassive(ObjectBase owner, BuffCodes buffCode, BuffValueType valueType, float value, int Id)
	{
		BuffEventInfo customInfo = new BuffEventInfo(0);
		customInfo._Owner = owner;
		customInfo._BuffTotalTime = -10.0f;
		customInfo._BuffTickTime = 0.0f;
		customInfo._BuffValue = value;
		customInfo._BuffCode = (int)buffCode;
		customInfo._BuffValueType = valueType;

		BuffEvent customEvt = new BuffEvent(customInfo);

		Passive pass = new Passive(owner, -1, Id);
		Action action = new StatChangeAction(pass, customEvt);

		pass.SetLogicParts(null, action);

		return pass;
	}

	/// <summary>
	/// Returns null when the code is unknown, lacks action_type, or its action type is None;
	/// otherwise builds the condition from condition_type first and then the action from
	/// action_type.
	/// </summary>
	public static Passive MakePassive(ObjectBase owner, int passiveCode, float actionValue, int id = -10)
	{
		Passive passive = null;

		if (false == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(passiveCode))
		{
			Debug.LogError("PassiveCode Not Found");
			return null;
		}
		if (false == SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(passiveCode, "action_type"))
		{
			return null;
		}
		int actionTypeInt = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "action_type");
		if ((ActionType)actionTypeInt != ActionType.None)
		{
			passive = new Passive(owner, passiveCode, id);
			int conditionTypeInt = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "condition_type");

		Condition condition = null;
		Action action = null;

		switch ((ConditionType)conditionTypeInt)
		{
			case ConditionType.None:
				condition = null;
				break;

			case ConditionType.MyHpBelow:
			case ConditionType.MyHpAbove:
			case ConditionType.MyMpBelow:
			case ConditionType.MyMpAbove:
			case ConditionType.EnemyHpBelow:
			case ConditionType.EnemyHpAbove:
			case ConditionType.EnemyMpBelow:
			case ConditionType.EnemyMpAbove:
				float value = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "condition_value");
				condition = new ValueCondition(passive, (ConditionType)conditionTypeInt, value);
				break;

			// Target and category conditions always pair with AddDamageAction, whatever the action
			// type, which keeps the action switch below from running.
			case ConditionType.TargetCode:
			case ConditionType.CategoryCode:
				condition = new SearchCodeCondition(passive, (ConditionType)conditionTypeInt);
				action = new AddDamageAction(passive, (ActionType)actionTypeInt, actionValue);
				break;

			case ConditionType.MyLevel:
				float minLevel = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "condition_value");
				float maxLevel = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "condition_value2");
				condition = new ValueCondition(passive, (ConditionType)conditionTypeInt, minLevel, maxLevel);
				break;

			// Other condition types get the base Condition, which holds for any target, so they
			// fire whenever their matching event is reported.
			default:
				condition = new Condition(passive, (ConditionType)conditionTypeInt);
				break;
		}

            if (action == null)
		{
			switch ((ActionType)actionTypeInt)
			{
				case ActionType.Reflection:
					action = new ReflectionAction(passive, (ActionType)actionTypeInt, actionValue);
					break;

				case ActionType.BloodSucking:
					action = new BloodSuckingAction(passive, (ActionType)actionTypeInt, actionValue);
					break;

				case ActionType.Resurrection:
					action = new ResurrectionAction(passive, (ActionType)actionTypeInt, actionValue);
					break;

				// Builds two stat actions: the HP one is installed first through SetLogicParts,
				// and the MP one becomes the action installed at the end.
				case ActionType.RestorationAll:
					Action action1 = new StatChangeAction(passive, ActionType.RestorationHp, actionValue);
					passive.SetLogicParts(condition, action1);
					action = new StatChangeAction(passive, ActionType.RestorationMp, actionValue);
					break;

				default:
					// Without a buff in buff1_code the passive only carries a value, so
					// NormalAction is used; otherwise its effect is a buff.
					if ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "buff1_code") == 0) // BuffCode가 없는 경우
					{
						action = new NormalAction(passive, (ActionType)actionTypeInt, actionValue);
					}
					else
					{
						action = new StatChangeAction(passive, (ActionType)actionTypeInt, actionValue);
					}
					break;
			}
		}

		// Installed last so an unconditioned passive fires with its final action.
		passive.SetLogicParts(condition, action);
		}

		return passive;
	}

	#region binding method
	/// <summary>
	/// 아이템 액티브 스킬을 AutoInvoke로 생성한다
	/// </summary>
	public static Passive MakeInvokeItemActiveSkill(ObjectBase owner, int skillCode, int id = -10)
	{
		Passive passive = null;
		// Only skill_type 2 rows become invoke passives; anything else returns null.
		int skillType = Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.skill_type);

		if (skillType != 2)
		{
			return passive;
		}

		bool isInvokeUnitCharacter = false;
		// Heroes, AI heroes and AI puppets get the AutoInvoke class; other owners get the P2P
		// variant.
		if (owner.IsHero() || owner.IsAIHero() || owner.IsAIPuppet())
		{
			isInvokeUnitCharacter = true;
		}

		// 실제 아이템 착용 인벤토리에서 와도 되지만 전투 인벤토리에서 아이템은 사실 이미 검증된 상황이므로 하드코딩 데이터에서 강제로 따오는 것도 좋겠다.
		Constants.SetItemActiveSkill setItemActiveSkill = (Constants.SetItemActiveSkill)Constants.GenericTable<Constants.SkillColum>.GetTable<int>(skillCode, Constants.SkillColum.skill_number);
		// Skill numbers not listed here leave passive null.
		switch (setItemActiveSkill)
		{
			case Constants.SetItemActiveSkill.AreaSmash:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.AreaSmash(owner, skillCode, id, AutoInvoke.ProcessType.GiveBuff_Before);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PAreaSmash(owner, skillCode, id);
				}
				break;

			case Constants.SetItemActiveSkill.AreaSuperSmash:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.AreaSuperSmash(owner, skillCode, id, AutoInvoke.ProcessType.GiveBuff_Before);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PAreaSuperSmash(owner, skillCode, id);
				}
				break;

			// Shield is the only skill here using TakeBuff_After; the others use GiveBuff_Before.
			case Constants.SetItemActiveSkill.Shield:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.Shield(owner, skillCode, id, AutoInvoke.ProcessType.TakeBuff_After);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PShield(owner, skillCode, id);
				}
				break;

			case Constants.SetItemActiveSkill.Drain:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.Drain(owner, skillCode, id, AutoInvoke.ProcessType.GiveBuff_Before);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PDrain(owner, skillCode, id);
				}
				break;

			case Constants.SetItemActiveSkill.Pegasus:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.Pegasus(owner, skillCode, id, AutoInvoke.ProcessType.GiveBuff_Before);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PPegasus(owner, skillCode, id);
				}
				break;

			case Constants.SetItemActiveSkill.ShockWave:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.ShockWave(owner, skillCode, id, AutoInvoke.ProcessType.GiveBuff_Before);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PShockWave(owner, skillCode, id);
				}
				break;

			case Constants.SetItemActiveSkill.Tornado:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.Tornado(owner, skillCode, id, AutoInvoke.ProcessType.GiveBuff_Before);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PTornado(owner, skillCode, id);
				}
				break;

			case Constants.SetItemActiveSkill.PurpleWorm:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.PurpleWorm(owner, skillCode, id, AutoInvoke.ProcessType.GiveBuff_Before);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PPurpleWorm(owner, skillCode, id);
				}
				break;

			case Constants.SetItemActiveSkill.Lich:
				if (isInvokeUnitCharacter)
				{
					passive = new AutoInvoke.Lich(owner, skillCode, id, AutoInvoke.ProcessType.GiveBuff_Before);
				}
				else
				{
					passive = new P2PAutoInvoke.P2PLich(owner, skillCode, id);
				}
				break;
		}
		return passive;
	}
	#endregion
}
