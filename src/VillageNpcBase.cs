/*
 * Village NPC actor. It has no state machine and no hostile group, and forwards interaction
 * effects and building entry to the building it belongs to. Awake builds its controllers and
 * enables the EnterBuilding interaction. SetObjectCode loads parameters and starts the ment
 * controller. Setup places it at a spawn pose.
 */
using UnityEngine;
using Constants;

public class VillageNpcBase : Actor
{
	// Property ================================================================
	public bool _IsHaveBody
	{
		get
		{
			// Reads the data table on every access. The NPC has a body only if its row has a
			// non-zero prefab key.
			int prefab_key = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "prefab_key"));
			if (0 == prefab_key)
				return false;
			return true;
		}
	}

	/// <summary>
	/// Set from outside through SetOwnedBuilding. While it is null, the interaction effects and
	/// building entry do nothing.
	/// </summary>
	public BuildingBase _OwnedBuilding { get; protected set; }

	// Unity Function ==========================================================
	protected override void Awake()
	{
		base.Awake();

		// A plain ObjectStatusRenewal is used, so an NPC gets none of the player formula stats.
		_StatusRenewal = new ObjectStatusRenewal(this);
		_SpawnPosition = transform.position;
		_PartsController = new VillageNpcPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
		_ObjectMentController = new ObjectMentController(this);
		_ObjectAudioController = new ObjectAudioController(this);
		_DirectionController = new ObjectDirectionController(this);
		InitInterectionController();
	}

	public override void SetObjectCode(int code)
	{
		_ObjectCode = code;
		InitActorParameter();

		// The flag is raised only after InitActorParameter has set scale and height.
		_IsSetParameter = true;
		_ObjectMentController.Init();
	}

	// Function ================================================================
	public void Setup(int code, Vector3 position, Quaternion rotation)
	{
		// The spawn pose is stored and also applied to the transform at once.
		_ObjectCode = code;
		_SpawnPosition = position;
		_SpawnRotation = rotation;
		transform.position = position;
		transform.rotation = rotation;
	}

	// Virtual Function ========================================================
	protected override void SetForceGroup()
	{
		_ForceGroup = ForceGroupType.Npc;
		// With no hostile group, nothing is marked as an enemy of the NPC.
		_HostileForceGroup = ForceGroupType.None;
	}

	protected override void SetTypes()
	{
		_ExistType = ActorExistType.Undefined;
	}

	// 상태 머신
	public override void InitStateMachine()
	{

	}

	public override void InitActorParameter()
	{
		_Scale = 1.0f;
		// With scale fixed at 1.0, height is always 0.025.
		_Height = 0.025f * _Scale;
	}

	protected override void InitInterectionController()
	{
		base.InitInterectionController();
		// Only EnterBuilding is switched on beyond the base set.
		_ObjectInterectionController.EnableInterection(InterectionType.EnterBuilding, true);
	}

	public override void PlayInterectionOnEffect()
	{
		if(_OwnedBuilding != null)
			_OwnedBuilding.PlayInterectionOnEffect();
	}

	public override void PlayInterectionOffEffect()
	{
		if (_OwnedBuilding != null)
			_OwnedBuilding.PlayInterectionOffEffect();
	}

    protected override void EnterBuilding()
    {
        // Entering is passed on as an interaction on the building's own controller, so the
        // building handles it.
        if (_OwnedBuilding != null)
            _OwnedBuilding._ObjectInterectionController.Interection(InterectionType.EnterBuilding);
    }

    protected override void InitNavMeshAgent()
    {
        _NavAgentController.angularSpeed = 360.0f;
        // Very high acceleration with auto braking off makes the agent reach full speed and stop
        // almost at once.
        _NavAgentController.acceleration = 10000.0f;
        _NavAgentController.autoBraking = false;
        _NavAgentController.baseOffset = 0.0001f;

        // Priority 0 is stored in both the agent and _OriAvoidancePriority so the original value
        // can be restored later.
        _OriAvoidancePriority
            = _NavAgentController.avoidancePriority = 0;

        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        // int.MaxValue sets bits 0 through 30, so every navmesh area except area 31 is walkable.
        _NavAgentController.walkableMask = int.MaxValue;
    }

	// Setter ==================================================================
	public void SetOwnedBuilding(BuildingBase building)
	{
		_OwnedBuilding = building;
	}
}
