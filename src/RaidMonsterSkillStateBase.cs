using UnityEngine;

/// <summary>
/// Base of the raid bosses' skill states: skill number _skillNum picks the boss's clip for it;
/// ResetSkillUseTime makes the skill ready again at once.
/// </summary>
public class RaidMonsterSkillStateBase : MonsterSkillStateBase
{
	protected int _skillNum = 0;

	public RaidMonsterSkillStateBase(MonsterRootBase owner) : base(owner)
	{
	}

	// The skill states name the skill number _skillNumber or _SkillType as well.
	protected int _skillNumber
	{
		get { return _skillNum; }
		set { _skillNum = value; }
	}

	protected int _SkillType
	{
		get { return _skillNum; }
		set { _skillNum = value; }
	}

	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(_skillNum);
	}

	public void ResetSkillUseTime()
	{
		if (_owner._NpcCalculateValus.ContainsKey(_typeName))
		{
			_owner._NpcCalculateValus[_typeName]._CurSkillCoolTime = 0f;
		}
	}
}
