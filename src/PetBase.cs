/*
 * Defines the shared behaviour of a summoned pet actor: its components, force groups, grade,
 * active-skill lookup, spawn placement and shared effect and material setup. The expected order is
 * SetObjectCode first, which loads parameters and caches up to two active-skill codes. SetPetData
 * then binds the summoner and picks force groups for the current scene. Spawn comes last; it
 * derives the grade from the object code and places the pet relative to the summoner. Subclasses
 * override SetSpawnPosition, GetEffectPathKey and InitMeshObjectComponent, and chain to these
 * versions.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetBase : Actor
{
	#region Fields
	#endregion

	#region Properties
	/// <summary>
	/// Set by SetPetData; SetSpawnPosition and the skill states read it, so it must be assigned
	/// before Spawn.
	/// </summary>
	public ObjectBase _Summoner { get; protected set; }
	public int _PetCode { get; protected set; }
	public int _Grade { get; protected set; }
	#endregion

	/// <summary>
	/// Index 0 holds the first code found and index 1 the second; GetPetActiveSkillCode reads them
	/// by position.
	/// </summary>
	List<int> _petActiveSkillCodes = new List<int>();

	#region Methods
	/// <summary>
	/// Pets show no HP bar, so the base refresh is replaced with nothing.
	/// </summary>
	public override void RefreshHpBar()
	{
	}

	protected override void Awake()
	{
		base.Awake();

		_StatusRenewal = new ObjectStatusRenewal( this );
		_PartsController = new PetActorPartsController( this, CompletePartsControllerProcess, RemovePartsControllerComponent );
		_ObjectMentController = new ObjectMentController( this );
		_ObjectAudioController = new ObjectAudioController( this );
		_DirectionController = new ObjectDirectionController( this );

		// Runs after the controllers above are built, in case interaction setup relies on them.
		InitInterectionController();

		_IsDetect = false;
	}

	protected override void SetForceGroup()
	{
		// Default allegiance; SetPetData may replace it per scene.
		_ForceGroup = Constants.ForceGroupType.Player | Constants.ForceGroupType.Pet;
		_HostileForceGroup = Constants.ForceGroupType.Puppet | Constants.ForceGroupType.Monster;
	}

	public override void Spawn()
	{
		// The grade is the sixth decimal digit of the object code: code 1234567 gives "6", so
		// grade 6. A code shorter than six digits makes Substring throw, so SetObjectCode must
		// have set a long enough code before Spawn.
		_Grade = System.Convert.ToInt32( _ObjectCode.ToString().Substring(5, 1) );

		SetSpawnPosition();

		// Position is set before base.Spawn runs.
		base.Spawn();
	}
	
	protected virtual void SetSpawnPosition()
	{
		// Without a summoner the pet stays wherever its transform already is.
		if( _Summoner != null ) {
			transform.position = _Summoner.transform.position;
		}
	}

	protected override void SetTypes()
	{
		_ExistType = Constants.ActorExistType.Pet;
	}

	protected override void InitNavMeshAgent()
	{
		// The agent is turned off with zero radius and no avoidance, so pets move by setting the
		// transform directly and do not push other agents.
		if( _NavAgentController != null ) {
			_NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
			_NavAgentController.radius = 0.0f;
			_NavAgentController.enabled = false;
		}
	}
	
	public override void SetObjectCode(int code)
	{
		_ObjectCode = code;

		InitActorParameter();
		// The flag is raised only after InitActorParameter returns, so readers see the parameters
		// as loaded.
		_IsSetParameter = true;
		_ObjectMentController.Init();
	
		//- 펫이 가진 액티브스킬코드 구해둠(액티브버튼 보이기때문에)
		if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ObjectCode, "active_skill_code") ) {		
			// If only "active_skill_code2" exists, it lands at index 0, not 1. Each call appends
			// to the list without clearing it.
			_petActiveSkillCodes.Add( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code"));
		}
		if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(_ObjectCode, "active_skill_code2") ) {		
			_petActiveSkillCodes.Add( (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "active_skill_code2"));
		}
	}

	//- 펫 액티브스킬 1,2 번 구분
	public int GetPetActiveSkillCode( Constants.enumPetActiveSkillType activeSkillIndex)
	{
		int index = (int) activeSkillIndex;
		// An index past the cached codes yields 0. Example: with one code cached, index 1 returns
		// 0.
		return (index < _petActiveSkillCodes.Count) ? _petActiveSkillCodes[index] : 0;
	}
	
	public void SetPetData(ObjectBase summoner)
	{
		_Summoner = summoner;

		// Throws if summoner is null; the pet takes the summoner's level.
		_Level = _Summoner._Level;

		switch( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType ) {
			case SceneType.PvpField:
			case SceneType.AsyncPvp:
				// 본인만 :팀 Id가 없을경우에도 본인으로 취급함
				Player player = _Summoner as Player;
				// In PvP scenes only the local hero's pet can hit Puppets. Pets of bots and other
				// players get None on both sides, so they neither attack nor get targeted by
				// group.
				if( player != null && player.IsHero() ) {
					_ForceGroup	= Constants.ForceGroupType.Player;
					_HostileForceGroup = Constants.ForceGroupType.Puppet;
				}
				// NPC봇이거나 다른 유져는 펫 사용해도 패시브만 적용받음
				else {
					_ForceGroup	= Constants.ForceGroupType.None;
					_HostileForceGroup = Constants.ForceGroupType.None;	
				}
				break;
			default:
				// Matches SetForceGroup, so leaving a PvP scene restores the normal Player/Pet vs
				// Puppet/Monster split.
				_ForceGroup	= Constants.ForceGroupType.Player | Constants.ForceGroupType.Pet;
				_HostileForceGroup = Constants.ForceGroupType.Puppet | Constants.ForceGroupType.Monster;
				break;
		}
	}
	
	public override void InitActorParameter()
	{
	}
	
	/// <summary>
	/// 스킬 빌드 정보 중 개별 이펙트 정보를 얻는다.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		// A positive key from the pet-common table wins; 0 or less falls through to the base
		// lookup. Subclasses put their own table in front of this one.
		int ret = PetCommonEffect.GetEffectPathKey(effectName);
		if(0 < ret) {
			return ret;
		}
		
		return base.GetEffectPathKey(effectName);
	}

	public override void SetSendBuffEvent(BuffEvent evt)
	{
		//- 펫스킬에서 주인스킬 공격력 참조하도록 추가
		DamageEvent atkEvent = evt as DamageEvent;
		if (atkEvent != null) {
			// Attack stats come from the current hero in CharacterManager, not from _Summoner, so
			// pet damage scales with the local hero's attack and crit.
			atkEvent._NormalAtkMin = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MinNormalAtk;
			atkEvent._NormalAtkMax = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxNormalAtk;
			atkEvent._CriProbability = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CriProbability;
			atkEvent._CriAtkAddRatio = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CriAtkAddRatio;
		}
		
		// The buff area is scaled by the pet's size, e.g. scope 2 with _Scale 0.5 gives 1.
		evt._BuffScope *= _Scale;
	}

	public override void InitMeshObjectComponent()
	{
		base.InitMeshObjectComponent();
		// Subclasses check the mesh again after calling this, because a missing mesh returns early
		// here too.
		if( _PartsController._MeshObject == null ) {
			return;
		}

		if( SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap != null ) {
			Renderer[] renderers = _PartsController._MeshObject.GetComponentsInChildren<Renderer>(true);
			for(int i = 0, max = renderers.Length; i < max; i++) {
				if(renderers[i].material == null) {
					continue;
				}

				// Only materials whose shader exposes "_ToonShade" receive the shared cube map;
				// the others are left untouched.
				if(renderers[i].material.HasProperty("_ToonShade")) {
					renderers[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
				}
			}
		}
	}
	#endregion
}
