/*
 * Revives the owner: plays the revive clip, resets the owner, keeps it invincible for the clip's
 * length, shows a revive effect and sends the AI revive buffs. When the clip ends it grants a
 * further invincibility time, returns to auto idle and turns auto play back on. For the hero it
 * also triggers the auto battle button. Leave removes the revive effect.
 */
using System.Collections.Generic;
using UnityEngine;
using Constants;



public class AutoBattlePlayerResurrectionState : AutoBattlePlayerStateBase
{
	protected float?		_invicibleTime			= null;
	protected SimpleEffect _reviveEffect = null;
	protected List<BuffEvent> _buffEvents = null;
	public AutoBattlePlayerResurrectionState(Player owner) : base(owner)
	{
	}
	
	
	public override void Enter()
	{
		base.Enter();

		// The configured invincible time and the revive buff list are looked up on the first Enter
		// only, then reused.
		if(_invicibleTime == null)
			_invicibleTime = SingletonBase<GameDefines>.Instance.invicibleTime;

		if (_buffEvents == null)
            _buffEvents = GameUtil.GetBuffs((int)SkillUid.AiRevive, _owner, null);

        float clipLen = _owner._AnimationController.Play(Constants.ActorCommonAniName.revive_001.FastToString(), WrapMode.Once, false);

		_owner.Reset();

		_owner.SetInvincible(clipLen);// 컨디션.

        _reviveEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect((CommonActorEffectPath.EffectPath(CommonActorEffectPrefab.Revive)), "AssetBundleCacheAutoDelete", _owner.transform);

        if (_buffEvents != null)
        {
            // Each revive sends a clone, keeping the cached list as the template for later
            // revives.
            List<BuffEvent> btmp = GameUtil.CloneBuffList(_buffEvents);
            _owner.SetSendBuffEvents(btmp);
            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(btmp, null);
        }
	}

	public override void Update()
	{
		base.Update();

		if(_owner._AnimationController._IsPlaying == false)
		{
			// _invicibleTime is set in Enter, so .Value holds here.
			_owner.SetInvincible(_invicibleTime.Value);
			_owner.ChangeState(ObjectState.AutoPlayerIdle);
            SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_owner, true);

            // 영웅이면 자동전투 재개.
            if (_owner.IsHero())
            {
                // Looks up the auto battle button by name and calls OnAutoPlayBattle only if it is
                // that type.
                UIContainerBase uc = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnAutoBattle.GetDefaultName());

                if (uc != null)
                {
                    UIBtnAutoBattle autoBtn = uc as UIBtnAutoBattle;
                    if (autoBtn != null)
                    {
                        autoBtn.OnAutoPlayBattle();
                    }
                }
            }
		}
	}

	public override void Leave()
	{
		base.Leave();

		if(_reviveEffect != null)
		{
			// Deleted by the effect's hash code, then cleared so a second Leave does nothing.
			SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_reviveEffect.GetHashCode());
			_reviveEffect = null;
		}
	}
}
