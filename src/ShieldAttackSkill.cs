/*
 * Runs the knight's shield charge. Enter checks for a critical, grants scaled invincibility, and
 * deletes the shield effect left from the previous cast after the base entry. Animation events
 * then drive the skill: MovingStart pushes the owner forward at one of two constant speeds,
 * MovingEnd stops it, SpawnEffect creates the level-specific shield effect, and Other events whose
 * key contains "detach" leave that effect in the world. Attack finds targets, spawns a hit effect
 * facing each one and distributes damage. The per-target hit effects are kept in a list that Leave
 * deletes and clears.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 나이트의 다른 스킬의 쿠다를 히어로가 사용할 때 달라서 스킬로 구현해서 효과등 차별화 필요.
/// </summary>
public class ShieldAttackSkill : KnightSkillBase {

    /// <summary>
    /// Shield effect from the last SpawnEffect. It self-destroys after its clip, and Enter deletes
    /// it if it is still held.
    /// </summary>
    protected SimpleEffect _shieldAttackEffect;        /// 방패 이펙트

    /// <summary>
    /// Hit effects spawned for each target in the Attack event; Leave deletes them.
    /// </summary>
    protected List<SimpleEffect> _hitEffects01 = new List<SimpleEffect>();
    protected List<SimpleEffect> _hitEffects02 = new List<SimpleEffect>();
    protected List<SimpleParticle> _hitEffects03 = new List<SimpleParticle>();

    public ShieldAttackSkill()
    {
        _AnimationFileName = "skill03_001";
    }

    public override void SetTableData()
    {
        // After the base loading, every buff that is a DamageEvent gets a LeftToRight direction;
        // other buff types are left as they are.
        base.SetTableData();
        for (int i = 0, max = _BuffEvents.Count; i < max; ++i)
        {
            DamageEvent dEvent = _BuffEvents[i] as DamageEvent;
            if (dEvent != null)
                dEvent._Direction = ProgressDirection.LeftToRight;
        }
    }

    public override void PrepareAssets()
    {
        // Levels 1 to 4 each add one level-specific asset and any other level adds none. The two
        // shared assets below are added for every level.
        switch (_effectLevel)
        {
            case 1:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565514); break;
            case 2:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565610); break;
            case 3:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565711); break;
            case 4:
                OBTARIX.Assets.Instance.AddSharingCombatAsset(565716); break;
        }

        OBTARIX.Assets.Instance.AddSharingCombatAsset(565502);
        OBTARIX.Assets.Instance.AddSharingCombatAsset(453919);
    }

    public override void PreLoadEffects()
    {
        SimpleEffect sEffect = null;

        // Both effects are created without a parent and deleted with zero delay, which loads them
        // before use.
        sEffect = EffectManager.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("shieldattack" + _effectLevel), "AssetBundleCacheNoDelete");
        if (sEffect != null) 
            EffectManager.Instance.DeleteEffect(sEffect.GetHashCode(), 0.0f);

		sEffect = EffectManager.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("runattackhit"), "AssetBundleCacheNoDelete");
		if (sEffect != null) 
            EffectManager.Instance.DeleteEffect(sEffect.GetHashCode(), 0.0f);
    }
	
	public override void Enter()
    {
        // 스킬 크리티컬 체크
        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);
        // Invincibility comes from the table's unbeatable value and is shortened only above speed
        // 1: 0.5 s at speed 2 gives 0.25 s.
        float fInvTime = (float)OBTARIX.DataTable.Instance.GetData(_MyCode, "unbeatable");
        if (fInvTime > 0.0f) {
            float fAtkSpeed = _ownerRoot._AtkSpeed;
            if (fAtkSpeed > 1f) fInvTime /= fAtkSpeed;
            _ownerRoot.SetInvincible(fInvTime);
        }

        // Set before base.Enter runs, so the base entry sees 35.
        _DefaultAvoidancePriority = 35;
        base.Enter();

        // 스킬 사용시 충닫 이펙트 삭제
		if(_shieldAttackEffect != null)
		{
			EffectManager.Instance.DeleteEffect(_shieldAttackEffect.GetHashCode(), 0.0f);
			_shieldAttackEffect = null;
		}
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool ret = false;
        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.AnimationEvent:
                    AnimationEvent aniEvent = evt as AnimationEvent;
                    switch (aniEvent._AniEventType)
                    {
                        case AnimationEventType.Other:
                            // Every Other event is reported as handled. Only keys containing
                            // "detach" move the shield effect under EffectManager, so it stops
                            // following the owner.
                            if (aniEvent._KeyName.Contains("detach"))
                            {
                                if (_shieldAttackEffect != null)
                                {
                                    _shieldAttackEffect.SetParent(EffectManager.Instance.transform);
                                }
                            }
            
                            ret = true;
                            break;
                        case AnimationEventType.PlaySound:
                            switch (aniEvent._KeyName.ToLower())
                            {
                                case "skill2":
                                    OBTARIX.SoundManager.Instance.Play(453917);
                                    ret = true;
                                    break;
                            }
                            break;
                        case AnimationEventType.MovingStart:
                            // Key index 1 starts a slow push of 0.012 and index 2 a faster push of
                            // 0.04 along the owner's facing. Other indices are not handled here
                            // and fall through to base.
                            switch (aniEvent._KeyIndex)
                            {
                                case 1:
                                    _ownerRoot._MoveController.MoveToDirectionConstVel(_owner.transform.forward.normalized, 0.012f);
									ret = true;
									break;
                                case 2:
                                    _ownerRoot._MoveController.MoveToDirectionConstVel(_owner.transform.forward.normalized, 0.04f);
									ret = true;
									break;
                            }
                            break;
                        case AnimationEventType.MovingEnd:
                            {
                                // Stops whichever constant-velocity push is running.
                                _ownerRoot._MoveController.Stop();
                                ret = true;
                            }
                            break;
                        case AnimationEventType.SpawnEffect:
                            switch (aniEvent._KeyName.ToLower())
                            {
                                case "shieldattack":
                                {
									// Parented to the owner; the key is the lowercased name plus
									// the effect level.
									SimpleEffect sEffect = EffectManager.Instance.CreateEffect(_ownerRoot.GetEffectPathKey(aniEvent._KeyName.ToLower() + _effectLevel), "AssetBundleCacheNoDelete", _owner.transform);
                                    if (sEffect != null)
                                    {
                                        sEffect.SetAnimationSpeed(_ownerRoot._AtkSpeed);

                                        _shieldAttackEffect = sEffect;
                                        // The effect self-destroys after its clip length. The
                                        // reference is kept so that Enter and the detach event can
                                        // reach it.
                                        _shieldAttackEffect.SelfDestroy(_shieldAttackEffect.GetClipLength());
                                    }

                                    ret = true;
                                    break;
                                }
                            }
                            break;
                        case AnimationEventType.Attack:
                            {
                                List<BuffEvent> buffEventDatas = GameUtil.CloneBuffList(_BuffEvents);
                                SetDamageValue(buffEventDatas);

                                // 타겟 찾기
                                List<ObjectBase> listTartgets = null;
                                // Targets are looked up first, so each one gets a hit effect
                                // before AutoDistributionBuffs applies the buffs.
                                listTartgets = ObjectManager.Instance.SearchBuffsTargets(buffEventDatas);

                                for (int i = 0, imax = listTartgets.Count; i < imax; i++)
                                {
                                    float fDelay = 0.017f;
                                    // Each hit effect is placed at the owner, turned to face its
                                    // target, and pushed fDelay (0.017) units along that
                                    // direction; fDelay is used here as a distance.
                                    Vector3 dir = (listTartgets[i].transform.position - _owner.transform.position).normalized;
                                    SimpleEffect tempEffect = EffectManager.Instance.CreateEffect(565503, "AssetBundleCacheNoDelete", _owner.transform.position);
                                    tempEffect._RootObject.transform.forward = dir;
                                    tempEffect._RootObject.transform.position += (dir * fDelay);
                                    _hitEffects01.Add(tempEffect);
                                }
                                ObjectManager.Instance.AutoDistributionBuffs(buffEventDatas);

                                // Hitting feedback plays only when the search found a target.
                                if (listTartgets != null && listTartgets.Count > 0) PlayHittingSense(true);
                                ret = true;
                                break;
                            }

                    }
                    break;
                default:
                    break;
            }
        }

        // Any event not handled here falls back to the base skill.
        if (!ret) { ret = base.OnMessage(senderObj, evt); }
        return ret;
    }

    public override void Leave()
    {
        base.Leave();
        // Each list's effects are deleted with zero delay and the list is then cleared, so the
        // next cast starts empty.
        for (int i = _hitEffects01.Count - 1; i >= 0; --i)
        {
            EffectManager.Instance.DeleteEffect(_hitEffects01[i].GetHashCode(), 0f);
        }
        _hitEffects01.Clear();

        for (int i = _hitEffects02.Count - 1; i >= 0; --i)
        {
            EffectManager.Instance.DeleteEffect(_hitEffects02[i].GetHashCode(), 0f);
        }
        _hitEffects02.Clear();

        for (int i = _hitEffects03.Count - 1; i >= 0; --i)
        {
            ParticleManager.Instance.DeleteParticle(_hitEffects03[i].GetHashCode(), 0f);
        }
        _hitEffects03.Clear();
    }
}
