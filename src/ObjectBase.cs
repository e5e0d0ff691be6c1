using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;

public class ObjectBase : MonoBehaviour
{
	public bool _IsPatrol = false;
	public bool _IsDetect = true;

	public Vector3 _SpawnPosition;

	// 초기값 세팅은 객체의 Spawn시점에.
	public object[] _AbsoluteArgs;
	public Constants.ObjectState _CurrentStateKey = Constants.ObjectState.None;
	public Constants.ObjectState _AbsoluteStatKey = Constants.ObjectState.None;
	public Constants.ObjectType _ObjectType = Constants.ObjectType.Undefined;
	////////////////////////////////////

	// 위의 값은 이 기본값을 항상 참조.
	public bool _IsPlaySpawnEffect = true;
	public bool _IsActivity = true;
	public bool _IsDieAble = true;
	////////////////////////////////////

	public int _UniqueCode = 0;

	#region Controller Class
	public ObjectDirectionController _DirectionController { get; protected set; }
	public ObjectMentController _ObjectMentController { get; protected set; }
	public ObjectPartsControllerBase _PartsController { get; protected set; }
	public ObjectAudioController _ObjectAudioController { get; protected set; }
	public AnimationControllerBase _AnimationController { get; protected set; }
	public ObjectInterectionController _ObjectInterectionController { get; protected set; }
	public ObjectMoveController _MoveController { get; protected set; }
	#endregion Controller Class

	#region Controller
	public List<ProjectileController> _ProjectileControllers { get; protected set; }	// from Mesh
	public void AddProjectileController(ProjectileController projCon)
	{
		if (_ProjectileControllers == null)
		{
			_ProjectileControllers = new List<ProjectileController>();
		}

		_ProjectileControllers.Add(projCon);
	}
	public int GetProjectileControllerIndex(ProjectileController projCtl)
	{
		if (_ProjectileControllers == null)
		{
			Debug.LogError("_ProjectileControllers is null");
			return -1;
		}
		for (int i = 0; i < _ProjectileControllers.Count; ++i)
		{
			if (_ProjectileControllers[i] == projCtl)
			{
				return i;
			}
		}
		
		Debug.LogError("not find ProjectileController");
		return -1;
	}
	public ProjectileController GetProjectileController(int idx)
	{
		if (_ProjectileControllers == null)
		{
			Debug.LogError("_ProjectileControllers is null");
			return null;
		}
		if (_ProjectileControllers.Count <= idx)
		{
			Debug.LogError("_ProjectileControllers.Count <= idx");
			return null;
		}

		return _ProjectileControllers[idx];
	}
	#endregion Controller

	public Dictionary<string, int> _dicEffectKeyContainer { get; protected set; }

	#region Indicator
	protected CombatValueOrderController _combatValueShowOrderController = null;
	public CombatValueOrderController _CombatValueShowOrderController
	{
		get
		{
			if(_combatValueShowOrderController == null)
			{
				_combatValueShowOrderController = new CombatValueOrderController();
			}
			return _combatValueShowOrderController;
		}
	}
	#endregion Indicator

	public bool	_IsSpawned { get; protected set; }
	public float _Scale { get; protected set; }

	public virtual float _MoveSpeed { get; protected set; }
	public virtual float _Radius { get; protected set; }
	public float _Height { get; protected set; }
	public Quaternion _SpawnRotation { get; protected set; }

	public Constants.ForceGroupType _ForceGroup { get; protected set; }
	public Constants.ForceGroupType _HostileForceGroup { get; protected set; }

	public int _ObjectCode { get; protected set; }

	// sync property 
	public int _Level { get; protected set; }
	public float _Exp { get; protected set; }
	public float _CurrentHp
	{
		get
		{
			return GetStatusValue(ObjectStatusType.CurrentHP);
		}
		
		set
		{
			SetStatusValue(ObjectStatusType.CurrentHP, value);
		}
	}
	public float _CurrentMp
	{
		get
		{
			return _StatusRenewal.GetStatus(ObjectStatusType.CurrentMP);
		}
		
		set
		{
			_StatusRenewal.SetStatus(ObjectStatusType.CurrentMP, value);
		}
	}

