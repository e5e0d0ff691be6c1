/*
 * Base type for effects carried by a BuffEvent and aimed at one receiver, plus static helpers that
 * sort buff codes into groups. A buff keeps the result of the event's Clone() and exposes its
 * fields through read-through properties. Anything that edits _buffEvent changes what those
 * properties report: ResetBuffData, Merge, the time setters and subclass countdowns all do.
 * Subclasses implement Apply, ManualUpdate and UnApply. StatChangeBuff counts down and finishes in
 * ManualUpdate, while the state and damage buffs finish inside Apply. Merge folds a second buff of
 * the same kind into this one.
 */
using UnityEngine;
using ClientCommon;

public class Buff
{
    /// <summary>
    /// Set by IsDie, by one-shot subclasses at the end of Apply, and by StatChangeBuff when its
    /// time runs out; the constructor resets it to false.
    /// </summary>
    public bool _IsFinished = false;
    protected BuffEvent _buffEvent = null;
    /// <summary>
    /// Cached by Apply only when IsOnlyActor returns true; it stays null if the receiver is not an
    /// Actor, which the HP and MP helpers check for.
    /// </summary>
    protected Actor _ReceiveActor = null;

    /// <summary>
    /// Keeps the event's Clone() result and takes _RealSender from it. A null event leaves
    /// _buffEvent null, so every read-through property below would throw. A null receiver leaves
    /// _Receiver null, which IsDie then reports as dead.
    /// </summary>
    protected Buff(BuffEvent buffEvent, ObjectBase receiver)
    {
        if (buffEvent != null)
        {
            _buffEvent = buffEvent.Clone();
            _RealSender = _buffEvent.GetRealOwner();
        }

        if (receiver != null)
        {
            _Receiver = receiver;
        }

        _IsFinished = false;
    }

    public static bool IsDamageBuff(int buffCode)
    {
        // Casts the raw code to BuffCodes and defers to the enum overload.
        return IsDamageBuff((BuffCodes)buffCode);
    }

    public static bool IsDamageBuff(BuffCodes buffCode)
    {
        // True only for the six codes in the region below; every other value, including ones
        // outside the enum, falls to default.
        switch (buffCode)
        {
            #region DamageBuff
            case BuffCodes.Damage_NormalAttack:                 // 일반 공격버프
            case BuffCodes.Damage_SkillAttack:                  // 스킬 뎀지 버프
            case BuffCodes.Damage_MaxHpPer:                     // 최대 Hp 비례 뎀지 버프
            case BuffCodes.Damage_PetSkill:                     // 펫 스킬 뎀지 버프
            case BuffCodes.Damage_MonsterNormalAttack:          // 몬스터의 공격 딜 버프
            case BuffCodes.Damage_RaidBossAttack:               // 보스 레이드 보스의 스킬 공격같이 별도의 공식이 들어가는 건들
#endregion
                return true;

            default:
                return false;
        }
    }

    public static bool IsChangeStateDeBuff(int buffCode)
    {
        // Covers three groups: the listed state codes, Bash through IsDamageMotionBuff, and both
        // knockback codes through IsKnockBackBuff. Each later check runs only while no earlier one
        // has matched.
        bool isChange = false;

        switch ((BuffCodes)buffCode)
        {
            case BuffCodes.Fear:
            case BuffCodes.Stone:
            case BuffCodes.Magnet:
            case BuffCodes.Magnet2:
            case BuffCodes.Stun:
            case BuffCodes.Sleep:
            case BuffCodes.Frozen:
                isChange = true;
                break;
        }

        if (!isChange)
        {
            isChange = IsDamageMotionBuff(buffCode);
        }

        if (!isChange)
        {
            isChange = IsKnockBackBuff(buffCode);
        }

        return isChange;
    }

    public static bool IsChangeStatBuff(int buffCode)
    {
        // Compares against the raw code that BuffMaker turns into a plain StatChangeBuff;
        // SetBuffIcon and RemoveBuffIcon use it to limit UI updates to that code.
        return buffCode == 330110001;
    }

