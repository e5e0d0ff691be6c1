/*
 * Wraps a loaded area prefab whose _stages child holds one placeholder transform per stage. Create
 * loads the prefab chosen by the area code, parents it and calls Setup, which relies on SetChild
 * (run from Awake) having filled _stageSlots. Setup then creates one UIBtnStage per slot, keyed by
 * stage code. SetMode, Refresh and SetSelectStage each pass their change on to every stage button.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIArea : UIContainerRoot
{
    #region UIKeys
    private static int[] pathKey =
    {
        //최초 지역
        351049, 351050, 351051, 351052, 351053,
        //만나서 지역 + 맛깔나게
        4416, 4417, 4426, 4427
    };

    #endregion

    protected Transform _stagesContainer;
    protected Transform[] _stageSlots;

    private int _areaCode;
    private bool _isHardMode;
    private Dictionary<int, UIBtnStage> _stages;
    private float _areaWidth;

    /// <summary>
    /// 생성한 UI 이름을 리턴
    /// </summary>
    /// <returns></returns>
    public static string GetDefaultName()
    {
        return "UIArea";
    }

    public static int GetAreaResourceKey(int areaCode)
    {
        // Uses the last two digits of the area code as a 1-based index into pathKey. Example: 1203
        // gives 3 and so pathKey[2]; 1200 and 1210 both return 0.
        int chapterIndex = areaCode % 100;
        if (chapterIndex <= 0 || chapterIndex > 9)
        {
            return 0;
        }

        return pathKey[chapterIndex - 1];
    }

    public static UIArea Create(Transform target, int areaCode)
    {
        GameObject returnValue = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(GetAreaResourceKey(areaCode)) as GameObject;
        returnValue.transform.parent = target;
        returnValue.transform.localPosition = new Vector3(0, 0, -100);
        UIArea returnLogic = returnValue.GetComponent<UIArea>();
        returnLogic.Setup(areaCode);

        return returnLogic;
    }

    private void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _stagesContainer = transform.FindChild("_stages");

        if (_stagesContainer != null)
        {
            _areaWidth = 0;
            _stageSlots = new Transform[_stagesContainer.childCount];
            for (int i = 0; i < _stageSlots.Length; i++)
            {
                _stageSlots[i] = _stagesContainer.GetChild(i);
                // Keeps the largest slot x. Because it starts at 0, slots that all sit at negative
                // x leave it at 0.
                _areaWidth = _stageSlots[i].transform.localPosition.x > _areaWidth ? _stageSlots[i].transform.localPosition.x : _areaWidth;
            }
        }
    }

    public void Setup(int areaCode)
    {
        _areaCode = areaCode;
        _stages = new Dictionary<int, UIBtnStage>();

        // stage key 추가.
        int stageKeyStart = 611000001 + (_areaCode % 1000 * 10000);
        for(int j = 0; j < _stageSlots.Length; j++)
        {
            // Keys are consecutive, so a single Setup adds no duplicates; each call replaces the
            // whole dictionary.
            _stages.Add(stageKeyStart + j, UIBtnStage.Create(_stageSlots[j], stageKeyStart + j));
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        if(_stages != null && _stages.Count > 0)
        {
            var enumerator = _stages.Values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.SetQuest(_isHardMode);
            }
        }

        // stage instance 업데이트.
        foreach (KeyValuePair<int, UIBtnStage> stage in _stages)
        {
            stage.Value.Refresh();
        }
    }

    public void SetMode(bool isHardMode)
    {
        _isHardMode = isHardMode;

        if(_stages != null && _stages.Count > 0)
        {
            var enumerator = _stages.Values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.SetState(isHardMode);
                enumerator.Current.SetQuest(isHardMode);
                enumerator.Current.SetStageEvent();
            }
        }
    }

    public int GetAreaCode()
    {
        return _areaCode;
    }

    public float GetAreaWidth()
    {
        // Example with a largest slot x of 2000, a screen width of 1280 and scale 1: (−2000 + 384)
        // × 1 = −1616.
        return (-_areaWidth + SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth * 0.3f) * this.transform.localScale.x;
    }

    public int GetStageCount()
    {
        return _stages.Count;
    }

    public void SetSelectStage(int stageCode)
    {
        var stageEnumerator = _stages.GetEnumerator();
        while(stageEnumerator.MoveNext())
        {
            // Only the stage whose key equals stageCode is selected; an unknown code deselects all
            // of them.
            stageEnumerator.Current.Value.SetSelect(stageEnumerator.Current.Key == stageCode);
        }
    }
}
