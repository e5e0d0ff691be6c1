/*
 * Runs the dragonute lord's fourth skill as up to four hits, each with its own skill code derived
 * from the skill4 code. StartSkillAnimation spawns effect "4" and fills the code table on first
 * use. Attack animation events with key index 1 to 4 build fresh buffs for the matching code and
 * distribute them, the second hit from a point behind the owner. Leave stops movement and deletes
 * the effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 스킬4사용
/// </summary>
public class DragonuteLordSkillAction4State : MonsterSkillStateBase
{
	#region INIT
	public DragonuteLordSkillAction4State(MonsterRootBase owner) : base(owner)
	{ }
	public override string GetSkillAnimationName()
	{
		return _owner.GetSkillAnimationName(4);
	}

	protected bool _isLookAt = false;
	protected SimpleEffect _effect = null;
	protected List<BuffEvent> tempBuffs = null;
	/// <summary>
	/// Zero marks an entry that is not yet filled. After the first cast the entries hold the skill4
	/// code plus 0, 1, 2 and 3, so 7000 gives 7000, 7001, 7002 and 7003.
	/// </summary>
	protected int[] _baseSkillCode = new int[4] { 0, 0, 0, 0 };
	protected void LookTarget()
	{
		if (_owner._TargetObject != null)
		{
			// Faces the target on the horizontal plane by keeping the owner's own height. With no
			// target, the rotation is left unchanged.
			_owner.transform.LookAt(new Vector3(_owner._TargetObject.transform.position.x,
				_owner.transform.position.y, _owner._TargetObject.transform.position.z));
		}
	}

	public override void Enter()
	{
		base.Enter();
	}

	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("4"),
			"AssetBundleCacheAutoDelete", _owner.transform);
		if (_baseSkillCode[0] == 0) { _baseSkillCode[0] = (int)OBTARIX.DataTable.Instance.GetData(_owner._ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code); }
		if (_baseSkillCode[1] == 0) { _baseSkillCode[1] = (int)OBTARIX.DataTable.Instance.GetData(_owner._ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code) + 1; }
		if (_baseSkillCode[2] == 0) { _baseSkillCode[2] = (int)OBTARIX.DataTable.Instance.GetData(_owner._ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code) + 2; }
		if (_baseSkillCode[3] == 0) { _baseSkillCode[3] = (int)OBTARIX.DataTable.Instance.GetData(_owner._ObjectCode, OBTARIX.DataTableKeyName.monster_skill4_code) + 3; }
	}

	public override void Update()
	{
		base.Update();
	}

	public override void Leave()
	{
		base.Leave();

		_owner._MoveController.Stop();

		if (_effect != null)
		{
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_effect.GetHashCode());
			_effect = null;
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool ret = false;

		switch (evt._commonEventType)
		{
			case CommonEventType.AnimationEvent:
				{
					AnimationEvent _event = evt as AnimationEvent;

					switch (_event._AniEventType)
					{
						case AnimationEventType.StartAni:
							break;
						case AnimationEventType.EndAni:
							{
								// The end of the animation clears the look-at flag.
								_isLookAt = false;
							}
							break;
						case AnimationEventType.Attack:
							{
								switch (_event._KeyIndex)
								{
									case 1:
										{
											// Buffs are created anew from the code on every hit
											// rather than cached.
											tempBuffs = GameUtil.GetBuffs(_baseSkillCode[0], _owner);
											_owner.SetSendBuffEvents(tempBuffs);
											ObjectManager.Instance.AutoDistributionBuffs(tempBuffs);
										}
										break;
									case 2:
										{
											tempBuffs = GameUtil.GetBuffs(_baseSkillCode[1], _owner);
											_owner.SetSendBuffEvents(tempBuffs);
											// This hit's distribution is centred 0.0625 units
											// behind the owner, opposite its forward direction.
											ObjectManager.Instance.AutoDistributionBuffs(tempBuffs, _owner.transform.position + _owner.transform.forward * -0.0625f);
										}
										break;
									case 3:
										{
											tempBuffs = GameUtil.GetBuffs(_baseSkillCode[2], _owner);
											_owner.SetSendBuffEvents(tempBuffs);
											ObjectManager.Instance.AutoDistributionBuffs(tempBuffs);
										}
										break;
									case 4:
										{
											tempBuffs = GameUtil.GetBuffs(_baseSkillCode[3], _owner);
											_owner.SetSendBuffEvents(tempBuffs);
											ObjectManager.Instance.AutoDistributionBuffs(tempBuffs);
										}
										break;
								}

								// Every attack event counts as handled, whatever its key index, so
								// none of them reaches the base OnMessage.
								ret = true;
							}
							break;
					}
				}
				break;
		}

		if (ret == true)
            return true;

        return base.OnMessage(senderObj, evt);
    }
	#endregion
}
