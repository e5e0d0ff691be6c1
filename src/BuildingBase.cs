/*
 * Shared base for village buildings. Awake builds the parts controller and a fresh state machine,
 * and it marks the building as unspawned. SetObjectCode loads the table row, derives the footprint
 * and builds a box interaction collider with enter and quest-talk interactions. Spawn asks the
 * parts controller for the mesh, and InitMeshObjectComponent then attaches animation, heartbeat
 * and shadows, runs the subclass state setup and marks the building spawned. Entering the building
 * gives quest talk with the building's NPC priority; otherwise it opens the entrance UI, whose
 * buttons call the overridable BuildingAction1–4 and ExitBuilding.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuildingBase : ObjectBase
{
    #region Properties

    public BuildingConstants.BuildingTableInfo _BuildingTableInfo { get; protected set; }
    public Constants.ObjectState _BuildingState { get; protected set; }
    public bool _isSelected { get; protected set; }
    public bool _isPicked { get; private set; }
    public bool _isEnableLocate { get; private set; }
    public float _protocolProgress { get; protected set; }
    public bool _IsProtocolWait { get; protected set; }
    public BuildingNpcController _NpcController { get; protected set; }
    protected BuildingHeartBeat _heartBeat;
    /// <summary>
    /// Typed view of the inherited animation controller; the as-cast yields null when that
    /// controller is not a BuildingAniController.
    /// </summary>
    public BuildingAniController _BuildingAniController { get { return this._AnimationController as BuildingAniController; } }
    public Vector2 _Size { get; protected set; }
    
    #endregion

    #region Private Member

    public int _areaTriggerEnterCount = 0;
    /// <summary>
    /// Appended from the mesh's child objects in InitMeshObjectComponent, and shown or hidden
    /// together by VisibleBuildingShadow.
    /// </summary>
    protected List<BuildingShadow> _buildingShadows = new List<BuildingShadow>();
    protected Rect _buildingAreaRect;

    public Vector3 _TempPosition;
    protected BuildingConstants.BuildingDirection _tempDirection;

    /// <summary>
    /// Camera framing pair set by SetCameraPosition, which subclasses can override to change the
    /// defaults.
    /// </summary>
    public Vector3 _CameraLookAtPosition;
    public Vector3 _CameraLookPosition;

    #endregion

    #region Unity Event Func.

    /// <summary>
    /// _IsSpawned starts false here so that the first Spawn call goes on to request the mesh.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this._PartsController = new BuildingPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
        
        this._StateMachine = new StateMachine<Constants.ObjectState, object>();        
        this._ObjectType = Constants.ObjectType.Building;
        this._IsSpawned = false;

        SetCameraPosition();
    }

    public virtual void SetCameraPosition()
    {
        this._CameraLookPosition = new Vector3(0.02f, 0.07f, 0.2f);
        this._CameraLookAtPosition = new Vector3(0.02f, 0f, 0f);
    }

    /// <summary>
    /// Footprint example: w_size 300 and h_size 200 give _Size (3, 2) in world units, because each
    /// table value is scaled by 0.01.
    /// </summary>
    public override void SetObjectCode(int code)
    {
        _ObjectCode = code;
        _BuildingTableInfo = new BuildingConstants.BuildingTableInfo(code);
        
        Vector2 buildingSize;
        buildingSize.x = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "w_size") * 0.01f;
        buildingSize.y = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "h_size") * 0.01f;
        this._Size = buildingSize;

        // This must follow the size assignment because the collider scale reads _Size. The
        // controller is built only once, so a later call with another code keeps the first
        // footprint.
        InitInterectionController();
    }

    /// <summary>
    /// Only creates the NPC controller; the NPC actor itself is not created here, unlike
    /// InitNpcControllerRoot.
    /// </summary>
    public virtual void Initialize()
    {
        InitNpcController();
    }

    /// <summary>
    /// 데이터 테이블에서 얻은 데이터로 SetScale
    /// </summary>
    protected virtual void SetScale()
    {        
    }

    public override void InitNpcControllerRoot()
    {
        InitNpcController();
        if (_NpcController != null)
        {
            _NpcController.CreateNpc();
        }
    }

    /// <summary>
    /// Subclasses override this to create _NpcController. Without an override the controller stays
    /// null, so the NPC checks in TryInterectionNpc and SetVisible are skipped.
    /// </summary>
    protected virtual void InitNpcController()
    {
        Debug.LogError("must overrid" + this.name);
    }

    /// <summary>
    /// Builds a box collider centred on the building, 0.03 high, with the footprint from _Size. It
    /// then wires the heartbeat highlight as the on/off effect of the interaction.
    /// </summary>
    protected override void InitInterectionController()
    {
        if (_ObjectInterectionController == null)
        {
            UnityEngine.Vector3 interectionPosition = new UnityEngine.Vector3(0, 0, 0);
            UnityEngine.Vector3 interectionScale = new UnityEngine.Vector3(this._Size.x, 0.03f, this._Size.y);
            this._ObjectInterectionController = ObjectInterectionController.Create(this, interectionPosition, interectionScale, ColliderType.Box);
            {
                InterectionInfo interectionInfo = new InterectionInfo(Constants.InterectionType.EnterBuilding, EnterBuilding, true);
                _ObjectInterectionController.AddInterection(interectionInfo);
            }
            {
                InterectionInfo interectionInfo = new InterectionInfo(Constants.InterectionType.TalkToQuest, TalkingQuest, false);
                _ObjectInterectionController.AddInterection(interectionInfo);
            }
            _ObjectInterectionController.SetInterection_OnOff_Effect(PlayInterectionOnEffect, PlayInterectionOffEffect);
        }
    }

    /// <summary>
    /// _heartBeat is assigned only once the mesh is set up, so before that the on and off effects
    /// do nothing.
    /// </summary>
    public override void PlayInterectionOnEffect()
    {
        if (this._heartBeat != null)
        {
            this._heartBeat.OnHeartBeat();
        }
    }

    public override void PlayInterectionOffEffect()
    {
        if (this._heartBeat != null)
        {
            this._heartBeat.OffHeartBeat();
        }
    }

    public void ChangeState(Constants.ObjectState stateType)
    {
        // The state is recorded before delegating, so _BuildingState already holds the new value
        // while the base state change runs.
        _BuildingState = stateType;
        base.ChangeState(stateType, true);
    }

    public virtual void Update()
    {
        if( _StateMachine != null )
        {
            _StateMachine.Update();
        }
    }

    public virtual void LateUpdate()
    {
        if( _StateMachine != null )
        {
            _StateMachine.LateUpdate();
        }
    }

    /// <summary>
    /// _IsSpawned is set to true only at the end of InitMeshObjectComponent, so until then repeated
    /// calls request the mesh again.
    /// </summary>
    public override void Spawn()
    {
        // 객체가 이미 Spawn 되었으면 더이상 작업 하지 않음
        if (_IsSpawned == true)
        {
            return;
        }
        
        _PartsController.SetMeshObject();
    }

    public override void SpawnChildObject()
    {
        // 콜라이더 재사용(제거)으로 인한 강제 실행
        // SpawnWaitLineImmediately 로 실행
        SingletonGameObjectBase<ObjectManager>.Instance.AddSpawnWaitLineImmediately(this);
    }

    public override void InitMeshObjectComponent()
    {
        // If no mesh exists yet, the method stops here and _IsSpawned stays false, so a later
        // Spawn can retry.
        if (_PartsController._MeshObject == null)
        {
            return;
        }

        _AnimationController = _PartsController._MeshObject.GetComponent<BuildingAniController>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<BuildingAniController>();
        }
        
        // Animation path example: a building object named "Church" loads from
        // "Buildings/building_church/Animation/".
        string buildingFileName = "building_" + this.name.ToLower();
        _AnimationController.Initialize(this, null, "Buildings/" + buildingFileName + "/Animation/");

        _heartBeat = _PartsController._MeshObject.GetComponent<BuildingHeartBeat>();
        // Shadows are appended to the existing list, so calling this twice on the same mesh lists
        // each shadow twice.
        BuildingShadow[] shadows = _PartsController._MeshObject.transform.GetComponentsInChildren<BuildingShadow>();
        if (shadows.Length > 0)
        {
            for (int i = 0; i < shadows.Length; i++)
            {
                _buildingShadows.Add(shadows[i]);
            }
        }

        // Subclasses register their active state here and switch to it, before the building is
        // marked spawned.
        InitStateMachine();

        _IsSpawned = true;
    }

    public void StartChangeQuickMode(bool isQuickMode)
    {
        if (isQuickMode)
        {
            StartCoroutine(EnableQuickMode());
        }
        else
        {
            StartCoroutine(DisableQuickMode());
        }
    }

    /// <summary>
    /// The subclass hook runs first. The quick-move UI is created after 0.2 s, and only if the
    /// village is still in QuickMove mode, so leaving that mode in the meantime skips the UI.
    /// </summary>
    private IEnumerator EnableQuickMode()
    {
        EnableQuickModeProcess();
        yield return new WaitForSeconds(0.2f);
        if (SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.QuickMove)
        {
            UIQuickMoveBuilding.Create(_UniqueCode, new Vector3(0f, 0.05f, 0f));
        }
    }

    /// <summary>
    /// The UI container is found by this building's unique code; yield break makes the coroutine
    /// finish in the same frame it starts.
    /// </summary>
    private IEnumerator DisableQuickMode()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuickMoveBuilding.GetContainerName(_UniqueCode));
        DisableQuickModeProcess();
        yield break;
    }

    protected virtual void EnableQuickModeProcess() { }
    protected virtual void DisableQuickModeProcess() { }

    #endregion

    #region Building Action Method

    public void EnterBuilding()
    {
        // A pending quest talk with this building's NPC takes precedence over entering the
        // building.
        bool isInterectionNpc = TryInterectionNpc();
        if (isInterectionNpc == true)
        {
            return;
        }
        Entering();
    }

    /// <summary>
    /// 건물에 npc 가 있어서 npc와의 교류를 실행합니다.
    /// </summary>
    /// <returns>true : npc와의 교류를 실행함
    /// false : 교류를 실행하지 않음</returns>
    protected virtual bool TryInterectionNpc()
    {
        // Returns true only when an NPC actor exists and its currently possible interaction is
        // TalkToQuest.
        if (this._NpcController == null)
        {
            return false;
        }
        if (this._NpcController._NpcActor != null)
        {
            var possibleInterection = this._NpcController._NpcActor._ObjectInterectionController.GetPossibleInterectionType();
            if (possibleInterection == Constants.InterectionType.TalkToQuest)
            {
                this._NpcController._NpcActor._ObjectInterectionController.Interection(Constants.InterectionType.TalkToQuest);
                return true;
            }
        }

        return false;
    }

    protected virtual void Entering()
    {
        // Registers this building with the village manager and turns off its own interaction
        // prompt before opening the entrance UI.
        SingletonGameObjectBase<VillageManager>.Instance.SetInterectionObject(this);
        _ObjectInterectionController.Interection_Off();

        UIBuildingEntrance uiBuildingEntrance = UIBuildingEntrance.Create();
        // If the UI could not be created, no entrance sound plays and no buttons are bound.
        if (uiBuildingEntrance != null)
        {
			// Reads the columns sound1_key, sound2_key and sound3_key, and keeps only positive
			// codes. For example, values 0, 15 and 22 give {15, 22}, and the integer Random.Range
			// with an exclusive upper bound picks index 0 or 1.
			List<int> soundKeyList = new List<int>();
			for (int i = 0; i < 3; i++)
			{
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("sound");
                sb.Append(i + 1);
                sb.Append("_key");
                int buildingEntranceSoundCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, sb.ToString());
				if (0 < buildingEntranceSoundCode)
				{
					soundKeyList.Add(buildingEntranceSoundCode);
				}
            }

			if (soundKeyList.Count > 0)
			{
				int soundKey = soundKeyList[ UnityEngine.Random.Range( 0, soundKeyList.Count ) ];

				SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(soundKey, 1f, false, OBTARIX.Audio.MagnifyType.None);
			}
            // The buttons call the virtual action methods, which are empty in this base class
            // until a subclass overrides them.
            uiBuildingEntrance.Setup(_UniqueCode, BuildingAction1, BuildingAction2, BuildingAction3, BuildingAction4, ExitBuilding);
        }
    }

    protected override void TalkingQuest()
    {
        base.TalkingQuest();
        SingletonGameObjectBase<VillageManager>.Instance.SetInterectionObject(this);
        // Unlike Entering, quest talk switches the village straight into BuildingEntrance mode
        // without opening the entrance UI.
        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.BuildingEntrance);
        _ObjectInterectionController.Interection_Off();
    }

    protected virtual void BuildingAction1()
    {
    }

    protected virtual void BuildingAction2()
    {
    }

    protected virtual void BuildingAction3()
    {
    }

    protected virtual void BuildingAction4()
    {
    }

    public virtual void ExitBuilding()
    {
        SingletonGameObjectBase<VillageManager>.Instance.SetInterectionObject(this);
        // Returns the village to Active mode and destroys the entrance UI by its default container
        // name.
        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBuildingEntrance.GetDefaultName());
    }

    #endregion

    public string GetPartsName(int partsNum)
    {
        string buildingFileName = "building_" + this.name.ToLower();
        // Example: a building named "Church" with partsNum 2 gives "building_church_parts2".
        string partsName = buildingFileName + "_parts" + partsNum.ToString() ;
        
        return partsName;
    }

    public override void SetVisible(bool isVisible)
    {
        // Applies visibility to the building parts and, when a controller exists, to the NPC actor
        // as well.
        this._PartsController.SetVisible(isVisible);

        if (_NpcController != null)
        {
            _NpcController.SetVisibleNpcActor(isVisible);
        }

        if (_NpcController != null)
        {
            _NpcController.SetVisibleNpcActor(isVisible);
        }
    }

    
    public void VisibleBuildingShadow(bool isVisible)
    {
        foreach (var shadow in _buildingShadows)
        {
            shadow.Visible(isVisible);
        }
    }
}
