/*
 * Adds a running delta, _totalDeltaValue, to up to two receiver stats through _StatusRenewal and
 * keeps the hero's buff icon in sync. Apply seeds the delta with a signed value and applies it.
 * Each tick, SetTick removes the current delta, grows it by _tickValue and applies it again, so
 * the stats always carry exactly the current delta. ManualUpdate drives ticks and counts down the
 * total time, pausing while the stage is not playing. UnApply removes whatever delta is applied at
 * that moment.
 */
using System.Globalization;
using UnityEngine;

public class StatChangeBuff : Buff
{

    /// <summary>
    /// Normal counts down total time without ticks, Tick also changes the value periodically, and
    /// NonTime never expires on its own.
    /// </summary>
    public enum TimeType
    {
        Normal = 0,
        Tick = 1,
        NonTime = 2,
    }


    protected TimeType _timeType = TimeType.Normal;

    protected ObjectStatusType _firstTargetStatType = ObjectStatusType.None;
    protected ObjectStatusType _secondTargetStatType = ObjectStatusType.None;
    // 말 그대로 총,합의 변화량.
    protected float _totalDeltaValue = 0.0f;
    // 틱 될 때마다 변하는 값.
    protected float _tickValue = 0.0f;
    // 변화하는 주기.
    protected float _tickTime = 0.0f;
    protected bool _isUnapplyProcess = false;

    /// <summary>
    /// Only the HP and MP subclasses set this; left at None it counts as a flat amount.
    /// </summary>
    protected Constants.ObjectStatValueType _TargetStatValueType = Constants.ObjectStatValueType.None;

    public StatChangeBuff(BuffEvent buffEvent, ObjectBase receiver, ObjectStatusType firstStatType, ObjectStatusType secondStatType = ObjectStatusType.None)
        : base(buffEvent, receiver)
    {
        _firstTargetStatType = firstStatType;
        _secondTargetStatType = secondStatType;
    }

    /// <summary>
    /// The initial delta equals one tick value, so ticking adds further steps on top. A total time
    /// of exactly -10 selects NonTime even when a tick time is set, because it is checked last.
    /// </summary>
    public override void Apply()
    {
        base.Apply();

        if (IsDie())
        {
            return;
        }

        SignSet();

        _totalDeltaValue = _tickValue;
        _tickTime = _BuffTickTime;

        if (_BuffTickTime > 0)
        {
            _timeType = TimeType.Tick;
        }

        if (_BuffTotalTime == -10f)
        {
            _timeType = TimeType.NonTime;
        }

        ApplyStat();
    }