    public static bool IsNonMotionDeBuff(int buffCode)
    {
        bool isNon = false;

        switch ((BuffCodes)buffCode)
        {
            case BuffCodes.Poison:
            case BuffCodes.Slow:
            case BuffCodes.Bleeding:
            case BuffCodes.Slow_Ice:
            case BuffCodes.Slow_Tree:
            case BuffCodes.Poison2:
            case BuffCodes.FireDot:
                isNon = true;
                break;
        }

        return isNon;
    }

    public static bool IsBeneficialBuff(int buffcode)
    {
        bool isBeneficial = false;

        switch ((BuffCodes)buffcode)
        {
            case BuffCodes.Status_Up:
            case BuffCodes.Hp_Up:
            case BuffCodes.Mp_Up:
            case BuffCodes.PetSkill_HPRecovery:
            case BuffCodes.WaterShield:
            case BuffCodes.InvokeShield:
            case BuffCodes.ManaShield:
            case BuffCodes.Fake:
            case BuffCodes.MovementSpeed_Clear:
                isBeneficial = true;
                break;
        }

        return isBeneficial;
    }

    public static bool IsOustBuff(int buffcode)
    {
        bool isOust = false;
        switch ((BuffCodes)buffcode)
        {
            case BuffCodes.Oust:
            case BuffCodes.Oust2:
                isOust = true;
                break;
        }

        return isOust;
    }

    public static bool IsKnockBackBuff(int buffcode)
    {
        bool isKnockBack = false;
        switch ((BuffCodes)buffcode)
        {
            case BuffCodes.KnockBack:
            case BuffCodes.KnockBackWeaken:
                isKnockBack = true;
                break;
        }

        return isKnockBack;
    }

    public static bool IsDamageMotionBuff(int buffcode)
    {
        bool isBash = false;

        switch ((BuffCodes)buffcode)
        {
            case BuffCodes.Bash:
                isBash = true;
                break;
        }

        return isBash;
    }

    public static float GetChangeStat(ObjectBase obj, ObjectStatusType targetStatType)
    {
        // Sums GetChangeValue over every StatChangeBuff in the actor's _MyBuffs and skips other
        // buff types. Returns 0 for a non-Actor or when nothing matches. For example, two buffs
        // changing the target stat by 5 and -3 yield 2.
        float rslt = 0.0f;
        Actor actorObj = obj as Actor;
        if (actorObj != null)
        {
            for (int ii = 0; ii < actorObj._MyBuffs.Count; ii++)
            {
                StatChangeBuff buff = actorObj._MyBuffs[ii] as StatChangeBuff;
                if (buff == null)
                    continue;

                rslt += buff.GetChangeValue(targetStatType);
            }
        }

        return rslt;
    }

    //Buff에서 참조하게 됨
    public int _BuffCode { get { return _buffEvent._BuffCode; } }
    /// <summary>
    /// Every property from here down except _Receiver and _RealSender reads through _buffEvent, so
    /// after Merge swaps the event they report the merged event's values.
    /// </summary>
    public int _StatusCode { get { return _buffEvent._StatusCode; } }

    public float _BuffTickTime { get { return _buffEvent._BuffTickTime; } }
    public float _BuffTotalTime { get { return _buffEvent._BuffTotalTime; } }
    public float _BuffValue { get { return _buffEvent._BuffValue; } }
    public float _BuffValue2 { get { return _buffEvent._BuffValue2; } }
    public float _BuffValue3 { get { return _buffEvent._BuffValue3; } }
    public float _FomulaValue { get { return _buffEvent._FomulaValue; } }
    public BuffValueType _BuffVauleType { get { return _buffEvent._BuffValueType; } }

    public BuffAreaType _BuffAreaType { get { return _buffEvent._BuffAreaType; } }
    public float _BuffReach { get { return _buffEvent._BuffReach; } }
    public float _BuffAngle { get { return _buffEvent._BuffAngle; } }
    public float _BuffScope { get { return _buffEvent._BuffScope; } }
    public BuffTargrtType _TargetType { get { return _buffEvent._TargetType; } }
    public ObjectBase _Sender { get { return _buffEvent._Owner; } }
    /// <summary>
    /// Set only in the constructor and only when a receiver was given.
    /// </summary>
    public ObjectBase _Receiver { get; protected set; }
    public ObjectBase _Target { get { return _buffEvent._Target; } }
    public Vector3? _TargetPos { get { return _buffEvent._TargetPos; } }
    public BuffOverlap _BuffOverlap { get { return _buffEvent._BuffOverlap; } }

