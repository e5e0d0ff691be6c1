/*
 * Moves the hero automatically to a building and then performs an arrival action. MoveInfo or
 * MoveQuestInfo sets the hero's target position next to the chosen building, closes most UI
 * containers and switches the hero to the auto-move state; MoveQuestInfo also records a quest code
 * and state. The first time GetPathList finds the scene's AutomaticMovingPathList, it registers
 * execute as that list's completion command. On completion execute either enters the stored
 * building or sends a give or complete quest event, depending on the stored quest flag.
 * GetPathList hands route finding to the path list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutomaticMovingManager : SingletonBase<AutomaticMovingManager>
{
    private AutomaticMovingPathList _automaticMovePathList;

    private Dictionary<eAUTOMATIC_MOVE_TYPE, List<int>> _dicMoveList = new Dictionary<eAUTOMATIC_MOVE_TYPE, List<int>>();

    private int _buildingCode;

    private eAUTOMATIC_MOVE_TYPE _moveType;

    private bool _isQuest;
    private int _questCode;
    private QuestConstants.QuestState _questState;

    public bool _automaticMove;

    /// <summary>
    /// Acts on the target stored by the latest MoveInfo or MoveQuestInfo call; a building that is
    /// no longer found, or a quest state other than Give or Complete, leads to nothing beyond the
    /// idle reset.
    /// </summary>
    public void execute()
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorIdle, true);//기본상태로 변경 안하면 다른 state로 들어감.
        if (!_isQuest)
        {
            BuildingBase building = SingletonGameObjectBase<ObjectManager>.Instance.GetBuildingByCode(_buildingCode);

            if (building == null)
                return;

            building.EnterBuilding();
        }
        else
        {
            switch (_questState)
            {
                case QuestConstants.QuestState.Give:
                    GiveQuestEvent giveQuestEvent = new GiveQuestEvent(_questCode);
                    SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, giveQuestEvent);
                    break;
                case QuestConstants.QuestState.Complete:
                    CompleteQuestEvent completeQuestEvent = new CompleteQuestEvent(_questCode);
                    SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, completeQuestEvent);
                    break;
            }
        }
    }

    public enum eAUTOMATIC_MOVE_BUILDING
    {
        TENT = 200100018,       //천막
        FISHING = 200100014,    //유랑상단 존
        DUNGEON = 200100016,    //던전
        COLOSSEUM = 200100015,  //콜로세움
        JEWELRY = 200100006     //세공사

    };

    public enum eAUTOMATIC_MOVE_TYPE
    {
        QUICK_MOVE,             //퀵이동
        DAILY_MISSION,          //일일미션
        HUD,                    //HUD 버튼
        MAX
    };

    /// <summary>
    /// Takes the first AutomaticMovingPathList found in the scene; if none exists the field stays
    /// null and GetPathList searches again on its next call.
    /// </summary>
    void SetMovePathList()
    {
        _automaticMovePathList = UnityEngine.Object.FindObjectOfType(typeof(AutomaticMovingPathList)) as AutomaticMovingPathList;
        if (null != _automaticMovePathList)
        {
            _automaticMovePathList.CmdMoveCompete(execute);
        }
    }

    /// <summary>
    /// Resolves quest to building through two table lookups, first the quest's give NPC code and
    /// then that NPC's building code. A missing quest, a non-positive code or a missing building
    /// returns before the quest fields are touched.
    /// </summary>
    public void MoveQuestInfo(int questCode, QuestConstants.QuestState state)
    {
        RenewalQuest quest = SingletonGameObjectBase<QuestManager>.Instance.GetQuest(questCode);

        if( quest == null)
            return;

        int giveNpcCode = (int)OBTARIX.DataTable.Instance.GetData(quest._Code, "give_npc_code");

        if( giveNpcCode <= 0 )
            return;

        int buildingCode = (int)OBTARIX.DataTable.Instance.GetData(giveNpcCode, "building_code");

        if( buildingCode <= 0 )
            return;

        _buildingCode = buildingCode;

		Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

        //1. 목적지 설정
        if (_buildingCode <= 0)
            return;

        BuildingBase building = SingletonGameObjectBase<ObjectManager>.Instance.GetBuildingByCode(_buildingCode);

        if (building == null)
            return;

        // Building code 200100001 gets a target behind the building at 0.4 of _Size.y along the
        // negative forward axis, and every other building gets one in front at 0.5; with _Size.y
        // 10 the offsets are 4 and 5 units.
        if (_buildingCode == 200100001)
        {
            player._TargetPosition = building.transform.position + -building.transform.forward * building._Size.y * 0.4f;
        }
        else
        {
            player._TargetPosition = building.transform.position + building.transform.forward * building._Size.y * 0.5f;
        }

        //+ UI변경
        if (SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode != Constants.VillageModeState.Active)
        {
            SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
        }

        DestroyUIContainers();

        player.ChangeState(Constants.ObjectState.ActorAutoMoveToObject);

        // The quest fields are set only after the move has started, so an early return leaves
        // execute with the previous mode.
        _isQuest = true;
        _questCode = questCode;
        _questState = state;
    }



    /// <summary>
    /// Clears the quest mode before validating, so even a call that returns false makes execute
    /// take the building branch; returns false for a non-positive code or a building that cannot be
    /// found.
    /// </summary>
    public bool MoveInfo(int buildingCode)
    {
        _isQuest = false;
        _buildingCode = buildingCode;
		Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

        //1. 목적지 설정
        if (_buildingCode <= 0)
            return false;

        BuildingBase building = SingletonGameObjectBase<ObjectManager>.Instance.GetBuildingByCode(_buildingCode);

        if (building == null)
            return false;

        if (_buildingCode == 200100001)
        {
            player._TargetPosition = building.transform.position + -building.transform.forward * building._Size.y * 0.4f;
        }
        else
        {
            player._TargetPosition = building.transform.position + building.transform.forward * building._Size.y * 0.5f;
        }

        DestroyUIContainers();

        player.ChangeState(Constants.ObjectState.ActorAutoMoveToObject);
        return true;
    }

    void DestroyUIContainers()
    {
        // The true argument includes inactive children, so hidden containers are closed as well.
        UIContainerBase[] UICtn = SingletonGameObjectBase<UIControlManager>.Instance.GetComponentsInChildren<UIContainerBase>(true);

        if (UICtn != null && UICtn.Length > 0)
        {
            for (int i = 0; i < UICtn.Length; i++)
            {
                if (null == UICtn[i])
                    continue;

                //이동에서 말없이 지워야되는 UI
                if (UICtn[i].name.CompareTo("UIProperty") == 0
                    || UICtn[i].name.CompareTo("UICtnAlert") == 0
                    || UICtn[i].name.CompareTo("UIChatSmall") == 0
                    || UICtn[i].name.CompareTo("UIVillageMenu") == 0
                    || UICtn[i].name.CompareTo("UIPlayerStateBar") == 0
                    || UICtn[i].name.CompareTo("UIInterectionObject") == 0
                    || UICtn[i].name.CompareTo("UICtnMoveController") == 0)
                    continue;

                //유저이름은 예외 처리
                if (UICtn[i].name.Contains("UISquarePlayerName"))
                    continue;

                if (UICtn[i].name.Contains("UISquareGuildPlayerName"))
                    continue;

                // Any container not matching the exact names or name fragments above is destroyed,
                // looked up by its name.
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UICtn[i].name);
            }
        }

        //->일단 액티브로는 통일 시켜놈

        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);    //+슬롯, 퀵툴버튼 보이고 > 스킬공격대기상태 해제
    }

    /// <summary>
    /// Returns an empty list when the scene has no path list; otherwise returns FindPath's result,
    /// which is null when the hero has no nav agent controller.
    /// </summary>
    public List<Vector3> GetPathList(Vector3 s, Vector3 e)
    {
        if (null == _automaticMovePathList)
            SetMovePathList();

        if (null == _automaticMovePathList)
            return new List<Vector3>();

        return _automaticMovePathList.FindPath(s, e);
    }

}