    /// <summary>
    /// Updates the UI only for the plain stat-change code, and only when the event's owner (the
    /// sender, not the receiver) is the hero and overlap data exists. The player state bar is used
    /// when present, otherwise the PVP HUD. The icon is keyed by _MakeBaseCode and shows the
    /// overlap count.
    /// </summary>
    public void SetBuffIcon()
    {
        if (Buff.IsChangeStatBuff(_BuffCode) == false)
            return;

        if (_buffEvent == null)
            return;

        if (_buffEvent._Owner == null)
            return;

        if (_buffEvent._Owner.IsHero() == false)
            return;

        if (_buffEvent._BuffOverlap == null)
            return;

        int overlapCount = _buffEvent._BuffOverlap._Count;
        int realBuffCode = 0;

        if(_buffEvent != null)
        {
            realBuffCode = _buffEvent._MakeBaseCode;
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPlayerStateBar.GetDefaultName()))
        {
            UIPlayerStateBar playerUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPlayerStateBar.GetDefaultName()) as UIPlayerStateBar;
            if (playerUI != null)
                playerUI.SetFieldBuff(realBuffCode, overlapCount);
        }

        else if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModePVPHUD.GetDefaultName()))
        {
            UIModePVPHUD playerUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePVPHUD.GetDefaultName()) as UIModePVPHUD;
            if (playerUI != null)
                playerUI.AddHeroBuff(realBuffCode, overlapCount);
        }

    }

    /// <summary>
    /// Uses the same guards and UI choice as SetBuffIcon, but removes the icon instead.
    /// </summary>
    public void RemoveBuffIcon()
    {
        if (Buff.IsChangeStatBuff(_BuffCode) == false)
            return;

        if (_buffEvent == null)
            return;

        if (_buffEvent._Owner == null)
            return;

        if (_buffEvent._Owner.IsHero() == false)
            return;

        if(_buffEvent._BuffOverlap == null)
            return;

        int overlapCount = _buffEvent._BuffOverlap._Count;
        int realBuffCode = 0;

        if (_buffEvent != null)
        {
            realBuffCode = _buffEvent._MakeBaseCode;
        }

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPlayerStateBar.GetDefaultName()))
        {
            UIPlayerStateBar playerUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPlayerStateBar.GetDefaultName()) as UIPlayerStateBar;
            if (playerUI != null)
                playerUI.RemoveFieldBuff(realBuffCode);
        }

        else if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModePVPHUD.GetDefaultName()))
        {
            UIModePVPHUD playerUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePVPHUD.GetDefaultName()) as UIModePVPHUD;
            if (playerUI != null)
                playerUI.RemoveHeroBuff(realBuffCode);
        }
    }

    protected void ApplyStat()
    {
        // Adds the same delta to both stats; slots left at None are skipped.
        if (_firstTargetStatType != ObjectStatusType.None)
        {
            _Receiver._StatusRenewal.AddStatusBuff(_firstTargetStatType, _totalDeltaValue);
        }

        if (_secondTargetStatType != ObjectStatusType.None)
        {
            _Receiver._StatusRenewal.AddStatusBuff(_secondTargetStatType, _totalDeltaValue);
        }

        SetBuffIcon();
    }

    /// <summary>
    /// Exact inverse of ApplyStat. It must run before _totalDeltaValue changes, or the amount
    /// removed would differ from the amount added.
    /// </summary>
    protected void UnapplyStat()
    {
        if (_firstTargetStatType != ObjectStatusType.None)
        {
            _Receiver._StatusRenewal.AddStatusBuff(_firstTargetStatType, -_totalDeltaValue);
        }

        if (_secondTargetStatType != ObjectStatusType.None)
        {
            _Receiver._StatusRenewal.AddStatusBuff(_secondTargetStatType, -_totalDeltaValue);
        }

        RemoveBuffIcon();
    }

    public override void UnApply()
    {
        base.UnApply();

        UnapplyStat();
    }

    /// <summary>
    /// Takes the integer part of code / 10000 and keeps its last digit, which is the fifth digit
    /// from the right. Example: 330120001 gives 33012 and digit 2, so the change is negative;
    /// 330110001 gives digit 1 and a positive change.
    /// </summary>
    protected virtual void SignSet()
    {
        int sign = int.Parse((_BuffCode * 0.0001f).ToString("0.0000", CultureInfo.InvariantCulture).Split('.')[0], CultureInfo.InvariantCulture) % 10;
        if (sign == 2)
        {
            _tickValue = -_BuffValue;
        }
        else
        {
            _tickValue = _BuffValue;
        }
    }

    /// <summary>
    /// actor inner use
    /// </summary>
    /// <param name="targetStatusType"></param>
    /// <returns></returns>
    public virtual float GetChangeValue(ObjectStatusType targetStatusType)
    {
        // Reports the whole current delta for either configured stat, so a buff on two stats
        // counts once toward each of them.
        if (_firstTargetStatType != targetStatusType &&
            _secondTargetStatType != targetStatusType)
        {
            return 0.0f;
        }

        return _totalDeltaValue;
    }

    public override void ManualUpdate()
    {
        if (_IsFinished)
        {
            return;
        }

        // In field, mode, PVP and boss raid scenes, nothing advances while a stage controller
        // exists and is not in Play, so both ticks and duration pause.
        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() ||
                 SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() ||
                 SingletonGameObjectBase<SceneManager>.Instance.IsPVPScene() ||
                 SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid())
        {
            var stageController = MapControllerBase.GetStageController();
            if (stageController != null && stageController._StageState != Constants.StageState.Play)
                return;
        }

        if (_timeType == TimeType.Tick)
        {
            // A tick fires once the countdown drops below zero and restarts at the full tick time,
            // dropping the leftover. With a 1 s tick and 0.3 s frames, the first tick fires on the
            // fourth frame.
            if (_BuffTickTime > 0.0f)
            {
                _tickTime -= Time.deltaTime;
                if (_tickTime < 0.0f)
                {
                    _tickTime = _BuffTickTime;
                    SetTick();
                }
            }
        }

        if (_timeType != TimeType.NonTime)
        {
            // Duration lives in the event itself, so ResetBuffData and the time setters change
            // what remains. The buff ends once the time passes below zero or the receiver dies;
            // stats stay applied until UnApply.
            _buffEvent._BuffTotalTime -= Time.deltaTime;

            if (_buffEvent._BuffTotalTime < 0.0f || _Receiver._IsDie)
            {
                _IsFinished = true;
            }
        }
    }

    /// <summary>
    /// With a tick value of 5, the applied delta goes 5, 10, 15 on successive ticks.
    /// </summary>
    protected virtual void SetTick()
    {
        UnapplyStat();
        _totalDeltaValue += _tickValue;
        ApplyStat();
    }

    public override bool Merge(Buff newBuff)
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

        // Caps the running delta at the incoming buff's _MaxValue before base.Merge, which
        // separately caps the event's _BuffValue and adopts the new event.
        float value = _totalDeltaValue + newBuff._BuffValue;

        if (newBuff._BuffOverlap._MaxValue < value)
        {
            value = newBuff._BuffOverlap._MaxValue;
        }

        _totalDeltaValue = value;

        return base.Merge(newBuff);
    }
}
