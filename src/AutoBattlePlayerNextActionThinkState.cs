/*
 * Chooses the auto-battle player's next action on entering the think state. Enter tests each owned
 * skill's table-driven area against nearby enemies to pick one, and may summon a pet for the hero
 * or a puppet. It then either chases for a normal attack when out of range, or switches to attack
 * or skill action and records counts in FightInfoManager. The detect distance is read once per
 * character class from the data table. _pickStateKey and _pickSkillCode persist until ResetValue,
 * and the chase branch skips that reset, so the next entry reuses the earlier pick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AutoBattlePlayerNextActionThinkState : AutoBattlePlayerStateBase
{
	protected int _pickSkillCode;
	protected int _prevPickSkillCode;
	protected float _detectDistance;
	protected Constants.ObjectState _pickStateKey = Constants.ObjectState.None;
	/// <summary>
	/// Reuse count of the last skill picked, passed as the reservation count. It is cleared on each
	/// Enter.
	/// </summary>
	protected int _curSkillReuseCount;

	/// <summary>
	/// Parsed form of a skill's "ai_skill" table string, with fields separated by '/'.
	/// </summary>
	public class AiSKillInfo
	{
		public int _skillCode;
		public int _delay;
		public int _areaType;
		public float _reach;
		public int _angle;
		public float _scope;
		public int _terms;
		public int _reuseCount;
		public float _useTerm;
		public float _checkStartOffest;

		public AiSKillInfo(int skillCode, string str)
		{
			_skillCode = skillCode;
			string[] strs = str.Split(new char[] {'/'});

			// Fields are read only when the string has at least nine parts, and shorter strings
			// leave the numbers at zero. A non-numeric part makes Convert throw. For example,
			// "0/0/300/90/500/2/3/0/50" gives area 0, reach 300, angle 90, scope 500, two enemies
			// required, reuse 3 and start offset 50.
			if (strs.Length > 8)
			{
				_delay = System.Convert.ToInt32(strs[0]);
				_areaType = System.Convert.ToInt32(strs[1]);
				_reach = System.Convert.ToSingle(strs[2]);
				_angle = System.Convert.ToInt32(strs[3]);
				_scope = System.Convert.ToSingle(strs[4]);
				_terms = System.Convert.ToInt32(strs[5]);
				_reuseCount = System.Convert.ToInt32(strs[6]); 
				_checkStartOffest = System.Convert.ToSingle(strs[8]);
			}
		}		
	}

	public AutoBattlePlayerNextActionThinkState(Player owner)
	: base(owner)
	{
		// The character class picks a data table key whose "value" column, scaled by 0.01, becomes
		// the detect distance; a value of 350 gives 3.5. Classes not listed use the first key.
		int detectDistance = 0;

		if (owner is KnightBase)
		{
			detectDistance = 800192010;
		}
		else if (owner is ArcherBase)
		{
			detectDistance = 800192011;
		}
		else if (owner is WizardBase)
		{
			detectDistance = 800192012;
		}
		else if (owner is HammerlinBase)
		{
			detectDistance = 800192013;
		}
		else if (owner is AssassinBase)
		{
			detectDistance = 800192014;
		}
		else
		{
			detectDistance = 800192010;
		}

		_detectDistance = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(detectDistance, "value") * 0.01f;
	}

	private List<ObjectBase> GetDetectedEnermys(Vector3 forward, AiSKillInfo aiInfo)
	{
		List<ObjectBase> objList = new List<ObjectBase>();
		
		int areaType = aiInfo._areaType;
		// Table units are scaled by 0.01, so a scope of 500 becomes 5 and a start offset of 50
		// moves the search origin 0.5 along forward. Area type 0 uses the angle-based search with
		// scope and angle, and any other type uses the rectangle search with scope and reach.
		float skillScope = aiInfo._scope * 0.01f;
		int angle = aiInfo._angle;
		float skillReach = aiInfo._reach;
		if (skillReach != 0)
		{
			skillReach = skillReach * 0.01f;
		}
		
		Vector3 checkStartPos = _owner.transform.position;
		if (aiInfo._checkStartOffest != 0f)
		{
			checkStartPos += forward.normalized * (aiInfo._checkStartOffest * 0.01f);
		}
		
		if (areaType == 0)
		{
			objList = SingletonGameObjectBase<ObjectManager>.Instance.FindEnermyObjectList(_owner
			                                                                               , checkStartPos
			                                                                               , skillScope
			                                                                               , forward
			                                                                               , angle);
		}
		else
		{
			objList = SingletonGameObjectBase<ObjectManager>.Instance.FindEnermyObjectListRectangle(_owner
			                                                                                        ,checkStartPos
			                                                                                        ,forward
			                                                                                        ,skillScope
			                                                                                        ,skillReach);
			
			
		}

		return objList;
		
	}
	
	public int GetAbleSkillCode()
	{
		// Collects qualifying skills and returns one chosen uniformly at random, or 0 when none
		// qualify. The chosen skill's reuse count goes to _curSkillReuseCount.
		List<AiSKillInfo> ableSkillList = new List<AiSKillInfo>();
		
		IEnumerator<Skill> iter = _owner._MySkills.Values.GetEnumerator();

		Vector3 currentForward = _owner.transform.forward;
		if (_owner._TargetObject != null)
		{
			currentForward = (_owner._TargetObject.transform.position - _owner.transform.position).normalized;
		}
		
		while (iter.MoveNext())
		{
			bool abled = iter.Current.IsUseAble();
			int category2 = Constants.Constans.GetCategory2(iter.Current._MyCode);
			
			// Skills not usable now are skipped unless their category2 is 100. Every add below
			// still requires IsUseAble.
			if (!abled && category2 != 100)
			{
				continue;
			}

			string str = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(iter.Current._MyCode, "ai_skill");
			if (str == null || str.Length <= 1)
			{	
				continue;
			}
		
			AiSKillInfo aiInfo = new AiSKillInfo(iter.Current._MyCode, str);

			List<ObjectBase> objList = GetDetectedEnermys(currentForward, aiInfo);
			
			int areaType = aiInfo._areaType;
			float skillScope = aiInfo._scope;
			
			int listCount = objList.Count;

			// A skill qualifies when the enemies in its area reach its _terms count, for example
			// three detected with terms 2. Below that count, category 321105 skills are dropped.
			// Other skills qualify if the area holds a boss or the scene is AsyncPvp.
			if (listCount >= aiInfo._terms) 
			{
				if (iter.Current.IsUseAble())
				{
					ableSkillList.Add(aiInfo);
				}
				
			}
			else
			{
				int skillColType = GameUtil.GetCategory(iter.Current._MyCode, 0.001f);
				if (skillColType == 321105)
				{
					continue;
				}

				bool getBoss = HaveBossMonster(objList);
				if (iter.Current.IsUseAble() && getBoss)
				{
					ableSkillList.Add(aiInfo);
				}
				else if (iter.Current.IsUseAble() && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp )
				{
	                // 대전모드에선 어떤 스킬이든 지금 시전가능하다면 쿨타임에 상관없이 써준다.
					ableSkillList.Add(aiInfo);
				}
			}
		}

		if (ableSkillList.Count > 0)
		{
			int getSkillCode = Random.Range(0, ableSkillList.Count);
			_curSkillReuseCount = ableSkillList[getSkillCode]._reuseCount;

			return ableSkillList[getSkillCode]._skillCode;

		}
		
		return 0;
	}

	private bool HaveBossMonster(List<ObjectBase> objList)
	{
		// Only the first MonsterRootBase in the list decides the result: its _ExistType is tested
		// with GameUtil.IsMarked against 10.
		for (int a=0; a<objList.Count; ++a)
		{
			MonsterRootBase monsterRoot = objList[a] as MonsterRootBase;
			if (monsterRoot != null)
			{
				return GameUtil.IsMarked((int)monsterRoot._ExistType, 10);
			}
		}
		
		return false;
	}

	public bool CheckUsableSummonSkill(out int SlotIndex, int chaSeq = 0)
	{
		List<PetInfo> petList = null;
		// chaSeq 0 reads the player's equipped pets, and other values read that character's pets.
		// SlotIndex stays -1 if the list is missing or no pet is summonable. Once drawn, it is
		// kept even when a later check returns false.
		SlotIndex = -1;
		
		if (chaSeq == 0)
		{
			petList = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();
		}
		else
		{
			petList = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets(chaSeq);
		}

		if (petList == null)
		{
			return false;
		}

		PetInfo petInfo = null;

		List<int> ableSkillPetSlots = new List<int>();
		for (int i=0; i<petList.Count; ++i)
		{
			if (petList[i] == null)
			{
				continue;
			}

			if (SingletonGameObjectBase<PetManager>.Instance.IsSummonAble(petList[i]._petSeq))
			{
				ableSkillPetSlots.Add(i);
			}
		}

		if (ableSkillPetSlots.Count <= 0)
		{
			return false;
		}

		// The index is drawn among the summonable pets' positions in the full list.
		SlotIndex = ableSkillPetSlots[Random.Range(0, ableSkillPetSlots.Count)];
		petInfo = petList[SlotIndex];

		if (petInfo == null)
		{
			return false;
		}

		int summonSkillCode = petInfo._activeSkillCode;

		// FakePartyHero는 소환 조건 체크 없이 전투개시 후 바로 소환한다.
		if (chaSeq != 0 || SingletonGameObjectBase<PetManager>.Instance._isEnableSummon[petInfo.PetEquipSlot])
		{
			//Player 캐릭터이면 소환 슬롯 체크를 해준다.
			//해당 슬롯이 잠겨있을 경우는 나와 있지 않기 때문에
			//소환 하지 않는다.
			Vector3 currentForward = _owner.transform.forward;
			if (_owner._TargetObject != null)
			{
				currentForward = (_owner._TargetObject.transform.position - _owner.transform.position).normalized;
			}
			
			// The pet's active skill needs an ai_skill entry. It passes when its area holds at
			// least _terms enemies or a boss, the same test GetAbleSkillCode uses.
			string str = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(summonSkillCode, "ai_skill");
			if (str == null || str.Length <= 1)
			{	
				return false;
			}
			
			AiSKillInfo aiInfo = new AiSKillInfo(summonSkillCode, str);
			
			List<ObjectBase> objList = GetDetectedEnermys(currentForward, aiInfo);

			int listCount = objList.Count;
			bool getBoss= HaveBossMonster(objList);
			if (listCount >= aiInfo._terms || getBoss)
			{
				return true;
			}
		}
		
		return false;
	}
	//====================================================================================
	public override void Enter()
	{
		// Cleared first, so that only a skill picked in this entry sets the reuse count.
		_curSkillReuseCount = 0;
		
		if (_owner._TargetObject != null)
		{
			if (_pickStateKey == Constants.ObjectState.None)
			{
				// Picking is skipped when _isAbleSkillAction is false. _pickSkillCode then keeps
				// its reset value 0, which selects a normal attack.
				if (_owner._isAbleSkillAction)
				{
					_pickSkillCode = GetAbleSkillCode();
				}

				if(_pickSkillCode == 0)
				{
					_pickStateKey = Constants.ObjectState.AutoPlayerAttack;
				}
				else
				{
					_pickStateKey = Constants.ObjectState.AutoPlayerSkillAction;
				}
				
				// The hero tries a pet summon only with auto skill use on, through the skill bar
				// slot at SlotIndex. A puppet summons for its own character only when its
				// FakePartyHero allows pet skill, and that permission is then reset.
				int SlotIndex = -1;
				//Pet 소환 스킬을 체크하여 사용
				if(_owner.IsHero() && SingletonBase<GameInfo>.Instance._autoUseSkill  
				   && CheckUsableSummonSkill(out SlotIndex, 0))
				{
					UISkillBar skillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillBar.GetDefaultName()) as UISkillBar;
					if (skillBar != null)
					{
						UISkillBar.PetSlot petSlot = skillBar._pet[SlotIndex];
						if (petSlot != null && petSlot._petInfo != null)
						{
							//스킬 소환 조건에 부합 할 때
							// 펫을 소환시킨다.
							if (SingletonGameObjectBase<InputController>.Instance.SpawnPet(petSlot._petInfo._petSeq))
							{
								petSlot.SpawnPet();
							}
							
						}
					}
				}
				else if (_owner.IsPuppet() 
				         && CheckUsableSummonSkill(out SlotIndex, _owner._UniqueCode))
				{
					CharacterBase character = SingletonGameObjectBase<CharacterManager>.Instance.GetCharacter(_owner._UniqueCode);
					if (character != null)
					{
						FakePartyHero fake = character as FakePartyHero;
						
						if (fake != null && fake._usablePetSkill)
						{
							//스킬 소환 조건에 부합 할 때
							// 펫을 소환시킨다.
							PetInfo petInfo = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPet(_owner._UniqueCode);
							
							if (petInfo != null)
							{
								fake.ResetPetUsable();
								
								SingletonGameObjectBase<PetManager>.Instance.SpawnPet(
									_owner._UniqueCode,
									petInfo._petSeq,
									0,
									_owner );							
							}

						}
					}
					
				}

			}

			// targetSqr is squared, while detectSqr starts as a plain distance (detect distance
			// plus target radius) and is squared in the comparison. For example, detect 3 and
			// radius 0.5 give 3.5, so an attack pick beyond 12.25 squared chases first and passes
			// 3.5 to MoveToAttack.
			Vector3 diffVec = _owner.transform.position - _owner._TargetObject.transform.position;

			float targetSqr = diffVec.sqrMagnitude;
			float detectSqr = _detectDistance + _owner._TargetObject._Radius;
	
			if (_pickStateKey == Constants.ObjectState.AutoPlayerAttack && targetSqr > detectSqr * detectSqr)
			{
                SingletonGameObjectBase<FightInfoManager>.Instance._NormalAttackCount++;
                _owner.ChangeState(Constants.ObjectState.AutoPlayerMoveToAttack, true, detectSqr);
			}
			else
			{
                // A picked skill is reserved with its reuse count, made current, and has its
                // auto-use rate reset. Its cast count in _CastSkillCount starts at 1 on its first
                // cast.
                if(_pickSkillCode != 0)
				{
					_owner._ReserveSkillPack.SetReserveSkill(_pickSkillCode, _curSkillReuseCount);
					

					_owner.SetUsingSkill(_pickSkillCode);
					_owner.ResetAutoUseSkillRate();



                    if (SingletonGameObjectBase<FightInfoManager>.Instance._CastSkillCount.ContainsKey(_pickSkillCode))
                    {
                        SingletonGameObjectBase<FightInfoManager>.Instance._CastSkillCount[_pickSkillCode]++;
                    }
                    else
                    {
                        SingletonGameObjectBase<FightInfoManager>.Instance._CastSkillCount.Add(_pickSkillCode, 1);
                    }
				}
                else if (_pickStateKey == Constants.ObjectState.AutoPlayerAttack)
				{
                    SingletonGameObjectBase<FightInfoManager>.Instance._NormalAttackCount++;
				}
                // ChangeState receives _pickSkillCode, which is 0 for an attack. ResetValue then
                // clears the pick so the next entry chooses again.
                _owner.ChangeState(_pickStateKey, true, _pickSkillCode);

                ResetValue();
			}
		}
		else
		{
            // Without a target nothing is picked and the state returns to idle.
            _owner.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);

			ResetValue();
		}
	}

	protected void ResetValue()
	{
		_pickStateKey = Constants.ObjectState.None;
		_pickSkillCode = 0;
	}
}
