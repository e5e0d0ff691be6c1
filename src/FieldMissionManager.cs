/*
 * Rolls and tracks one optional mission per dungeon stage. SetFieldMission reseeds Random with a
 * given seed so every client rolls the same result. It checks the stage's mission chance, makes a
 * weighted pick among usable missions, and binds a checker delegate for the mission type. Game
 * events reach OnMissionMessage, TimeAttack also polls through MissionUpdate, and StageClear
 * settles anything still open. Success or failure is final: both clear the delegates, set
 * _Progress and update the result UI.
 */
using System.Collections.Generic;
using UnityEngine;


public class FieldMissionManager
{
    /// <summary>
    /// A candidate mission code with its selection weight.
    /// </summary>
    private struct DungeonMissionRate
    {
        public int _code;
        public int _rate;
    }

    private const string ColumnCreateRate = "mission_rate";
    private const string ColumnCreateType = "mission_type";
    /// <summary>
    /// Only its secondary category is used, to find the group of stage-mission codes to choose
    /// from.
    /// </summary>
    private const int DungeonMissionStartCode = 550101001;

    private System.Func<MissionProgress> _missionFunc = null;
    private System.Func<MissionProgress> _missionUpdateFunc = null;

    /// <summary>
    /// Counts ObjectDestroy events; it is not reset by SetFieldMission.
    /// </summary>
    private int _curProgressCount = 0;

    public int _MissionCode { get; protected set; }
    public int _MissionNameCode { get; protected set; }
    public float _MissionValue { get; protected set; }
    public int _BonusValue { get; protected set; }
    public FieldMissionType _MissionType { get; protected set; }
    public MissionProgress _Progress { get; protected set; }

