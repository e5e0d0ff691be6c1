/*
 * Rolls, picks and colours elite monsters for a stage. Init reads the stage's elite spawn rate and
 * up to three candidate monster codes from the data table. CheckSpawnable and CheckChangeToElite
 * then roll against a rate, and GetEliteMonsterInfo picks the monster and a weighted random buff.
 * All three reseed Unity's global Random with the field's synced seed and put the old seed back,
 * so every client draws the same numbers without disturbing other random users. The static colour
 * helpers turn a buff code into a material-name-to-colour table and apply it down a monster's
 * transform hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class EliteMonsterSpawnManager
{
    /// <summary>
    /// Counts picks made through GetEliteMonsterInfo since the last ResetInfo.
    /// </summary>
    int _spawnCount = 0;
    /// <summary>
    /// The info most recently returned by GetEliteMonsterInfo, or null after ResetInfo.
    /// </summary>
    public SpawnMonsterInfo _selectMonsterInfo = null;

    public List<SpawnMonsterInfo> _SpawnMonsterInfoList
    {
        // Hands out a new list each time, so callers can't add or remove candidates. The
        // SpawnMonsterInfo objects inside are still shared with the manager.
        get
        {
            if (_spawnMonsterInfoList == null)
                return new List<SpawnMonsterInfo>();
            else
                return new List<SpawnMonsterInfo>(_spawnMonsterInfoList);
        }
    }

    /// <summary>
    /// Percent chance from the stage table; zero or less turns elite spawning off.
    /// </summary>
    private int _spawnRate = 0;
    private List<SpawnMonsterInfo> _spawnMonsterInfoList = new List<SpawnMonsterInfo>();

    /// <summary>
    /// One candidate elite: monster code, level and the buff rolled for it (0 until a pick sets
    /// it).
    /// </summary>
    public class SpawnMonsterInfo
    {
        public int _code = 0;
        public int _buffCode = 0;
        public int _level = 1;
    }

    /// <summary>
    /// Must run before the other instance methods for a stage, because it rebuilds the candidate
    /// list they read.
    /// </summary>
    public void Init(int stageCode)
    {
        ResetInfo();
        // The rate comes from the stageCode argument, while the candidate codes and level below
        // come from StageManager's current stage.
        _spawnRate = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, "elite_monster_rate");
        _spawnMonsterInfoList.Clear();

        if (_spawnRate > 0)
        {
            // Column suffixes 1 to 3 name the candidate columns, so the list always holds exactly
            // three entries when the rate is positive.
            int eliteMonMaxNum = 3;
            int stage = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
            int monLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stage, "monster_level");
            for (int i = 1; i <= eliteMonMaxNum; i++)
            {
                // Builds the column name, e.g. i = 2 gives "elite_monster2_code".
                StringBuilder sb = new StringBuilder();
                sb.Append("elite_monster");
                sb.Append(i);
                sb.Append("_code");
                int spawnCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stage, sb.ToString());
                SpawnMonsterInfo spawnInfo = new SpawnMonsterInfo();
                spawnInfo._code = spawnCode;
                spawnInfo._level = monLevel;

                _spawnMonsterInfoList.Add(spawnInfo);
            }
        }
    }

    /// <summary>
    /// Returns false without drawing when the rate is off, there are no candidates, or no synced
    /// seed exists (seed zero or less).
    /// </summary>
    public bool CheckSpawnable()
    {
        if (_spawnRate <= 0)
            return false;

        if (_spawnMonsterInfoList.Count <= 0)
            return false;

        int seed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed();
        if (seed <= 0)
            return false;

        // The old seed is saved so both return paths can restore it and leave later Random calls
        // unaffected by this deterministic draw.
        int oldSeed = Random.seed;
        Random.seed = seed;
        int randNum = Random.Range(0, 100);
        // Random.Range(0, 100) yields 0 to 99, so a rate of 30 passes on 0 to 30, which is 31 of
        // the 100 outcomes.
        if (_spawnRate >= randNum)
        {
            Random.seed = oldSeed;
            return true;
        }
        Random.seed = oldSeed;
        return false;
    }

    /// <summary>
    /// Same seeded draw as CheckSpawnable, but against a caller-given rate. Given the same synced
    /// seed, both methods draw the same number.
    /// </summary>
    public bool CheckChangeToElite(int rate)
    {
        int seed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed();
        if (seed <= 0)
            return false;

        int oldSeed = Random.seed;

        Random.seed = seed;
        int randNum = Random.Range(0, 100);
        if (rate >= randNum)
        {
            Random.seed = oldSeed;
            return true;
        }

        Random.seed = oldSeed;
        return false;
    }

    /// <summary>
    /// With no argument, picks one of the stage candidates at random. With an argument, copies its
    /// code and level instead. In both cases it rolls a buff and records the result in
    /// _selectMonsterInfo. Returns null when there are no candidates.
    /// </summary>
    public SpawnMonsterInfo GetEliteMonsterInfo(SpawnMonsterInfo monInfo = null)
    {
        int oldSeed = Random.seed;
        int seed = SingletonGameObjectBase<FieldPlayManager>.Instance.GetSyncedSeed();

        Random.seed = seed;

        SpawnMonsterInfo spawnMon = null;

        if (_spawnMonsterInfoList == null || _spawnMonsterInfoList.Count <= 0)
        {
            Random.seed = oldSeed;
            return null;
        }

        if (monInfo == null)
        {
            // The int overload excludes the upper bound, so the index always stays within the
            // list.
            int index = Random.Range(0, _spawnMonsterInfoList.Count);
            spawnMon = _spawnMonsterInfoList[index];
        }

        else
        {
            // A fresh object, so the buff written below does not touch the caller's monInfo.
            spawnMon = new SpawnMonsterInfo();
            spawnMon._code = monInfo._code;
            spawnMon._level = monInfo._level;
        }

        // Drawn while the synced seed is still active, so the buff is deterministic too. On the
        // random-candidate path this overwrites _buffCode on the shared list entry.
        spawnMon._buffCode = GetRandomBuff();
        Random.seed = oldSeed;

        _spawnCount++;
        _selectMonsterInfo = spawnMon;
        return spawnMon;
    }

    /// <summary>
    /// Weighted pick over the buff codes in the ModeBuff category group 201, using each code's
    /// "rate" column. Draws from whatever state Random currently has. Returns 0 when the group is
    /// empty.
    /// </summary>
    public static int GetRandomBuff()
    {
        int returnValue = 0;
        List<int> buffCodeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBuff), 201);
        int buffCodeCount = buffCodeList.Count;
        if (buffCodeCount > 0)
        {
            int i = 0;
            float[] rate = new float[buffCodeCount];
            // Turns the weights into running totals, e.g. weights 10, 30, 60 become 10, 40, 100.
            for (i = 0; i < buffCodeCount; ++i)
            {
                rate[i] = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCodeList[i], "rate");
                if (i != 0)
                    rate[i] += rate[i - 1];
            }

            // The float overload can return the top value itself. With totals 10, 40, 100, a draw
            // of 25 stops at index 1 (40 > 25).
            float randVal = Random.Range(0f, rate[buffCodeCount - 1]);
            for (i = 0; i < buffCodeCount; ++i)
            {
                if (rate[i] > randVal)
                {
                    return buffCodeList[i];
                }
            }
        }
        // Reached when the group is empty or no total exceeds the draw, e.g. when every weight is
        // zero.
        return returnValue;
    }

    public void ResetInfo()
    {
        _selectMonsterInfo = null;
        _spawnCount = 0;
    }

    /// <summary>
    /// Looks up the palette for the buff and recolours the monster only when the palette has
    /// entries.
    /// </summary>
    public static void SetEffectColor(Transform mon, int buffCode)
    {
        Dictionary<string, Color> colorDic = GetColorList(buffCode);

        if (colorDic.Count > 0)
        {
            SetColors(mon, colorDic);
        }
    }

    /// <summary>
    /// Recurses through every child, so one call on the root recolours the whole model.
    /// </summary>
    public static void SetColors(Transform trans, Dictionary<string, Color> colorList)
    {
        if (trans.renderer != null && trans.renderer.materials != null)
        {
            // Unity's Renderer.materials gives this renderer its own material instances, so the
            // colour change doesn't reach other objects sharing the asset.
            System.Collections.IEnumerator enumer = trans.renderer.materials.GetEnumerator();
            while (enumer.MoveNext())
            {
                Material mat = (Material)enumer.Current;
                string matName = mat.name;
                // Cuts the name just before " (", e.g. "ring2_color (Instance)" becomes
                // "ring2_color" to match the palette keys.
                int subIdx = matName.IndexOf('(');
                matName = matName.Substring(0, subIdx - 1);
                if (colorList.ContainsKey(matName))
                {
                    mat.SetColor("_Color", colorList[matName]);
                }
            }
        }

        for (int i = 0; i < trans.childCount; ++i)
        {
            SetColors(trans.GetChild(i), colorList);
        }
    }

    /// <summary>
    /// Picks the palette from the buff code's last decimal digit, e.g. 1035 % 10 = 5. Each entry
    /// maps a material name to a colour whose 0 to 255 channels are divided by 255 into Unity's 0
    /// to 1 range. Digits without their own case fall to default, which has the same entries as
    /// case 1.
    /// </summary>
    public static Dictionary<string, Color> GetColorList(int buffCode)
    {
        Dictionary<string, Color> _changeColorList = new Dictionary<string, Color>();
        int colorCode = buffCode % 10;
        switch (colorCode)
        {
            case 5:
                {
                    _changeColorList.Add("color_red_color_adi2", new Color(255 / 255.0f, 101 / 255.0f, 43 / 255.0f, 156 / 255.0f));
                    _changeColorList.Add("red_lazer_launch3", new Color(255 / 255.0f, 101 / 255.0f, 43 / 255.0f, 156 / 255.0f));
                    _changeColorList.Add("trans01_w_color", new Color(255 / 255.0f, 101 / 255.0f, 43 / 255.0f, 102 / 255.0f));
                    _changeColorList.Add("elite_energy_tile", new Color(255 / 255.0f, 101 / 255.0f, 43 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("ring2_color", new Color(255 / 255.0f, 101 / 255.0f, 43 / 255.0f, 255 / 255.0f));
                }
                break;

            case 2:
                {
                    _changeColorList.Add("color_red_color_adi2", new Color(54 / 255.0f, 255 / 255.0f, 38 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("red_lazer_launch3", new Color(54 / 255.0f, 255 / 255.0f, 38 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("trans01_w_color", new Color(54 / 255.0f, 255 / 255.0f, 38 / 255.0f, 185 / 255.0f));
                    _changeColorList.Add("elite_energy_tile", new Color(54 / 255.0f, 255 / 255.0f, 38 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("ring2_color", new Color(54 / 255.0f, 255 / 255.0f, 38 / 255.0f, 255 / 255.0f));
                }
                break;

            case 3:
                {
                    _changeColorList.Add("color_red_color_adi2", new Color(24 / 255.0f, 255 / 255.0f, 226 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("red_lazer_launch3", new Color(84 / 255.0f, 255 / 255.0f, 234 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("trans01_w_color", new Color(24 / 255.0f, 255 / 255.0f, 226 / 255.0f, 120 / 255.0f));
                    _changeColorList.Add("elite_energy_tile", new Color(24 / 255.0f, 255 / 255.0f, 226 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("ring2_color", new Color(24 / 255.0f, 255 / 255.0f, 226 / 255.0f, 255 / 255.0f));
                }
                break;

            case 4:
                {
                    _changeColorList.Add("color_red_color_adi2", new Color(15 / 255.0f, 27 / 255.0f, 255 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("red_lazer_launch3", new Color(15 / 255.0f, 27 / 255.0f, 255 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("trans01_w_color", new Color(15 / 255.0f, 27 / 255.0f, 255 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("elite_energy_tile", new Color(15 / 255.0f, 27 / 255.0f, 255 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("ring2_color", new Color(15 / 255.0f, 27 / 255.0f, 255 / 255.0f, 255 / 255.0f));
                }
                break;

            case 1:
                {
                    _changeColorList.Add("color_red_color_adi2", new Color(255 / 255.0f, 0 / 255.0f, 0 / 255.0f, 128 / 255.0f));
                    _changeColorList.Add("red_lazer_launch3", new Color(255 / 255.0f, 101 / 255.0f, 38 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("trans01_w_color", new Color(255 / 255.0f, 25 / 255.0f, 25 / 255.0f, 186 / 255.0f));
                    _changeColorList.Add("elite_energy_tile", new Color(255 / 255.0f, 0 / 255.0f, 0 / 255.0f, 128 / 255.0f));
                    _changeColorList.Add("ring2_color", new Color(255 / 255.0f, 0 / 255.0f, 0 / 255.0f, 128 / 255.0f));
                }
                break;

            default:
                {
                    _changeColorList.Add("color_red_color_adi2", new Color(255 / 255.0f, 0 / 255.0f, 0 / 255.0f, 128 / 255.0f));
                    _changeColorList.Add("red_lazer_launch3", new Color(255 / 255.0f, 101 / 255.0f, 38 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("trans01_w_color", new Color(255 / 255.0f, 25 / 255.0f, 25 / 255.0f, 186 / 255.0f));
                    _changeColorList.Add("elite_energy_tile", new Color(255 / 255.0f, 0 / 255.0f, 0 / 255.0f, 128 / 255.0f));
                    _changeColorList.Add("ring2_color", new Color(255 / 255.0f, 0 / 255.0f, 0 / 255.0f, 128 / 255.0f));
                }
                break;
            // Listed after default, but C# matches cases by value, so digit 6 still lands here.
            case 6:
                {
                    _changeColorList.Add("color_red_color_adi2", new Color(91 / 255.0f, 38 / 255.0f, 255 / 255.0f, 185 / 255.0f));
                    _changeColorList.Add("red_lazer_launch3", new Color(91 / 255.0f, 38 / 255.0f, 255 / 255.0f, 185 / 255.0f));
                    _changeColorList.Add("trans01_w_color", new Color(91 / 255.0f, 38 / 255.0f, 255 / 255.0f, 185 / 255.0f));
                    _changeColorList.Add("elite_energy_tile", new Color(91 / 255.0f, 38 / 255.0f, 255 / 255.0f, 255 / 255.0f));
                    _changeColorList.Add("ring2_color", new Color(91 / 255.0f, 38 / 255.0f, 255 / 255.0f, 255 / 255.0f));
                }
                break;
        }

        return _changeColorList;
    }
}