    /// <summary>
    /// Taken from the event's GetRealOwner once at construction; Merge does not update it.
    /// </summary>
    public ObjectBase _RealSender { get; protected set; }
    /// <summary>
    /// Decides whether Apply caches the receiver as an Actor; true here, and no subclass shown
    /// overrides it.
    /// </summary>
    public virtual bool IsOnlyActor()
    {
        return true;
    }

    public BuffEvent GetBuffEvent()
    {
        return _buffEvent;
    }

    /// <summary>
    /// Empty hook for subclasses; nothing in this class calls it.
    /// </summary>
    public virtual void ChangeBuffData(BuffEvent buffEvent)
    {

    }

    /// <summary>
    /// Overwrites duration, scope, angle and reach on _buffEvent. StatChangeBuff counts
    /// _BuffTotalTime down each frame, so setting it here restarts the remaining time.
    /// </summary>
    public void ResetBuffData(BuffResetValues resetData)
    {
        _buffEvent._BuffTotalTime = resetData._BuffTime;
        _buffEvent._BuffScope = resetData._BuffScope;
        _buffEvent._BuffAngle = resetData._BuffAngle;
        _buffEvent._BuffReach = resetData._BuffReach;
    }

    public bool IsDie()
    {
        // Doubles as a termination check: a missing or dead receiver marks the buff finished
        // before true is returned, so callers can simply return.
        if (_Receiver == null || _Receiver._IsDie)
        {
            _IsFinished = true;
            return true;
        }

        return false;
    }

    public virtual void Apply()
    {
        // Subclasses call this first so _ReceiveActor is ready; it becomes null when the receiver
        // is not an Actor.
        if (IsOnlyActor())
        {
            _ReceiveActor = _Receiver as Actor;
        }
    }

    public virtual void UnApply()
    {

    }

    public virtual void ManualUpdate()
    {

    }

    protected void InputBlock(AllowInputType allowInputType = AllowInputType.All)
    {
        // Touches the input controller only when the receiver is the hero; other receivers are
        // ignored.
        if (_Receiver.IsHero())
        {
            SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(allowInputType);
        }
    }

    public virtual int SetValues(params object[] args)
    {
        // The base version ignores its arguments and returns 0.
        return 0;
    }

    /// <summary>
    /// Adds the incoming value to this one, capped at the incoming buff's _MaxValue; the stack
    /// count rises only when the sum stays within the cap. Example: 10 + 5 with a max of 20 gives
    /// 15 and count + 1, while with a max of 12 it gives 12 and leaves the count unchanged.
    /// </summary>
    public virtual bool Merge(Buff newBuff)
    {
        if (newBuff._BuffOverlap == null)
        {
            Debug.LogError("new buff overlap is null");
            return false;
        }
        if (_BuffOverlap == null)
        {
            Debug.LogError("this buff overlap is null");
            return false;
        }

        float value = _BuffValue + newBuff._BuffValue;
        int count = _BuffOverlap._Count;

        if (newBuff._BuffOverlap._MaxValue < value)
        {
            value = newBuff._BuffOverlap._MaxValue;
        }
        else
        {
            ++count;
        }

        // Order matters: value and count were computed from the old event before this line adopts
        // newBuff's event object, and the results are then written into that object.
        _buffEvent = newBuff.GetBuffEvent();
        _buffEvent._BuffValue = value;
        _buffEvent._BuffOverlap._Count = count;

        return true;
    }

    /// <summary>
    /// Both time helpers edit the countdown that StatChangeBuff.ManualUpdate decrements; a positive
    /// time here extends the remaining duration.
    /// </summary>
    public void AddBuffTotalTime(float time)
    {
        _buffEvent._BuffTotalTime += time;
    }

    public void SetBuffTotalTime(float time)
    {
        _buffEvent._BuffTotalTime = time;
    }
}
