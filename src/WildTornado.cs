/*
 * Runs a knight tornado skill whose projectile work is delegated to a KnightWildTornado controller
 * built in Init. Enter applies the critical check and scaled invincibility. A "tornado_start"
 * particle event spawns a wind blade on the owner and, unless the owner is a puppet, has the
 * controller create projectile 0. Leave resets the skill critical before the base teardown.
 * OnMessage never defers to the base class, so it handles only that single event.
 */
using System.Collections.Generic;
using UnityEngine;

public class WildTornado : KnightSkillBase
{
    // 이펙트
    //------------------------------------------------------------------------------

    protected SimpleParticle _bladeParticle;

    /// <summary>
    /// Built once in Init with the skill code, effect level and buff list, then reused for every
    /// projectile this skill fires.
    /// </summary>
    protected KnightWildTornado _projectileController;

    public WildTornado()
    {
        _AnimationFileName = "skill06_001";
    }

    public override void Init(GameObject owner, int skillCode)
    {
        base.Init(owner, skillCode);

        // Built after base.Init, from the values the fields hold once that call returns.
        _projectileController = new KnightWildTornado(_ownerRoot, _MyCode, _EffectLevel, _BuffEvents);
    }

    /// <summary>
    /// Each level registers its start, loop and wind blade assets.
    /// </summary>
    public override void PrepareAssets()
    {
         switch (_effectLevel)
         {
             case 1:
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565509); // tornado_start01
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565510); // tornado_loop01
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565511); // wind_blade01
                 break;
             case 2:
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565606); // tornado_start02
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565607); // tornado_loop02
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565608); // wind_blade02
                 break;
             case 3:
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565706); // tornado_start03
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565707); // tornado_loop03
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565708); // wind_blade03
                 break;
             case 4:
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565719); // tornado_start04
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565720); // tornado_loop04
                 SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565724); // wind_blade04
                 break;
         }

         // The cell and mesh assets are registered for every level, including levels with no
         // level-specific set.
         SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(565508); // tornado_cell
         SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(453922); // Mesh_TribeAction
    }

    public override void PreLoadEffects()
    {
        // The loop below runs twice, filling the lists with two cell effects and four start or
        // loop particles; all are then deleted with zero delay, so the assets are loaded but none
        // stays on screen.
        List<SimpleEffect> simpleEffectList = new List<SimpleEffect>();
        List<SimpleParticle> simpleParticleList = new List<SimpleParticle>();

    // [ 이펙트 미리 로드 ] --------------------------------------------------------------

        for (int i = 1, count = 2; i <= count; ++i) // ready count
        {
            simpleEffectList.Add(SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("tornado_cell")));
            simpleParticleList.Add(SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ownerRoot.GetEffectPathKey("tornado_start" + _effectLevel)));
            simpleParticleList.Add(SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ownerRoot.GetEffectPathKey("tornado_loop" + _effectLevel)));
        }

        for (int i = simpleEffectList.Count - 1; i >= 0; --i)
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(simpleEffectList[i].GetHashCode(), 0.0f);
        simpleEffectList.Clear();

        for (int i = simpleParticleList.Count - 1; i >= 0; --i)
            SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(simpleParticleList[i].GetHashCode(), 0.0f);
        simpleParticleList.Clear();
    }

    public override void Enter()
    {
    // [ 필살기 ] -------------------------------------------------------------------------

        GameUtil.CheckUserSKillCritical(_ownerRoot, _MyCode, 1);

    // [ 스킬 사용중 무적 ] ---------------------------------------------------------------

        float invincibleTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
        // A zero or negative table value skips invincibility; above attack speed 1.0 the window
        // shrinks, so 0.9 s at speed 1.5 becomes 0.6 s.
        if (invincibleTime > 0.0f)
        {
            float attackSpeed = _ownerRoot._AtkSpeed;
            if (attackSpeed > 1.0f) invincibleTime /= attackSpeed;
            
            _ownerRoot.SetInvincible(invincibleTime);
        }

    // ------------------------------------------------------------------------------------

        base.Enter();
    }

    /// <summary>
    /// The skill critical is reset before base.Leave runs.
    /// </summary>
    public override void Leave()
    {
    // 임시편법
        GameUtil.ResetPlayerSkillCritical(_ownerRoot);
    // ------------------------------------------------------------------------------------

        base.Leave();

        // Only the reference is dropped here; the blade particle itself is not deleted by this
        // skill.
        _bladeParticle = null;
    }

    // 메시지 처리용
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        bool processed = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
    // [ Animation Event ] -------------------------------------------------------------

                case CommonEventType.AnimationEvent:

                    AnimationEvent animEvent = evt as AnimationEvent;
                    switch (animEvent._AniEventType)
                    {
    // [ Spawn Particle ] -------------------------------------------------

                        case AnimationEventType.SpawnParticle:
                            switch (animEvent._KeyName.ToLower())
                            {
                                case "tornado_start":
                                    // The blade is chosen by effect level and attached to the
                                    // owner's transform.
                                    this._bladeParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_ownerRoot.GetEffectPathKey("wind_blade" + _effectLevel),
                                                                                                                          "AssetBundleCacheNoDelete", _ownerRoot.transform);
                                    // The blade plays at the owner's attack speed, so its timing
                                    // scales with the animation.
                                    this._bladeParticle.SetPlaySpeed(_ownerRoot._AtkSpeed);

                                    // A puppet owner shows the blade but has no projectile created
                                    // by this skill.
                                    if (!_ownerRoot.IsPuppet())
                                    {
                                        this._projectileController.CreateProjectile(0);
                                    }
                                    
                                    processed = true;
                                    break;
                            }
                            break;
                    }

                    break;

    // -------------------------------------------------------------------------------
            }
        }

        // There is no base fallback, so every event other than the "tornado_start" particle spawn
        // returns false.
        return processed;
    }
}