	// StatusRenewal에 의해 갱신되는 값
	#region StatusRenewal Update Status
	public float _MaxHp	{ get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_MaxHP); } }
	public float _MaxMp { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_MaxMP); } }
	public float _FeverModeHoldingtime { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_FeverTime); } }
	public float _FeverCharge { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_FeverCharge); } }
	public float _CriAtkAddRatio { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_CriticalAtk); } }
	public float _SkillAttack { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_SkillAtk); } }
	public float _SkillCriProbability { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_SkillCriticalProbability); } }
	public float _TrueDamage { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_TrueDamage); } }
	public float _DamageReduction { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_DamageReduction); } }

	public float _AtkSpeed { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_AttackSpeed); } }
	public float _CriProbability { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_CriticalProbability); } }

	// 일반 공격 계열
	public float _MinNormalAtk { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_AtkMin); } }
	public float _MaxNormalAtk { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_AtkMax); } }
	public float _NormalDef { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_Def); } }

	public float _WalkSpeed { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_WalkSpeed); } }
	public float _RunSpeed { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_MoveSpeed); } }
	public float _ReturnDistance { get { return 0f; } }
	public float _AddAtkSpeed { get { return _StatusRenewal.GetStatus(ObjectStatusType.Add_AttackSpeed); } }
	public float _AddMoveSpeed { get { return _StatusRenewal.GetStatus(ObjectStatusType.Add_MoveSpeed); } }
	public float _OriginalAtkSpeed { get { return _StatusRenewal.GetStatus(ObjectStatusType.Basic_AttackSpeed); } }
	public float _OriginalWalkSpeed { get { return _StatusRenewal.GetStatus(ObjectStatusType.Basic_WalkSpeed); } }
	public float _OriginalRunSpeed { get { return _StatusRenewal.GetStatus(ObjectStatusType.Basic_MoveSpeed); } }
	public float _NotifySight { get { return _StatusRenewal.GetStatus(ObjectStatusType.Total_Vision); } }
	#endregion StatusRenewal Update Status

	public StateMachine<Constants.ObjectState, object> _StateMachine { get; protected set; }

	public ObjectStatusRenewal _StatusRenewal { get; protected set; }
	public int _DefaultBuffCode { get; protected set; }
	public bool _IsDamageImmunyty { get; protected set; }
	public GameObject		_Shadow		{ get; protected set; }

	public bool	_IsDie
	{
		get
		{
			if(!_IsDieAble)
			{
				return false;
			}
			
			if (0 < _CurrentHp)
			{
				return false;
			}

			return true;
		}
	}
	public virtual bool _IsCompleteCreate
	{
		get
		{
			if (_PartsController == null) return _IsSpawned;
			return _IsSpawned & _PartsController._IsCompleteCreateMesh;
		}
	}

	public void	SetDieAlbe(bool isDieAble)
	{
		_IsDieAble = isDieAble;
	}

	#region Create Element
	public static GameObject GetResourcePrefab(int prefabPathKey)
	{
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabPathKey) as GameObject;
		return prefab;
	}

	public static	GameObject		Create(string objectName, Transform parent,
		Vector3 localPosition, Vector3 localScale)
	{
		GameObject newObject = new GameObject();
		if (string.IsNullOrEmpty(objectName) == false)
		{
			newObject.name = objectName;
		}

		if (parent != null)
		{
			Quaternion saved = newObject.transform.localRotation;
			newObject.transform.parent = parent;
			newObject.transform.localRotation = saved;
		}

		newObject.transform.localPosition = localPosition;
		newObject.transform.localScale = localScale;
		
		return	newObject;
	}
	
	public static GameObject	Create(int prefabPathKey, Transform parent,
		Vector3 localPosition)
	{
#if	UNITY_EDITOR
	return	Create(GetResourcePrefab(prefabPathKey), parent, localPosition);
#else	
	return Create(GetResourcePrefab(prefabPathKey), parent, localPosition);
#endif
	}

	public static	GameObject		Create(GameObject createObj, Transform parent, Vector3 localPosition)
	{
		if(createObj==null)return null;
		if (parent != null)
		{
			Quaternion saved = createObj.transform.localRotation;
			createObj.transform.parent = parent;
			createObj.transform.localRotation = saved;
		}

		createObj.transform.localPosition = localPosition;

		return	createObj;
	}

	public static GameObject	Create(int prefabPathKey, Transform parent,
		Vector3 localPosition, Vector3 localScale)
	{
		GameObject prefab = GetResourcePrefab(prefabPathKey);
#if	UNITY_EDITOR
		return	Create(prefab, parent, localPosition, localScale);
#else	
		return Create(prefab, parent, localPosition, localScale);
#endif
	}

	public static	GameObject		Create(GameObject createObj, Transform parent,
		Vector3 localPosition, Vector3 localScale)
	{
		if (createObj == null) return null;
		
		if (parent != null)
		{
			Quaternion saved = createObj.transform.localRotation;
			createObj.transform.parent = parent;
			createObj.transform.localRotation = saved;
		}

		createObj.transform.localPosition = localPosition;
		createObj.transform.localScale = localScale;

		return	createObj;
	}

	public static	T		Create<T>(string objectName, Transform parent,
		Vector3 localPosition, Vector3 localScale) where T : Component
	{
		GameObject newObject = Create(objectName, parent, localPosition, localScale);

		if (newObject == null)
		{
			return null;
		}

		T component = newObject.AddComponent<T>();
		return	component;
	}
	public static	T		Create<T>(int prefabPathKey, Transform parent,
		Vector3 localPosition, Vector3 localScale) where T : Component
	{
		GameObject newObject = Create(prefabPathKey, parent, localPosition, localScale);

		T component = newObject.GetComponent<T>();
		if (component == null)
		{
			component = newObject.AddComponent<T>();
		}
		return component;
	}
	#endregion Create Element

	public void SetDefaultBuffCode(int buffCode)
	{
		_DefaultBuffCode = buffCode;
	}

	// 클래스 형변환 때문에 override용 method 생성.
	public virtual void SetObjectCode(int code)
	{
		Debug.LogError("must override");
	}

	public virtual void SetSpawnTransform(Vector3 position, Quaternion rotation)
	{
		_SpawnPosition = position;
		_SpawnRotation = rotation;
		transform.position = position;
		transform.localRotation = rotation;
	}
	
	public virtual void Destroy()
	{
	}

	protected virtual void RemovePartsControllerComponent()
	{
	}

	public virtual void Spawn()
	{
	}
	
	public virtual void SpawnChildObject()
	{
	}

	public virtual void InitNpcControllerRoot()
	{
	}
	public virtual void InitStateMachine()
	{
	}

	protected virtual void InitEffectKey()
	{
	}

	protected virtual void CompletePartsControllerProcess()
	{
		InitMeshObjectComponent();
		ChangeState(_CurrentStateKey, true);
	}

	public virtual void InitMeshObjectComponent()
	{
	}
	protected virtual void Awake()
	{
		_Scale = 1f;
	}
	protected virtual void InitObjectRootComponent()
	{
	}
	#region Controller
	public void InitMentController()
	{
		if (_ObjectMentController == null)
		{
			_ObjectMentController = new ObjectMentController(this);
		}
		_ObjectMentController.Init();
	}

	#region AI
	public virtual bool IsAbleChangeState(Constants.ObjectState stateKey)
	{
		if(_StateMachine.IsExistKey(stateKey) == false)
		{
			return false;
		}
		
		return _StateMachine.GetState(stateKey).IsAbleChange();
	}
	public virtual void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
	{
		if (_AbsoluteStatKey != Constants.ObjectState.None)
		{
			stateKey = _AbsoluteStatKey;
			_AbsoluteStatKey = Constants.ObjectState.None;
		}

		// Mesh 준비 안되있을 경우 미리 키값만 세팅해둔다.
		if (_IsCompleteCreate == false)
		{
			_AbsoluteStatKey = stateKey;
			_StateMachine.SetNextState(stateKey, args);
			return;
		}

		if (_StateMachine.IsExistKey(stateKey) == false)
		{
			return;
		}

		_StateMachine.ChangeState(stateKey, args);
		_CurrentStateKey = _StateMachine._CurrentKey;

		if (stateKey != _CurrentStateKey)
		{
			return;
		}
		
		if (isProxyState)
		{
			NetProxy.ObjectProxy.State(this);
		}
	}
	#endregion AI

	public bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isAccept = false;

		if (_ObjectMentController != null)
		{
			isAccept |= _ObjectMentController.OnMessage(senderObj, evt);
		}

		if (_StateMachine != null)
		{
			isAccept |= _StateMachine.OnMessage(senderObj, evt);
		}

		return isAccept;
	}
	#endregion Controller

	public virtual void AddHp(int deltaHp, bool dontSendToNetwork = false)
	{
		// server는 _IsDie를 검사하지 않고 AddHp를 한다. client는 _IsDie가 아닌 경우만 검사해서 AddHp를 하도록 되어 있어서 생기는 차이다.
		NetProxy.ObjectProxy.AddHp(this, deltaHp, dontSendToNetwork);

		// 몬스터가 사망상태일 경우 회복하지 못하도록.
		if (!_IsDie)
		{
			if (0 < deltaHp)
			{
				_CombatValueShowOrderController.Create(UICtnCombatValueBase.UIType.Recovery, 1.5f, this, new Vector3(0, _Height, 0), deltaHp, UICtnCombatValueBase.MoveType.Linear);
			}
			if(_IsDamageImmunyty == false)
			{
				float fCurrentHp = _CurrentHp + deltaHp;
				fCurrentHp = Mathf.Clamp(fCurrentHp, 0, _MaxHp);
				_CurrentHp = fCurrentHp;
			}
		}
		RefreshHpBar();
	}

	public virtual void SetHp(int hp)
	{
		_CurrentHp = Mathf.Clamp(hp, 0, _MaxHp);
		RefreshHpBar();
	}

	public virtual void RefreshHpBar()
	{
		Debug.LogError("must override");
	}
	
	public virtual void Reset()
	{
	}

	public virtual Buff TakeBuff(BuffEvent buffEvent)
	{
		return null;
	}
	public virtual void TakeBuffProcess(Buff newBuff)
	{
	}
	public virtual void RemoveBuffProcess(Buff removeBuff)
	{
	}
	
	#region Take Damage
	public virtual void TakeDamage(BuffEvent buffEvent, bool effect = true)
	{
	}
	#endregion Take Damage

	public virtual bool IsPlayer()
	{
		return false;
	}
	public virtual bool IsHero()
	{
		return false;
	}
	public virtual bool IsAIHero()
	{
		return false;
	}
	public virtual bool IsPuppet()
	{
		return false;
	}
	public virtual bool IsAIPuppet()
	{
		return false;
	}
	public virtual bool IsPet()
	{
		return false;
	}
	public virtual bool IsMonster()
	{
		return false;
	}
	public virtual bool IsStatue()
	{
		return false;
	}
	public virtual bool IsNpc()
	{
		return false;
	}
	public bool IsTrap()
	{
		return GameUtil.IsMarked((int)_ObjectType, (int)Constants.ObjectType.Trap);
	}
	public virtual bool IsBossMonster()
	{
		return false;
	}

	public void SetSendBuffEvents(List<BuffEvent> evtList)
	{
		if (evtList == null || 0 == evtList.Count)
		{
			return;
		}

		for (int i = 0, max = evtList.Count; i < max; ++i)
		{
			SetSendBuffEvent(evtList[i]);
		}
	}
	public virtual void SetSendBuffEvent(BuffEvent evt)
	{
	}
	public virtual int GetEffectPathKey(string effectName)
	{
		return 0;
	}
	public virtual int GetBeatenEffectPathKey(string hitTypeName, DamageEvent damageEvent = null)
	{
		return 0;
	}
	
	public void	PlayHitSound(int hitSoundPathKey, float volume = 1f)
	{
		SingletonGameObjectBase<SoundManager>.Instance.Play(hitSoundPathKey, volume, false, Audio.MagnifyType.None);
	}
	public void	PlayDamageSound(int damageSoundPathKey, float volume = 1f)
	{
		SingletonGameObjectBase<SoundManager>.Instance.Play(damageSoundPathKey, volume, false, Audio.MagnifyType.None);
	}
	public int _damageSoundPathKey = 0;

	protected GameObject[] _beatenEffects = null;
	public GameObject _FullEnchantEffect;

	public virtual void BeatenEffect(BuffEvent buffEvent, bool isCritical = false){}

	public void RegistObject(int uniqueCode)
	{
		this._UniqueCode = uniqueCode;
		SingletonGameObjectBase<ObjectManager>.Instance.ForceRegistObject(this, uniqueCode);
	}

	public virtual void DistributionBuffEvent(List<ObjectBase> objList, BuffEvent evt)
	{
		for (int i = 0, max = objList.Count; i < max; ++i)
		{
			DistributionBuffEvent(objList[i], evt);
		}
	}
	public virtual void DistributionBuffEvent(ObjectBase obj, BuffEvent evt)
	{
		BuffEvent copyEvt = evt.Clone();
		obj.OnMessage(copyEvt._Owner, copyEvt);
	}

	#region Interaction Node Setting
	/// <summary>
	/// The attribute checks IsValidPoint starts with: the force group and the object type match,
	/// and the object is detectable and fully created.
	/// </summary>
	protected bool IsSearchable(Constants.ForceGroupType findingForceGroup, Constants.ObjectType objType)
	{
		return (_ForceGroup & findingForceGroup) != 0 && _IsDetect && _IsCompleteCreate && (_ObjectType & objType) != 0;
	}

	public virtual bool IsValidPoint(
		Vector3 checkFoward,
		Vector3 findingPoint,
        float defalutDistance, float findingDistance,
		Constants.ForceGroupType findingForceGroup = Constants.ForceGroupType.All,
		float findingAngle = 360.0f, float findingHeight = 0.05f,
		Constants.ObjectType objType = Constants.ObjectType.All)
	{
		Vector3 flatFindingPoint = findingPoint;
		flatFindingPoint.y = 0f;

		float halfAngle = findingAngle * 0.5f;

		// 속성 검사
		if (IsSearchable(findingForceGroup, objType) == false)
			return false;

		Vector3 myPos = transform.position;
		myPos.y = 0f;

		// 두 점을 잇는 선
		float maxAvailableDistance = findingDistance + _Radius;
		float dist = Vector3.Distance(flatFindingPoint, myPos);
		if (dist > maxAvailableDistance) return false;

		float distHeight = GameUtil.CustomAbs(findingPoint.y - transform.position.y);
		if (distHeight > findingHeight) return false;

		if (dist < _Radius) return true;

		// 두 점을 잇는 선을 이용해 각도를 구한다
		Vector3 dirToNode = this.transform.position - findingPoint;
		dirToNode.y = 0f;

		float angle = Vector3.Angle(checkFoward, dirToNode.normalized);
		if (angle < halfAngle) return true;

		// 부채꼴의 경계선을 구하는 공식은 '포기식', '점 pos를 center 기준 angle만큼 회전된 점'
		Vector3[] boundary = new Vector3[2];
		boundary[0] = flatFindingPoint + Vector3.RotateTowards(checkFoward, dirToNode, halfAngle * Mathf.Deg2Rad, 0) * findingDistance;
		boundary[1] = flatFindingPoint + Vector3.RotateTowards(checkFoward, dirToNode, -halfAngle * Mathf.Deg2Rad, 0) * findingDistance;

		Vector2[] result = new Vector2[2];

		for (int i = 0; i < boundary.Length; ++i)
		{
			int count = GameUtil.GetIntersectionCircleToLine(myPos.x, myPos.z, _Radius, boundary[i].x, boundary[i].z, flatFindingPoint.x, flatFindingPoint.z, ref result);

			for (int j = 0; j < count; ++j)
			{
				float bound = Vector2.Distance(result[j], new Vector2(flatFindingPoint.x, flatFindingPoint.z));

				if (bound <= findingDistance)
				{
					return true;
				}
			}
		}

		return false;
	}
	#endregion Interaction Node Setting

	public void SetZoneExp(int zoneExp)
	{
		_Exp = zoneExp;
	}

	public void SetDamageImmunity(bool isDamageImmunity)
	{
		_IsDamageImmunyty = isDamageImmunity;
	}

	protected virtual void SetForceGroup()
	{
	}

	public void AddEmoticonType(int questSeq, EmoticonType emoticionType)
	{
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIObjectEmoticon.GetName(_UniqueCode.ToString())))
		{
			UIObjectEmoticon findEmoticon = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIObjectEmoticon.GetName(_UniqueCode.ToString())) as UIObjectEmoticon;
			findEmoticon.AddEmoticon(questSeq, emoticionType);
			return;
		}
		UIObjectEmoticon.Create(this, questSeq, emoticionType);
	}

	public void RemoveEmoticonType(int questSeq)
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIObjectEmoticon.GetName(_UniqueCode.ToString())))
		{
			UIObjectEmoticon findEmoticon = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIObjectEmoticon.GetName(_UniqueCode.ToString())) as UIObjectEmoticon;
			if (findEmoticon != null)
			{
				findEmoticon.RemoveEmoticon(questSeq);
			} 
			return;
		}
	}

	#region Quest Interection Setting
	protected virtual void InitInterectionController()
	{
	}

	public virtual void EnableInterection(){}
	public virtual void DisableInterection(){}

	protected virtual void TalkingQuest()
	{
		SingletonGameObjectBase<VillageManager>.Instance.SetInterectionObject(this);
		SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.BuildingEntrance);
		_ObjectInterectionController.Interection_Off();

		ShowQuestDialogue();
	}

	protected virtual void Touch()
	{
	}

	protected virtual void EnterBuilding()
	{
	}

	protected void ShowQuestDialogue()
	{
		if(_questDialogues != null)
		{
			System.Collections.Generic.IEnumerator<int> enumID = _questDialogues.Keys.GetEnumerator();
			if (enumID.MoveNext())
			{
				int questSeq = enumID.Current;
				SingletonBase<QuestDialogueController>.Instance.AddDialogue(_questDialogues[questSeq]);
				SingletonBase<QuestDialogueController>.Instance.TryShowNextDialogue();
			}
		}
	}

	protected Dictionary<int, QuestDialogue[]> _questDialogues = null;
	public void SetQuestDialogue(int questSeq, QuestDialogue[] questDialogues)
	{
		if(_questDialogues == null)
		{
			_questDialogues = new Dictionary<int, QuestDialogue[]>();
		}
		if(questDialogues.Length == 0 && _questDialogues.ContainsKey(questSeq))
		{
			_questDialogues.Remove(questSeq);
		}
		else
		{
			if (_questDialogues.ContainsKey(questSeq) == false)
			{
				_questDialogues.Add(questSeq, questDialogues);
			}
			else
			{
				_questDialogues[questSeq] = questDialogues;
			}
		}
		
	}

	public void RemoveQuestDialogue(int questSeq)
	{
		if(_questDialogues != null && _questDialogues.ContainsKey(questSeq))
		{
			_questDialogues.Remove(questSeq);
		}
	}

	public virtual void PlayInterectionOnEffect()
	{}
	public virtual void PlayInterectionOffEffect()
	{}
	#endregion Quest Interection Setting

	public void AssignMoveController()
	{
		if(_MoveController == null)
		{
			if(gameObject != null)
			{
				_MoveController = gameObject.AddComponent<ObjectMoveController>();
				if(_MoveController != null)
				{
					_MoveController.Init(this);
				}
			}
		}
	}

	public void SetBeatenEffect(int idx, SimpleParticle beatenEffect)
	{
		// 담을 particle이 없으므로 리턴.
		if (beatenEffect == null)
		{
			return;
		}

		if (_beatenEffects.Length <= idx)
		{
			return;
		}

		if (_beatenEffects[idx] != null)
		{
			// particle이 달려있는 게임 오브젝트를 없애기 전에 파티클을 제거해준다.
			SimpleParticle prevParticle = _beatenEffects[idx].GetComponentInChildren<SimpleParticle>();
			if (prevParticle != null)
			{
				SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(prevParticle.GetHashCode());
			}

			_beatenEffects[idx] = null;
		}

		_beatenEffects[idx] = beatenEffect._RootObject;
	}

	#region ForceGroup
	public void AddForceGroup(Constants.ForceGroupType forceGroup)
	{
		_ForceGroup |= forceGroup;
	}
	public void RemoveForceGroup(Constants.ForceGroupType forceGroup)
	{
		_ForceGroup ^= forceGroup;
	}
	public void ChangeForceGroup(Constants.ForceGroupType forceGroup)
	{
		_ForceGroup = forceGroup;
	}
	#endregion ForceGroup

	#region Hostile ForceGroup
	public void AddHostileForceGroup(Constants.ForceGroupType forceGroup)
	{
		_HostileForceGroup |= forceGroup;
	}
	public void RemoveHostileForceGroup(Constants.ForceGroupType forceGroup)
	{
		_HostileForceGroup ^= forceGroup;
	}
	public void ChangeHostileForceGroup(Constants.ForceGroupType forceGroup)
	{
		_HostileForceGroup = forceGroup;
	}
	#endregion Hostile ForceGroup

	public void OrderSelfAttack()
	{
		OnMessage(this, new AnimationEvent("", AnimationEventType.Attack));
	}

	public void SetUniqueCode(int uniCode)
	{
		_UniqueCode = uniCode;
	}

	public void AddTimerStatus(ObjectStatusType type, float val, float time)
	{
		if (_StatusRenewal == null)
		{
			Debug.LogError("_statusRenewal is null");
		}
		else
		{
			_StatusRenewal.AddTimerStatus(type, val, time);
		}
	}

	public virtual void StageEventAction(Constants.StageEventState type) { }

	protected bool IsDefenseObject()
	{
		Constants.ForceGroupType isDefObj = _ForceGroup & Constants.ForceGroupType.DefenseObject;
		if (isDefObj == 0) return false;

		return true;
	}

	#region Status
	public float GetStatusValue(ObjectStatusType type)
	{
		if( _StatusRenewal != null)
		{
			return _StatusRenewal.GetStatus(type);
		}
		return 0f;
	}
	public void AddStatusBuffValue(ObjectStatusType type, float value)
	{
		if (_StatusRenewal != null)
		{
			_StatusRenewal.AddStatusBuff(type, value);
		}
	}
	public void AddStatusValue(ObjectStatusType type, float value)
	{
		if (_StatusRenewal != null)
		{
			_StatusRenewal.AddStatus(type, value);
		}
	}
	public void SetStatusBuffValue(ObjectStatusType type, float value)
	{
		if (_StatusRenewal != null)
		{
			_StatusRenewal.SetStatusBuff(type, value);
		}
	}
	public void SetStatusValue(ObjectStatusType type, float value)
	{
		if ( _StatusRenewal != null)
		{
			_StatusRenewal.SetStatus(type, value);
		}
	}
	#endregion Status

	public virtual void SetActivity(bool isActive)
	{
		SingletonGameObjectBase<CharacterManager>.Instance.RefreshPosition();
		if(_IsActivity == isActive) return;
		
		_IsActivity =  isActive;
		
		if(isActive)
		{
			if(_PartsController != null)
			{
				_PartsController.SetMeshObject();
			}
		}
		else if (_PartsController != null)
		{
			_PartsController.DestroyMeshObject();
		}

		if (isActive)
		{
			if (_AnimationController != null)
			{
				_AnimationController.Play();
			}
		}
		else
		{
			if (_AnimationController != null)
			{
				_AnimationController.Stop();
			}
		}
	}

	// 아예 객체를 없애버리기 보다는 시각적으로만 안보이게 할 때.
	public virtual void SetVisible(bool isVisible)
	{

	}
}
