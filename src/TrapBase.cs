/*
 * Provides the shared behaviour of traps built on a monster base. Setup fills level, vision,
 * critical chance, scale, the broken flag and optional HP from the data table row for _ObjectCode.
 * SettingTarget picks the nearest eligible actor from the threat list. Outgoing buff events are
 * stamped with the trap's attack values and scaled by its size, and incoming damage events lower
 * HP by their break power and show a hit effect. Several base hooks, such as spawning and the HP
 * bar, are overridden as no-ops.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrapBase : MonsterRootBase
{
    public bool _IsBroken { get; protected set; }

    public TrapBase()
    {

    }

    protected override void Awake()
    {
        base.Awake();

        _ExtendSight = false;

        // The type is rebuilt from Undefined so only the Trap flag is set, whatever the base Awake
        // assigned.
        _ObjectType = Constants.ObjectType.Undefined;
        _ObjectType |= Constants.ObjectType.Trap;

        // Two reusable hit effect slots, filled by BeatenEffect: index 0 for critical hits and
        // index 1 for normal hits.
        _beatenEffects = new GameObject[2];

        _IsDetect = false;
    }

    /// <summary>
    /// Left empty without calling base, so the base component setup does not run for traps.
    /// </summary>
    protected override void InitObjectRootComponent()
    {
        
    }

    /// <summary>
    /// Likewise empty, so none of the base spawn logic runs.
    /// </summary>
    protected override void _Spawn()
    {
        
    }

    protected override void SetTypes()
    {
        // Existence flags start from Undefined and gain only Normal and Trap.
        _ExistType = Constants.ActorExistType.Undefined;
        _ExistType |= Constants.ActorExistType.Normal;
        _ExistType |= Constants.ActorExistType.Trap;
    }

    public override void InitActorParameter()
    {
        _Level = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "level");

        // Vision is the table value times 0.01, e.g. 250 becomes 2.5.
        _StatusRenewal.SetStatus(
            ObjectStatusType.Total_Vision,
            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "vision") * 0.01f);

        // The column is unboxed as int before the float conversion, so it has to hold an int or
        // the cast throws.
        _StatusRenewal.SetStatus(
            ObjectStatusType.Total_CriticalProbability,
            (float)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "critical"));

        _Scale = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "scale");
        // The whole transform is scaled uniformly by the table value; SetSendBuffEvent applies the
        // same factor to buff ranges.
        transform.localScale = Vector3.one * _Scale;

        // Any nonzero "broken" value sets the flag.
        _IsBroken = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "broken") == 0 ? false : true;

        // HP is optional: without an "hp" column, max and current HP stay as they were; with one,
        // current HP is set to _MaxHp right after the max HP status is written.
        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ObjectCode, "hp"))
        {
            _StatusRenewal.SetStatus(ObjectStatusType.Level_MaxHP, System.Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "hp")));

            _CurrentHp = _MaxHp;
        }
    }

    public bool IsStageComplete()
    {
        // Returns false when no stage controller exists, so a trap outside a stage never counts as
        // complete.
        MapControllerBase ctrl = MapControllerBase.GetStageController();
        if (ctrl == null)
        {
            return false;
        }
        return (ctrl._StageState == Constants.StageState.Complete);
    }

    /// <summary>
    /// Calls ChangeTarget and returns true only when a target was chosen; otherwise returns false
    /// without touching the current target.
    /// </summary>
    public bool SettingTarget()
    {
        if (IsStageComplete() == true)
        {
            return false;
        }

        // In party play only the network master picks targets; other clients return false here.
        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay && !SingletonGameObjectBase<PartyNetManager>.Instance._NetMaster)
        {
            return false;
        }

        Actor mainTarget = null;
        List<ObjectBase> threatList = _ThreatLevelList.GetThreatObjectList();


        // Candidates are skipped when they are not Actors, are dead, are escort NPCs, or have an
        // order level above 1 in the threat list.
        for(int i = 0, count = threatList.Count; i < count; ++i)
        {
            Actor target = threatList[i] as Actor;
            if (target == null)
            {
                continue;
            }

            if (target._IsDie)
            {
                continue;
            }

            if (target is EscortNpc)
            {
                continue;
            }

            if (_ThreatLevelList.GetOrderLevel(target._UniqueCode) > 1)
            {
                continue;
            }

            // The first candidate is taken as is; later ones replace it only when strictly closer,
            // so ties keep the earlier entry.
            if (mainTarget == null)
            {
                mainTarget = target;
            }
            else
            {
                // Distance is measured on the XZ plane to the target's edge and clamped at zero,
                // e.g. trap at origin, A at (3, y, 4) with radius 1 gives 4, B at (2, y, 0) with
                // radius 3 gives 0, so B wins.
                float targetDist = Vector3.Distance
                (
                    new Vector3(transform.position.x, 0f, transform.position.z),
                    new Vector3(target.transform.position.x, 0f, target.transform.position.z)
                ) - target._Radius;
                if (targetDist < 0f)
                {
                    targetDist = 0f;
                }

                float mainDist = Vector3.Distance
                (
                    new Vector3(transform.position.x, 0f, transform.position.z),
                    new Vector3(mainTarget.transform.position.x, 0f, mainTarget.transform.position.z)
                ) - mainTarget._Radius;
                if (mainDist < 0f)
                {
                    mainDist = 0f;
                }


                if (targetDist < mainDist)
                {
                    mainTarget = target;
                }
            }
        }

        if (mainTarget != null)
        {
            ChangeTarget(mainTarget);
            return true;
        }

        return false;
    }

    public override void SetSendBuffEvent(BuffEvent evt)
    {
        // Damage fields are overwritten with the trap's own attack range and critical chance, with
        // no critical bonus and an ignore-defense value of 1; other events only get the scope
        // change.
        DamageEvent dmgEvt = evt as DamageEvent;

        if (dmgEvt != null)
        {
            dmgEvt._NormalAtkMin = _MinNormalAtk;
            dmgEvt._NormalAtkMax = _MaxNormalAtk;
            dmgEvt._CriProbability = _CriProbability;
            dmgEvt._CriAtkAddRatio = 0f;
            dmgEvt._IgnoreDefenseValue = 1f;
        }

        // Every event's scope is multiplied by the trap scale, e.g. scope 2 on a trap of scale 1.5
        // becomes 3.
        evt._BuffScope = evt._BuffScope * _Scale;
    }

    /// <summary>
    /// Left empty so no base HP bar refresh runs for traps.
    /// </summary>
    public override void RefreshHpBar()
    {
        
    }

    /// <summary>
    /// Only damage events have any effect and no Buff is created; the result is always null.
    /// </summary>
    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        DamageEvent dmgEvt = buffEvent as DamageEvent;

        if (dmgEvt != null)
        {
            TakeDamage(dmgEvt);
        }

        return null;
    }

    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        DamageEvent dmgEvt = buffEvent as DamageEvent;
        if (dmgEvt == null)
        {
            return;
        }
        // HP falls by the event's object break power rather than its attack values; the second
        // argument tells AddHp whether the event is a NetDamageEvent.
        AddHp(-dmgEvt._ObjectBreakPower,buffEvent is NetDamageEvent);

        // 캐싱시킬 때 거기에 있는 캐릭터들의 소리가 난다
        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType() == false)
        {
            PlayHitSound(dmgEvt._HitSoundPathKey, 1f);
        }

        if (effect)
        {
            BeatenEffect(dmgEvt, false);
        }
    }

    public override void BeatenEffect(BuffEvent buffEvent, bool isCritical)
    {
        switch (buffEvent._BuffEventType)
        {
            // Only Damage and ProjectileDamage events produce an effect; other types do nothing.
            case BuffEventType.Damage:
            case BuffEventType.ProjectileDamage:
                {
                    DamageEvent dmgEvt = buffEvent as DamageEvent;
                    if (dmgEvt == null)
                    {
                        return;
                    }

                    // The hit direction points from the attacker toward the trap. It comes from
                    // the event's target position first, else its owner's position, else the
                    // trap's backward direction when the result is zero.
                    Vector3 dir = new Vector3(0f, 0f, 0f);

                    if (dmgEvt._TargetPos != null)
                    {
                        dir = (transform.position - dmgEvt._TargetPos.Value).normalized;
                    }
                    else if (dmgEvt._Owner != null)
                    {
                        dir = (transform.position - dmgEvt._Owner.transform.position).normalized;
                    }

                    if (dir == Vector3.zero)
                    {
                        dir = -transform.forward;
                    }

                    // Flattened to the horizontal plane before the rotation is built from it.
                    dir.y = 0f;
                    dir.Normalize();

                    Quaternion localRot = Quaternion.LookRotation(dir, transform.up);

                    switch (dmgEvt._Direction)
                    {
                        case ProgressDirection.RightToLeft:
                            dir = localRot * Quaternion.Euler(new Vector3(0f, -45f, 0f)) * Vector3.forward;
                            break;
                        case ProgressDirection.LeftToRight:
                            dir = localRot * Quaternion.Euler(new Vector3(0f, 45f, 0f)) * Vector3.forward;
                            break;
                    }

                    int pathKey = 0;
                    int effIndex = 0;
                    // Critical hits use slot 0 and normal hits slot 1, each with its own effect
                    // key.
                    if (isCritical)
                    {
                        pathKey = 550119;
                        effIndex = 0;
                    }
                    else
                    {
                        pathKey = 550117;
                        effIndex = 1;
                    }

                    Vector3 pos = transform.position;
                    // Offsets the effect 0.008 units (1 × 0.01 × 0.8) back toward the attacker and
                    // 0.009 units up.
                    pos += localRot * Vector3.back * 1f * 0.01f * 0.8f;
                    pos.y += 0.009f;

                    // While this type is being cached, the effect is placed at (0, -100, 0)
                    // instead of at the trap.
                    if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
                    {
                        pos = new Vector3(0f, -100f, 0f);
                    }

                    // An effect already in the slot is reused through ResetBeatenEffect at the new
                    // position; an empty slot is handed to AddBeatenEffect with this trap and the
                    // slot index.
                    if (_beatenEffects[effIndex] != null)
                    {
                        SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(_beatenEffects[effIndex], pos);
                    }
                    else
                    {
                        SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect(
                            this,
                            effIndex,
                            pathKey,
                            "AssetBundleCacheAutoDelete",
                            pos);
                    }
                }
                break;
        }
    }
}
