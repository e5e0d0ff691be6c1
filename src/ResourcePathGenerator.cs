/*
 * Editor-side tool that reads resource names out of data table columns and writes them to text
 * files under c:\ResourceKeys, driven by three inspector flags that Update polls while the editor
 * is not playing. GenerateTableResource and AddGenerateTableResourceByOldList build full paths
 * with GetTableResourcePathDic (prefix + cell value + suffix). AddList numbers those paths into
 * per-type key ranges starting at 100000, 200000 and 400000, and CreatePathFile writes them as
 * `_paths.Add(key, "path");` lines. TransitionTables builds the same kind of paths row by row,
 * turns each into a number through ResourcePathManager.FindKey, and writes one file of keys per
 * category and column through CreateKeyFile. Every step depends on the tables loaded in the
 * constructor. ResourcePathManager both seeds the added-list run through GetPaths and supplies the
 * keys for the conversion files.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>테이블에서 실제 사용할 리소스 경로를 생성.</summary>
[ExecuteInEditMode]
public class ResourcePathGenerator : SingletonGameObjectBase<ResourcePathGenerator>
{
    /// <summary>리소스타입.</summary>
    public enum ResourceType
    {
        /// <summary>텍스쳐</summary>
        Texture = 100000,
        /// <summary>프리팹</summary>
        Prefab = 200000,
        /// <summary>UI프리팹</summary>
        UiPrefab = 300000,
        /// <summary>단일 사운드</summary>
        Sound = 400000
    }

    /// <summary>리소스 생성처리 체크.</summary>
    public bool isGenerate;
    /// <summary>테이블 경로를 key값으로 변환 처리 체크.</summary>
    public bool isTransitionTablePathToKey;

    /// <summary>추가 리소스 생성.</summary>
    public bool isGenerateAdded;

    /// <summary>생성자.</summary>
    private ResourcePathGenerator()
    {
        // 테이블 값을 읽어들임.
        SingletonGameObjectBase<OBTARIX.DataTable>.Instance.LoadDataTables(null);
    }

    /// <summary>
    /// 테이블에서 읽을 수 있는 전체 리소스를 쓰는 경로를 리스트화하여 파일로 생성함.
    /// ** 경로의 추가도 같은 파일을 열어서 이처럼 처리해야함.
    /// </summary>
    public void GenerateTableResource()
    {
        // 키값을 이용한 경로 저장함.
        SortedDictionary<int, string> paths = new SortedDictionary<int, string>();
        // 받아온 경로값을 매칭함.
        SortedDictionary<string, string> pathDictionary = new SortedDictionary<string, string>();

        // 업적 일반 아이콘 경로.
        pathDictionary = GetTableResourcePathDic(520, "icon_name", "UI/Textures/Achieve/", "_normal");
        // 100000 is the value of ResourceType.Texture. AddList starts at this base and moves up
        // past keys already in use, so on the first call into the empty dictionary the achievement
        // icons get 100000, 100001 and so on, in sorted path order. Each later texture call
        // continues after the highest texture key handed out so far. Because numbering follows
        // call order, inserting a call above an existing one shifts the keys of every later
        // texture entry.
        AddList(paths, pathDictionary, 100000);

        // 업적 애니메이션 아이콘 경로.
        pathDictionary = GetTableResourcePathDic(520, "icon_name", "UI/Textures/Achieve/", "_disable");
        // The same column with the "_disable" suffix gives different full paths, so these are not
        // dropped as duplicates and take the keys after the "_normal" entries.
        AddList(paths, pathDictionary, 100000);

        // 업적 일별 일반 아이콘 경로.
        pathDictionary = GetTableResourcePathDic(521, "icon_name", "UI/Textures/Achieve/", "_normal");
        AddList(paths, pathDictionary, 100000);

        // 업적 일별 애니메이션 아이콘 경로.
        pathDictionary = GetTableResourcePathDic(521, "icon_name", "UI/Textures/Achieve/", "_disable");
        AddList(paths, pathDictionary, 100000);

        // 업적 주별 일반 아이콘 경로.
        pathDictionary = GetTableResourcePathDic(522, "icon_name", "UI/Textures/Achieve/", "_normal");
        AddList(paths, pathDictionary, 100000);

        // 업적 주별 애니메이션 아이콘 경로.
        pathDictionary = GetTableResourcePathDic(522, "icon_name", "UI/Textures/Achieve/", "_disable");
        AddList(paths, pathDictionary, 100000);

        // 업적 월별 일반 아이콘 경로.
        pathDictionary = GetTableResourcePathDic(523, "icon_name", "UI/Textures/Achieve/", "_normal");
        AddList(paths, pathDictionary, 100000);

        // 업적 월별 애니메이션 아이콘 경로.
        pathDictionary = GetTableResourcePathDic(523, "icon_name", "UI/Textures/Achieve/", "_disable");
        AddList(paths, pathDictionary, 100000);

        // 아이템.
        pathDictionary = GetTableResourcePathDic(250, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // 버프.
        pathDictionary = GetTableResourcePathDic(330, "icon", "UI/Textures/Buff/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // 건물 건설 버튼 아이콘.
        pathDictionary = GetTableResourcePathDic(200, "icon_name", "UI/Textures/Building/Icon/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        // 건물 리소스.
        pathDictionary = GetTableResourcePathDic(200, "prefab_key", "Buildings/", string.Empty);
        // 200000 is ResourceType.Prefab. Prefab paths get their own numbering run, independent of
        // how many textures came before, as long as the texture range stays below it.
        AddList(paths, pathDictionary, 200000);
        // 건물 사운드.
        pathDictionary = GetTableResourcePathDic(200, "sound", "Sounds/Object/Building/", string.Empty);
        // 400000 is ResourceType.Sound, so building sounds start their own key range.
        AddList(paths, pathDictionary, 400000);

        // 캐릭터 기본.
        pathDictionary = GetTableResourcePathDic(300, "prefab_key", "UI/Textures/Actor/", string.Empty);
        // The prefab_key column is reused here as a texture name. With the UI/Textures/Actor/
        // prefix it forms a different path from the building or item prefab entries, so it is
        // numbered as a texture.
        AddList(paths, pathDictionary, 100000);
        // 캐릭터 생성 실루엣.
        pathDictionary = GetTableResourcePathDic(300, "prefab_key", "UI/Textures/Actor/", "_create_disable");
        AddList(paths, pathDictionary, 100000);
        // 캐릭터 생성.
        pathDictionary = GetTableResourcePathDic(300, "prefab_key", "UI/Textures/Actor/", "_create_normal");
        AddList(paths, pathDictionary, 100000);
        // 캐릭터 파티 캐릭터.
        pathDictionary = GetTableResourcePathDic(300, "party_name", "UI/Textures/Actor/", "_normal");
        AddList(paths, pathDictionary, 100000);
        // 캐릭터 파티 실루엣.
        pathDictionary = GetTableResourcePathDic(300, "party_name", "UI/Textures/Actor/", "_disable");
        AddList(paths, pathDictionary, 100000);

        // 캐릭터 스킬.
        pathDictionary = GetTableResourcePathDic(321, "icon_img_key", "UI/Textures/Skill/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // 첫번째 인벤 아이템 카테고리.
        pathDictionary = GetTableResourcePathDic(140, "item_img_key", "UI/Textures/", string.Empty);
        // Categories 140, 110 and 100 to 109 share the same column and prefix. An image name that
        // appears in several of them produces the same path, and AddList keeps only the first
        // occurrence.
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(110, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(100, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(102, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(103, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(104, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(105, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(106, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(107, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(108, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(109, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        // With an empty prefix and suffix, the cell value itself is the stored path. The texture
        // and prefab paths from the same rows stay apart because they are built from different
        // columns and numbered from different bases.
        pathDictionary = GetTableResourcePathDic(100, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(102, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(103, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(104, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(105, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(106, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(107, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(108, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(109, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        // 이펙트 정보.
        pathDictionary = GetTableResourcePathDic(120, "item_img_key", "UI/Textures/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // 스테이지 버프.
        pathDictionary = GetTableResourcePathDic(331, "icon", "UI/Textures/ModeBuffIcon/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(332, "icon", "UI/Textures/ModeBuffIcon/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(333, "icon", "UI/Textures/ModeBuffIcon/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // 몬스터 기본.
        pathDictionary = GetTableResourcePathDic(400, "icon", "UI/Textures/Stage/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(401, "icon", "UI/Textures/Stage/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(402, "icon", "UI/Textures/Stage/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(403, "icon", "UI/Textures/Stage/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(404, "icon", "UI/Textures/Stage/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(405, "icon", "UI/Textures/Stage/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(480, "icon", "UI/Textures/Stage/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // The prefix ends in "illust_", so the cell value is joined straight onto it. For example,
        // a cell "m01" becomes "UI/Textures/Monster/illust_m01", which is distinct from the Stage
        // icon path built from the same cell above.
        pathDictionary = GetTableResourcePathDic(400, "icon", "UI/Textures/Monster/illust_", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(401, "icon", "UI/Textures/Monster/illust_", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(402, "icon", "UI/Textures/Monster/illust_", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(403, "icon", "UI/Textures/Monster/illust_", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(404, "icon", "UI/Textures/Monster/illust_", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(405, "icon", "UI/Textures/Monster/illust_", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(480, "icon", "UI/Textures/Monster/illust_", string.Empty);
        AddList(paths, pathDictionary, 100000);
        
        // Monster prefab keys are used unchanged as paths in the 200000 range. If one matches a
        // path already added from the item categories, it is skipped rather than given a second
        // key.
        pathDictionary = GetTableResourcePathDic(400, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(401, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(402, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(403, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(404, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(405, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(480, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        // NPC 기본.
        pathDictionary = GetTableResourcePathDic(440, "icon", "UI/Textures/Npc/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        // One icon column feeds three texture folders. Each prefix yields a separate path and
        // therefore a separate key.
        pathDictionary = GetTableResourcePathDic(440, "icon", "UI/Textures/NpcPortrait/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(440, "icon", "UI/Textures/NpcThumbNail/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        pathDictionary = GetTableResourcePathDic(440, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        // PET 정보.
        pathDictionary = GetTableResourcePathDic(470, "icon", "UI/Textures/Pet/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(470, "icon", "UI/Textures/Pet/image/on/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(470, "icon", "UI/Textures/Pet/image/off/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(470, "icon", "UI/Textures/Pet/CutIn/spawn/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(470, "icon", "UI/Textures/Pet/CutIn/silhouette/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        pathDictionary = GetTableResourcePathDic(470, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        // PET 스킬.
        pathDictionary = GetTableResourcePathDic(472, "icon_img_key", "UI/Textures/Skill/", string.Empty);
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(471, "icon_img_key", "UI/Textures/Skill/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // 퀘스트.
        pathDictionary = GetTableResourcePathDic(500, "code", "Quest/", string.Empty);
        // Quest codes become prefab paths under Quest/, numbered in the prefab range after all the
        // prefab paths added above.
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(501, "code", "Quest/", string.Empty);
        AddList(paths, pathDictionary, 200000);
        pathDictionary = GetTableResourcePathDic(502, "code", "Quest/", string.Empty);
        AddList(paths, pathDictionary, 200000);

        // Rune images are numbered as textures.
        pathDictionary = GetTableResourcePathDic(344, "rune_img", "UI/Textures/Rune/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // 스테이지 정보.
        pathDictionary = GetTableResourcePathDic(636, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        // 스테이지 프리팹.
        pathDictionary = GetTableResourcePathDic(610, "prefab_key", "Prefabs/Stage/", string.Empty);
        AddList(paths, pathDictionary, 200000);
        // Stage background music is numbered in the sound range, after the building sounds.
        pathDictionary = GetTableResourcePathDic(610, "bgm", "Sounds/Bgm/", string.Empty);
        AddList(paths, pathDictionary, 400000);

        // 이그니션.
        pathDictionary = GetTableResourcePathDic(630, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        // 생성될 NPC 정보.
        pathDictionary = GetTableResourcePathDic(441, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        pathDictionary = GetTableResourcePathDic(490, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        // ** 아래 항목들은 중복됨으로 위에서 정리하지 못하였음. **
        // 머니.
        pathDictionary = GetTableResourcePathDic(101, "item_img_key", "UI/Textures/", string.Empty);
        // Keys are handed out in call order, so calls appended at the end leave the numbers of all
        // earlier entries untouched. Paths from category 101 that already appeared earlier keep
        // their earlier key and add nothing.
        AddList(paths, pathDictionary, 100000);
        pathDictionary = GetTableResourcePathDic(101, "prefab_key", string.Empty, string.Empty);
        AddList(paths, pathDictionary, 200000);

        // 캐릭터 스킬 개선.
        pathDictionary = GetTableResourcePathDic(322, "icon_img_key", "UI/Textures/Skill/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // The last call before the file is written. Any new source added after it also keeps the
        // existing numbering stable.
        pathDictionary = GetTableResourcePathDic(323, "icon_img_key", "UI/Textures/Skill/", string.Empty);
        AddList(paths, pathDictionary, 100000);

        // 리소스생성 파일 만들기.
        CreatePathFile(paths);
    }

    /// <summary>
    /// Extends the existing path list instead of rebuilding it. It starts from
    /// ResourcePathManager's current paths, adds only the stage background prefabs, and rewrites
    /// resourcePaths.txt with the combined result.
    /// </summary>
    private void AddGenerateTableResourceByOldList()
    {
        // The SortedDictionary constructor copies the manager's entries, so keys already assigned
        // stay the same and only new paths receive numbers.
        SortedDictionary<int, string> paths = new SortedDictionary<int, string>(SingletonGameObjectBase<ResourcePathManager>.Instance.GetPaths());

        SortedDictionary<string, string> pathDictionary = new SortedDictionary<string, string>();

        // 스테이지 배경.
        pathDictionary = GetTableResourcePathDic(610, "background", "Prefabs/Stage/", string.Empty);
        // Starting at 200000, AddList walks past every occupied key. New backgrounds therefore
        // land in the first free prefab slots, which are gaps if there are any and otherwise the
        // numbers after the highest prefab key. A background path already in the list gets no new
        // key.
        AddList(paths, pathDictionary, 200000);

        // 리소스생성 파일 만들기.
        CreatePathFile(paths);
    }

    /// <summary>테이블 리소스 경로 얻기.</summary>
    /// <param name="culumName"></param>
    /// <returns></returns>
    private SortedDictionary<string, string> GetTableResourcePathDic(int catagory, string culumName, string prefixPath, string suffixPath)
    {
        // Row codes for the category. Rows are visited in the order GetCodes returns them, but the
        // result is re-sorted by path.
        List<int> tableRate = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(catagory);
        SortedDictionary<string, string> list = new SortedDictionary<string, string>();

        string path = string.Empty;
        string rowData = string.Empty;

        for (int i = 0; i < tableRate.Count; i++)
        {
            // Rows that have no value in this column are skipped entirely.
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(tableRate[i], culumName))
            {
                path = string.Empty;

                // Convert.ToString turns a null cell into an empty string, so the empty check
                // below also covers missing values.
                rowData = Convert.ToString(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableRate[i], culumName));
                
                // 데이터가 공백이 포함되었을때 진행하지 않음.
                if (string.IsNullOrEmpty(rowData))
                {
                    continue;
                }

                // The literal cell texts "0" and "null" are treated as "no resource" and produce
                // no path.
                if (rowData == "0" || rowData == "null")
                {
                    continue;
                }

                // 전체 경로.
                if (!string.IsNullOrEmpty(prefixPath))
                {
                    path = prefixPath;
                }

                // The path is prefix + cell + suffix. For example, prefix "UI/Textures/Achieve/",
                // cell "a01" and suffix "_normal" give "UI/Textures/Achieve/a01_normal".
                path += rowData;

                if (!string.IsNullOrEmpty(suffixPath))
                {
                    path += suffixPath;
                }

                // 이미 들어있는 경로일 경우 저장안함.
                if (!list.ContainsKey(path))
                {
                    // Keyed by full path, so rows that produce the same path collapse into one
                    // entry. AddList reads only these keys, and the dictionary keeps them sorted
                    // with the default string comparer, so keys are assigned in sorted path order
                    // rather than row order.
                    list.Add(path, rowData);
                }
            }
            else
            {
                // 해당 데이터가 없을 경우.
            }
        }

        // An empty dictionary is returned when the category has no usable rows, and AddList then
        // adds nothing.
        return list;
    }

    /// <summary>
    /// 키를 찾아서 리스트를 추가함.
    /// </summary>
    /// <param name="sourceList">추가될 키값이 있는 원본 리스트.</param>
    /// <param name="addlist">추가될 리스트값.</param>
    /// <param name="keyIndex">추가하기 시작하는 인덱스 번호.</param>
    private void AddList(SortedDictionary<int, string> sourceList, SortedDictionary<string, string> addlist, int keyIndex)
    {
        // 추가되는 리스트가 존재하는지 확인.
        foreach (string value in addlist.Keys)
        {
            // Skips keys that are already taken. A call that begins at a base already filled by
            // earlier calls moves up to the first free number at or above its current index.
            while (sourceList.ContainsKey(keyIndex))
            {
                // 이미 존재하는 인덱스의 키일 경우 다음 경로키를 찾음.
                ++keyIndex;
            }

            // ContainsValue scans every stored path, so a path already present under any key, in
            // any type range, is skipped and does not use up a key number. For example, if 100000
            // and 100001 exist and one of two new paths is a duplicate, only the other is added,
            // as 100002.
            if (!sourceList.ContainsValue(value))
            {
                // 이미 들어가자 있지 않은 키는 추가처리.
                sourceList.Add(keyIndex, value);
                // The next path starts looking from the following number. The while loop above
                // still skips any key that happens to be occupied there.
                ++keyIndex;
            }
        }
    }

    /// <summary>
    /// 경로가 담긴 파일을 생성함.
    /// </summary>
    private void CreatePathFile(SortedDictionary<int, string> paths)
    {
        // 경로.
        string file = "c:\\ResourceKeys\\resourcePaths.txt";

        // FileMode.Create overwrites an existing file. The c:\ResourceKeys directory must already
        // exist, or opening the stream throws.
        FileStream fs = new FileStream(file, FileMode.Create, FileAccess.ReadWrite);
        StreamWriter m_writer = new StreamWriter(fs, Encoding.UTF8);

        // Each output line is a C# statement of the form `_paths.Add(100000,
        // "UI/Textures/Achieve/a01_normal");`, with the path written inside quotes.
        string sourceFront = "_paths.Add(";
        string sourceBack = "\");";

        string pathString = string.Empty;
        // The dictionary enumerates in ascending key order, so the file lists textures first, then
        // prefabs, then sounds.
        foreach (int key in paths.Keys)
        {
            pathString = sourceFront + key + ", \"" + paths[key] + sourceBack;
            m_writer.WriteLine(pathString);
        }

        // Closing the writer flushes its buffer and closes the file stream underneath it.
        m_writer.Close();
    }

    /// <summary>
    /// UI 업데이트.
    /// </summary>
    private void Update()
    {
        // Runs only in edit mode. Ticking a flag in the inspector while not playing triggers the
        // matching job on the next Update.
        if (!Application.isPlaying)
        {
            // Each flag is cleared before its job starts, so a job runs once per tick and is not
            // retried every frame if it throws. If several flags are set, they run in the order
            // written here within the same Update.
            if (isGenerate)
            {
                // 리소스 경로 생성 시작.
                isGenerate = false;

                GenerateTableResource();
            }

            if (isTransitionTablePathToKey)
            {
                // 리소스 경로 전환 시작.
                isTransitionTablePathToKey = false;

                // Conversion reads keys from ResourcePathManager, not from the file just written
                // by GenerateTableResource.
                TransitionTables();
            }

            if (isGenerateAdded)
            {
                // 리소스 경로 생성 시작.
                isGenerateAdded = false;

                // Appends to the manager's current list instead of renumbering everything.
                AddGenerateTableResourceByOldList();
            }
        }
    }

    /// <summary>
    /// 테이블에서 쓰일 리소스의 변환값을 파일로 생성함.
    /// </summary>
    public void TransitionTables()
    {
        // 업적 일반 아이콘 경로.
        CreaetTableResourceKeyFile(520, "icon_name", "UI/Textures/Achieve/", "_normal", "_nor");
        // 업적 애니메이션 아이콘 경로.
        CreaetTableResourceKeyFile(520, "icon_name", "UI/Textures/Achieve/", "_disable", "_dis");

        // 업적 일별 일반 아이콘 경로.
        CreaetTableResourceKeyFile(521, "icon_name", "UI/Textures/Achieve/", "_normal", "_nor");
        // 업적 일별 애니메이션 아이콘 경로.
        CreaetTableResourceKeyFile(521, "icon_name", "UI/Textures/Achieve/", "_disable", "_dis");

        // 업적 주별 일반 아이콘 경로.
        CreaetTableResourceKeyFile(522, "icon_name", "UI/Textures/Achieve/", "_normal", "_nor");
        // 업적 주별 애니메이션 아이콘 경로.
        CreaetTableResourceKeyFile(522, "icon_name", "UI/Textures/Achieve/", "_disable", "_dis");

        // 업적 월별 일반 아이콘 경로.
        CreaetTableResourceKeyFile(523, "icon_name", "UI/Textures/Achieve/", "_normal", "_nor");
        // 업적 월별 애니메이션 아이콘 경로.
        CreaetTableResourceKeyFile(523, "icon_name", "UI/Textures/Achieve/", "_disable", "_dis");

        // 아이템.
        CreaetTableResourceKeyFile(250, "item_img_key", "UI/Textures/", string.Empty, string.Empty);

        // 버프.
        CreaetTableResourceKeyFile(330, "icon", "UI/Textures/Buff/", string.Empty, string.Empty);

        // 건물 건설 버튼 아이콘.
        CreaetTableResourceKeyFile(200, "icon_name", "UI/Textures/Building/Icon/", string.Empty, string.Empty);
        // 건물 리소스.
        CreaetTableResourceKeyFile(200, "prefab_key", "Buildings/", string.Empty, string.Empty);
        // 건물 사운드.
        CreaetTableResourceKeyFile(200, "sound", "Sounds/Object/Building/", string.Empty, string.Empty);

        // 캐릭터 기본.
        CreaetTableResourceKeyFile(300, "prefab_key", "UI/Textures/Actor/", string.Empty, string.Empty);
        // 캐릭터 생성 실루엣.
        CreaetTableResourceKeyFile(300, "prefab_key", "UI/Textures/Actor/", "_create_disable", "_dis");
        // 캐릭터 생성.
        CreaetTableResourceKeyFile(300, "prefab_key", "UI/Textures/Actor/", "_create_normal", "_nor");
        // 캐릭터 파티 캐릭터.
        CreaetTableResourceKeyFile(300, "party_name", "UI/Textures/Actor/", "_normal", "_nor");
        // 캐릭터 파티 실루엣.
        CreaetTableResourceKeyFile(300, "party_name", "UI/Textures/Actor/", "_disable", "_dis");
        
        // 캐릭터 스킬.
        CreaetTableResourceKeyFile(321, "icon_img_key", "UI/Textures/Skill/", string.Empty, string.Empty);

        // 첫번째 인벤 아이템 카테고리.
        CreaetTableResourceKeyFile(140, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        // Mirrors the GenerateTableResource list, but each call writes its own key file named
        // after category and column. Calls that share a category and column need different
        // file-name suffixes to avoid overwriting each other.
        CreaetTableResourceKeyFile(110, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(100, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(102, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(103, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(104, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(105, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(106, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(107, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(108, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(109, "item_img_key", "UI/Textures/", string.Empty, string.Empty);
        // Item prefab keys. Their files are named "<category>_prefab_key" and so stay apart from
        // the "<category>_item_img_key" files above.
        CreaetTableResourceKeyFile(100, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(102, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(103, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(104, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(105, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(106, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(107, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(108, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(109, "prefab_key", string.Empty, string.Empty, string.Empty);

        // 이펙트 정보.
        CreaetTableResourceKeyFile(120, "item_img_key", "UI/Textures/", string.Empty, string.Empty);

        // 스테이지 버프.
        CreaetTableResourceKeyFile(331, "icon", "UI/Textures/ModeBuffIcon/", string.Empty, string.Empty);
        // One file per stage-buff category, each holding keys for that category's icon paths.
        CreaetTableResourceKeyFile(332, "icon", "UI/Textures/ModeBuffIcon/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(333, "icon", "UI/Textures/ModeBuffIcon/", string.Empty, string.Empty);

        // 몬스터 기본.
        CreaetTableResourceKeyFile(400, "icon", "UI/Textures/Stage/", string.Empty, string.Empty);
        // Stage icon files for the monster categories carry no suffix, giving names such as
        // "401_icon".
        CreaetTableResourceKeyFile(401, "icon", "UI/Textures/Stage/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(402, "icon", "UI/Textures/Stage/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(403, "icon", "UI/Textures/Stage/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(404, "icon", "UI/Textures/Stage/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(405, "icon", "UI/Textures/Stage/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(480, "icon", "UI/Textures/Stage/", string.Empty, string.Empty);

        // The "_illust" file-name suffix keeps this output apart from the Stage icon file of the
        // same category and column. "400_icon" and "400_icon_illust" are two different files.
        CreaetTableResourceKeyFile(400, "icon", "UI/Textures/Monster/illust_", string.Empty, "_illust");
        CreaetTableResourceKeyFile(401, "icon", "UI/Textures/Monster/illust_", string.Empty, "_illust");
        CreaetTableResourceKeyFile(402, "icon", "UI/Textures/Monster/illust_", string.Empty, "_illust");
        CreaetTableResourceKeyFile(403, "icon", "UI/Textures/Monster/illust_", string.Empty, "_illust");
        CreaetTableResourceKeyFile(404, "icon", "UI/Textures/Monster/illust_", string.Empty, "_illust");
        CreaetTableResourceKeyFile(405, "icon", "UI/Textures/Monster/illust_", string.Empty, "_illust");
        CreaetTableResourceKeyFile(480, "icon", "UI/Textures/Monster/illust_", string.Empty, "_illust");

        // Monster prefab keys, one file per monster category.
        CreaetTableResourceKeyFile(400, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(401, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(402, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(403, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(404, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(405, "prefab_key", string.Empty, string.Empty, string.Empty);
        CreaetTableResourceKeyFile(480, "prefab_key", string.Empty, string.Empty, string.Empty);

        // NPC 기본.
        CreaetTableResourceKeyFile(440, "icon", "UI/Textures/Npc/", string.Empty, "_icon");
        // Same category and column as the Npc icon call. Only the "_illust" and, below,
        // "_thumbnail" suffixes keep the three files from overwriting one another.
        CreaetTableResourceKeyFile(440, "icon", "UI/Textures/NpcPortrait/", string.Empty, "_illust");
        // Thumbnail keys are written to "440_icon_thumbnail".
        CreaetTableResourceKeyFile(440, "icon", "UI/Textures/NpcThumbNail/", string.Empty, "_thumbnail");

        CreaetTableResourceKeyFile(440, "prefab_key", string.Empty, string.Empty, string.Empty);

        // PET 정보.
        CreaetTableResourceKeyFile(470, "icon", "UI/Textures/Pet/", string.Empty, "_icon");
        // Each pet image folder gets its own suffix, so all five pet icon conversions write
        // separate files.
        CreaetTableResourceKeyFile(470, "icon", "UI/Textures/Pet/image/on/", string.Empty, "_largeIcon");
        CreaetTableResourceKeyFile(470, "icon", "UI/Textures/Pet/image/off/", string.Empty, "_smallIcon");
        CreaetTableResourceKeyFile(470, "icon", "UI/Textures/Pet/CutIn/spawn/", string.Empty, "_cutinIcon");
        CreaetTableResourceKeyFile(470, "icon", "UI/Textures/Pet/CutIn/silhouette/", string.Empty, "_whiteIcon");

        CreaetTableResourceKeyFile(470, "prefab_key", string.Empty, string.Empty, string.Empty);

        // PET 스킬.
        CreaetTableResourceKeyFile(472, "icon_img_key", "UI/Textures/Skill/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(471, "icon_img_key", "UI/Textures/Skill/", string.Empty, string.Empty);

        // 퀘스트.
        CreaetTableResourceKeyFile(500, "code", "Quest/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(501, "code", "Quest/", string.Empty, string.Empty);
        CreaetTableResourceKeyFile(502, "code", "Quest/", string.Empty, string.Empty);

        // 룬 
        CreaetTableResourceKeyFile(344, "rune_img", "UI/Textures/Rune/", string.Empty, string.Empty);

        // 스테이지 정보.
        CreaetTableResourceKeyFile(636, "prefab_key", string.Empty, string.Empty, string.Empty);

        // 스테이지 프리팹.
        CreaetTableResourceKeyFile(610, "prefab_key", "Prefabs/Stage/", string.Empty, string.Empty);
        // The background column of this same category is converted at the end of this method. Its
        // paths enter the key list only through AddGenerateTableResourceByOldList, not
        // GenerateTableResource.
        CreaetTableResourceKeyFile(610, "bgm", "Sounds/Bgm/", string.Empty, string.Empty);

        // 이그니션.
        CreaetTableResourceKeyFile(630, "prefab_key", string.Empty, string.Empty, string.Empty);

        // 생성될 NPC 정보.
        CreaetTableResourceKeyFile(441, "prefab_key", string.Empty, string.Empty, string.Empty);

        // Prefab keys for category 490.
        CreaetTableResourceKeyFile(490, "prefab_key", string.Empty, string.Empty, string.Empty);

        // ** 아래 항목들은 중복됨으로 위에서 정리하지 못하였음. **
        // 머니.
        CreaetTableResourceKeyFile(101, "prefab_key", string.Empty, string.Empty, string.Empty);
        // Money prefab and image keys go to "101_prefab_key" and "101_item_img_key".
        CreaetTableResourceKeyFile(101, "item_img_key", "UI/Textures/", string.Empty, string.Empty);

        // 캐릭터 스킬 개선.
        CreaetTableResourceKeyFile(322, "icon_img_key", "UI/Textures/Skill/", string.Empty, string.Empty);

        // PET 스킬 개선.
        CreaetTableResourceKeyFile(323, "icon_img_key", "UI/Textures/Skill/", string.Empty, string.Empty);

        // ** 단독으로 추가. **

        // 스테이지 배경.
        CreaetTableResourceKeyFile(610, "background", "Prefabs/Stage/", string.Empty, string.Empty);
    }

    /// <summary>
    /// 해당 테이블에서 쓰일 리소스의 변환값을 파일로 생성함.
    /// </summary>
    /// <param name="catagory"></param>
    /// <param name="culumName"></param>
    /// <param name="prefixPath"></param>
    /// <param name="suffixPath"></param>
    private void CreaetTableResourceKeyFile(int catagory, string culumName, string prefixPath, string suffixPath, string suffixFileName = "")
    {
        // Row codes in table order. This order becomes the line order of the key file.
        List<int> tableRate = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(catagory);
        List<string> list = new List<string>();

        string path = string.Empty;
        string rowData = string.Empty;

        for (int i = 0; i < tableRate.Count; i++)
        {
            if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(tableRate[i], culumName))
            {
                // Unlike GetTableResourcePathDic, there is no filtering of empty, "0" or "null"
                // cells and no de-duplication. Every row that has the column produces exactly one
                // line, so line N of the file matches the Nth such row.
                path = string.Empty;

                if (!string.IsNullOrEmpty(prefixPath))
                {
                    path = prefixPath;
                }

                // A null cell converts to an empty string, which here still yields a path,
                // possibly just the prefix plus suffix.
                rowData = Convert.ToString(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableRate[i], culumName));

                path += rowData;

                if (!string.IsNullOrEmpty(suffixPath))
                {
                    path += suffixPath;
                }

                // Duplicate paths are kept, so two rows with the same image each get a line of
                // their own.
                list.Add(path);
            }
            else
            {
                // 해당 데이터가 없을 경우.
            }
        }

        // 변환 처리.
        List<int> keys = TransitionListToKey(list);
        // 파일명.
        string fileName = catagory + "_" + culumName + suffixFileName;
        // The file name is category, underscore, column, then the optional suffix, for example
        // "520_icon_name_nor".
        CreateKeyFile(fileName, keys);
    }

    /// <summary>
    /// 경로 리스트를 키 리스트로 변환.
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private List<int> TransitionListToKey(List<string> list)
    {
        List<int> newList = new List<int>();
        int key = 0;

        foreach (string path in list)
        {
            // Each path is looked up one by one, and whatever FindKey returns is stored in the
            // same position as the path.
            key = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey(path);
            newList.Add(key);
        }

        // The output has the same length and order as the input list.
        return newList;
    }

    /// <summary>
    /// 경로가 담긴 파일을 생성함.
    /// </summary>
    private void CreateKeyFile(string fileName, List<int> list)
    {
        // 경로.
        string file = "c:\\ResourceKeys\\" + fileName + ".txt";

        // An existing file of the same name is replaced. The target directory must already exist.
        FileStream fs = new FileStream(file, FileMode.Create, FileAccess.ReadWrite);
        StreamWriter m_writer = new StreamWriter(fs, Encoding.UTF8);

        foreach (int key in list)
        {
            // One decimal key per line, with no path text.
            m_writer.WriteLine(key.ToString());
        }

        // Closing the writer flushes the keys to the file and releases the stream.
        m_writer.Close();
    }
}