    /// <summary>
    /// Returns false when there is no current stage or the chance roll fails. Returns true once a
    /// mission is set. Passing -1 uses the current Random seed, making the roll match the global
    /// sequence rather than a synced one.
    /// </summary>
    public bool SetFieldMission(int seed = -1)
    {
        if (seed == -1)
        {
            seed = Random.seed;
        }

        int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
        if (stageCode == 0)
        {
            return false;
        }

        // The original seed is put back on both the failure and success paths.
        int originalSeed = Random.seed;
        Random.seed = seed;

        int rate = 0;
        rate = Random.Range(0, 100);

        int createRate = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, ColumnCreateRate);
        int createType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, ColumnCreateType);

        // A roll of 0 to 99 passes when it is at most the stage rate, e.g. rate 40 passes on 41 of
        // the 100 outcomes. A rate of zero or less always fails.
        if (createRate <= 0 || createRate < rate)
        {
            Random.seed = originalSeed;
            return false;
        }

        int startCode = (int)Constants.Constans.GetCategory(DungeonMissionStartCode);
        int startCode2 = Constants.Constans.GetCategory2(DungeonMissionStartCode);
        List<int> codeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.StageMission), startCode2);


        int totalRate = 0;
        List<DungeonMissionRate> rateDataList = new List<DungeonMissionRate>();
        for (int i = 0; i < codeList.Count; i++)
        {
            object useAbleData = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[i], "use_able");
            // Codes with no use_able value, or a value other than 1, are left out of the draw.
            if (useAbleData != null)
            {
                int useAble = (int)useAbleData;
                if (useAble == 1)
                {
                    int missionRate = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(codeList[i], "rate");
                    DungeonMissionRate rateData = new DungeonMissionRate();
                    rateData._code = codeList[i];
                    rateData._rate = missionRate;
                    rateDataList.Add(rateData);
                    totalRate += missionRate;
                }
            }
        }

        // Cumulative pick with <=. With weights 30 and 70, a roll of 0 to 30 picks the first and
        // 31 to 99 the second. If no candidate qualified, missionCode stays 0.
        rate = Random.Range(0, totalRate);
        int totalSum = 0;
        int missionCode = 0;
        for (int i = 0; i < rateDataList.Count; i++)
        {
            totalSum += rateDataList[i]._rate;
            if (rate <= totalSum)
            {
                missionCode = rateDataList[i]._code;
                break;
            }
        }

        _MissionCode = missionCode;
        _MissionNameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MissionCode, "name_code");
        _MissionValue = GetTypeValue(_MissionCode, createType);
        _BonusValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MissionCode, "bonus_value");

        // The mission code is cast straight to the enum, so FieldMissionType values must equal the
        // table's mission codes.
        _MissionType = (FieldMissionType)_MissionCode;
        SetMissionFunc(_MissionType);

        Random.seed = originalSeed;

        return true;
    }

    /// <summary>
    /// The stage's mission_type picks which value column is the target. Types other than 1 to 4
    /// give 0.
    /// </summary>
    private float GetTypeValue(int missionCode, int type)
    {
        switch (type)
        {
            case 1:
                return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCode, "type1_value");
            case 2:
                return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCode, "type2_value");
            case 3:
                return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCode, "type3_value");
            case 4:
                return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCode, "type4_value");
        }

        return 0;
    }

    /// <summary>
    /// Only TimeAttack gets a per-frame checker. An unknown type returns false and leaves both
    /// delegates untouched.
    /// </summary>
    private bool SetMissionFunc(FieldMissionType type)
    {
        switch (type)
        {
            case FieldMissionType.Combo:
                _missionFunc = MissionCombo;
                return true;

            case FieldMissionType.Die:
                _missionFunc = MissionDie;
                return true;

            case FieldMissionType.ObjectDestroy:
                _missionFunc = MissionObjectDestroy;
                return true;

            case FieldMissionType.Potion:
                _missionFunc = MissionPotion;
                return true;

            case FieldMissionType.Skill:
                _missionFunc = MissionSkill;
                return true;

            case FieldMissionType.TimeAttack:
                _missionFunc = MissionTimeAttack;
                _missionUpdateFunc = MissionTimeAttackUpdate;
                return true;

            case FieldMissionType.Trap:
                _missionFunc = MissionTrap;
                return true;
        }

        return false;
    }

    public void OnMissionMessage(FieldMissionType type)
    {
        // Ignores events for other mission types and any event after the mission settled, since
        // settling nulls _missionFunc.
        if (_MissionType != type || _missionFunc == null)
        {
            return;
        }

        MissionProgressResult(_missionFunc());
    }

    /// <summary>
    /// Does nothing except for an open TimeAttack mission.
    /// </summary>
    public void MissionUpdate()
    {
        if (_missionUpdateFunc == null)
            return;

        MissionProgressResult(_missionUpdateFunc());
    }

    /// <summary>
    /// None means still running, so only Success and Fail change state.
    /// </summary>
    private void MissionProgressResult(MissionProgress progress)
    {
        switch (progress)
        {
            case MissionProgress.Success:
                MissionSuccess();
                break;

            case MissionProgress.Fail:
                MissionFail();
                break;
        }
    }

    /// <summary>
    /// Only acts while the mission is still open. Combo and ObjectDestroy fail because their target
    /// was never reached. Skill, Potion, Die and Trap succeed because their triggering event never
    /// happened. TimeAttack is judged on the final clear time.
    /// </summary>
    public void StageClear()
    {
        if (_Progress != MissionProgress.None)
        {
            return;
        }

        switch (_MissionType)
        {
            case FieldMissionType.Combo:
            case FieldMissionType.ObjectDestroy:
                MissionFail();
                break;

            case FieldMissionType.Skill:
            case FieldMissionType.Potion:
            case FieldMissionType.Die:
            case FieldMissionType.Trap:
                MissionSuccess();
                break;

            case FieldMissionType.TimeAttack:
                MissionProgressResult(_missionFunc());
                break;
        }
    }

    /// <summary>
    /// Nulling both delegates makes later messages and updates no-ops. The mission button gets
    /// image 1 here and image 2 on failure.
    /// </summary>
    private void MissionSuccess()
    {
        _Progress = MissionProgress.Success;
        _missionFunc = null;
        _missionUpdateFunc = null;

        UIFieldMissionResult.Create(true);

        UIBtnFieldMission btn = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnFieldMission.GetDefaultName()) as UIBtnFieldMission;
        btn.SetMissionImage(1);
    }

    private void MissionFail()
    {
        _Progress = MissionProgress.Fail;
        _missionFunc = null;
        _missionUpdateFunc = null;

        UIFieldMissionResult.Create(false);

        UIBtnFieldMission btn = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnFieldMission.GetDefaultName()) as UIBtnFieldMission;
        btn.SetMissionImage(2);
    }

    private MissionProgress MissionCombo()
    {
        // Succeeds as soon as the current combo count reaches the target value.
        if (_MissionValue <= SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager._CurComboCount)
        {
            return MissionProgress.Success;
        }

        return MissionProgress.None;
    }

    /// <summary>
    /// Any single occurrence of the event fails the mission. The same holds for MissionPotion,
    /// MissionSkill and MissionTrap.
    /// </summary>
    private MissionProgress MissionDie()
    {
        return MissionProgress.Fail;
    }

    /// <summary>
    /// Each call counts one destroyed object and succeeds when the count reaches the target, e.g.
    /// target 5 on the fifth call.
    /// </summary>
    private MissionProgress MissionObjectDestroy()
    {
        _curProgressCount += 1;
        if (_MissionValue <= _curProgressCount)
        {
            return MissionProgress.Success;
        }

        return MissionProgress.None;

    }

    private MissionProgress MissionPotion()
    {
        return MissionProgress.Fail;
    }

    private MissionProgress MissionSkill()
    {
        return MissionProgress.Fail;
    }

    private MissionProgress MissionTimeAttack()
    {
        // Final check: success when the clear time is within the target value.
        return (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._ClearTime <= _MissionValue ? MissionProgress.Success : MissionProgress.Fail);
    }

    private MissionProgress MissionTimeAttackUpdate()
    {
        // Per-frame check: stays open while within the target value and fails once the clear time
        // goes over it.
        return (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._ClearTime <= _MissionValue ? MissionProgress.None : MissionProgress.Fail);
    }

    private MissionProgress MissionTrap()
    {
        return MissionProgress.Fail;
    }
}
