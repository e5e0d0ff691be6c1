/*
 * Runs the dragonute lord's second skill. When the animation starts, it spawns effect "2" on the
 * owner and caches a secondary buff list. Attack animation events then pick the main or the
 * secondary buffs by key index and distribute them. Leave stops the owner's movement and removes
 * the effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 드라곤트 로드 몬스터, 스킬2 사용
/// </summary>
public class DragonuteLordSkillAction2State : MonsterSkillStateBase
{
    #region INIT
    public DragonuteLordSkillAction2State(MonsterRootBase owner) : base(owner)
    { }
    public override string GetSkillAnimationName()
    {
        return _owner.GetSkillAnimationName(2);
    }
    public override void Enter()
    {
        base.Enter();
	}

	protected SimpleEffect _effect = null;
	protected List<BuffEvent> _subBuffEvents = null;
	public override void StartSkillAnimation()
	{
		base.StartSkillAnimation();

		if (_subBuffEvents == null)
		{
			// The secondary skill code is the skill2 code plus 10, so 5000 gives 5010. The list is
			// built once per state instance and reused on later casts.
			int skillCode = (int)OBTARIX.DataTable.Instance.GetData(_owner._ObjectCode, OBTARIX.DataTableKeyName.monster_skill2_code) + 10;
			_subBuffEvents = GameUtil.GetBuffs(skillCode, _owner);
		}

		_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(
			_owner.GetEffectPathKey("2"),
			"AssetBundleCacheAutoDelete", _owner.transform);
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
                case AnimationEventType.Attack:
                    {
                        List<BuffEvent> buffs = null;
                        switch (_event._KeyIndex)
                        {
                        // Key index 0 hits with the main buff list held by the base state, and key
                        // index 1 hits with the secondary list.
                        case 0:
                            buffs = GameUtil.CloneBuffList(_BuffEvents);
                            break;
                        case 1:
    						buffs = GameUtil.CloneBuffList(_subBuffEvents);
                            break;
                        }

                        _owner.SetSendBuffEvents(buffs);
                        ObjectManager.Instance.AutoDistributionBuffs(buffs);

                        // Handled attack events return true and are not passed on to the base
                        // OnMessage.
                        ret = true;
                    }
                    break;
                }
            }
            break;
        }

        if (ret == true)
            return ret;

        return base.OnMessage(senderObj, evt);
    }
    #endregion
}
