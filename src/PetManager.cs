using System;
using System.Collections;
using System.Collections.Generic;
using Constants;
using UnityEngine;

/// <summary>
/// Holds the pets of each character (the hero's and those of other players shown in a mode), which
/// of them sit in the equip slots, the hero's summon cooldowns per slot, the pet stats converted
/// into the owner's stats, and sends the pet requests.
/// </summary>
public class PetManager : SingletonGameObjectBase<PetManager>
{
	public const int MaxEquipSlotCount = 2;
	public const int MaxPassiveCount = 3;
	public const int MaxOptionCount = 4;
	public const int MaxExpItemSlotCount = 4;
	public const int MaxEvolveMaterialCount = 3;

	/// <summary>Experience from level L to L + 1 is ExpPerLevel * L.</summary>
	const int ExpPerLevel = 100;

	/// <summary>
	/// The experience item and count of the last level-up (for a repeated one-tap level-up).
	/// </summary>
	public class PetLevelUpInfo
	{
		public int _ItemCode;
		public int _UseItemCount;

		public PetLevelUpInfo(int itemCode, int useItemCount)
		{
			_ItemCode = itemCode;
			_UseItemCount = useItemCount;
		}
	}

	public PetLevelUpInfo _petLevelUpInfo = new PetLevelUpInfo(0, 0);
	public bool[] _isEnableSummon = new bool[MaxEquipSlotCount];
	/// <summary>The hero's pet now in the field.</summary>
	public PetBase _HeroPet { get; protected set; }

	Dictionary<int, List<PetInfo>> _pets = new Dictionary<int, List<PetInfo>>();
	Dictionary<int, Dictionary<ObjectStatusType, float>> _statConversions = new Dictionary<int, Dictionary<ObjectStatusType, float>>();
	float[] _coolTimeRemain = new float[MaxEquipSlotCount];
	float[] _coolTimeMax = new float[MaxEquipSlotCount];
	bool _isCoolTimeRunning;
	float _coolTimeScale = 1f;

	static int HeroSeq { get { return SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; } }

	#region pet lists

	public List<PetInfo> GetPetList()
	{
		return GetPetList(HeroSeq);
	}

	public List<PetInfo> GetPetList(int charSeq)
	{
		List<PetInfo> list;
		if (_pets.TryGetValue(charSeq, out list) == false) {
			list = new List<PetInfo>();
			_pets.Add(charSeq, list);
		}
		return list;
	}

	/// <summary>
	/// Replaces a character's pets; the listed sequences are the equipped ones, in slot order.
	/// </summary>
	public void SetPetList(int charSeq, List<int> equipedSeqs, List<PetInfo> petList)
	{
		List<PetInfo> list = GetPetList(charSeq);
		list.Clear();
		if (petList != null)
			list.AddRange(petList);

		if (equipedSeqs == null)
			return;

		for (int i = 0; i < list.Count; ++i) {
			int slot = equipedSeqs.IndexOf(list[i]._petSeq);
			if (slot >= 0 && list[i].PetEquipSlot < 0)
				list[i].PetEquipSlot = slot;
		}
	}

	public void RemovePetList(int charSeq)
	{
		_pets.Remove(charSeq);
		_statConversions.Remove(charSeq);
	}

	public PetInfo GetPet(int petSeq)
	{
		return GetPetList().Find(x => x._petSeq == petSeq);
	}

	public PetInfo FindPet(int petCode)
	{
		return GetPetList().Find(x => x._petCode == petCode);
	}

	/// <summary>
	/// Adds or replaces one of a character's pets: the one of its sequence (an evolved pet keeps it under
	/// its new code), or of its code.
	/// </summary>
	void UpdatePet(int charSeq, PetInfo petInfo)
	{
		if (petInfo == null)
			return;

		List<PetInfo> list = GetPetList(charSeq);
		int index = list.FindIndex(x => (petInfo._petSeq > 0 && x._petSeq == petInfo._petSeq) || x._petCode == petInfo._petCode);
		if (index < 0) {
			list.Add(petInfo);
			return;
		}

		if (petInfo.PetEquipSlot < 0 && list[index].PetEquipSlot >= 0)
			petInfo.PetEquipSlot = list[index].PetEquipSlot;
		list[index] = petInfo;
	}

	public void SetPetInfoFromShop(PetInfo petInfo, int charSeq)
	{
		UpdatePet(charSeq, petInfo);
		RefreshHero();
	}

	/// <summary>
	/// The pets of a reply list, kept as the hero's.
	/// </summary>
	public List<PetInfo> ParsePetData(ArrayList petList)
	{
		if (petList == null)
			return null;

		List<PetInfo> result = new List<PetInfo>();
		for (int i = 0; i < petList.Count; ++i) {
			Dictionary<string, object> dic = petList[i] as Dictionary<string, object>;
			if (dic == null)
				continue;
			PetInfo petInfo = PetInfo.CreatePetInfo(dic);
			UpdatePet(HeroSeq, petInfo);
			result.Add(petInfo);
		}
		RefreshHero();
		return result;
	}

	/// <summary>
	/// The pets of a reward block ({ "pet": [...] }).
	/// </summary>
	public List<PetInfo> SetPetInfoParse(Dictionary<string, object> data)
	{
		if (data == null || data.ContainsKey("pet") == false)
			return null;

		return ParsePetData(data["pet"] as ArrayList);
	}

	public int GetSummonPetCount()
	{
		return GetPetList().FindAll(x => x.IsPetSummon).Count;
	}

	/// <summary>
	/// A pet that can now evolve, level up or reinforce (by the alert asked), or 0.
	/// </summary>
	public int IsAlert(AlertType alertType)
	{
		List<PetInfo> list = GetPetList();
		for (int i = 0; i < list.Count; ++i) {
			bool able;
			switch (alertType) {
			case AlertType.PetEvolution:	able = list[i].IsPetSummon && list[i].IsEvolveEnable(true); break;
			case AlertType.PetLevelupAble:	able = list[i].IsLevelUpAble(); break;
			default:						able = false; break;
			}
			if (able)
				return list[i]._petCode;
		}
		return 0;
	}

	#endregion

	#region equip slots

	public List<PetInfo> GetEquipedPets()
	{
		return GetEquipedPets(HeroSeq);
	}

	/// <summary>
	/// A character's equipped pets, in slot order.
	/// </summary>
	public List<PetInfo> GetEquipedPets(int charSeq)
	{
		List<PetInfo> list = GetPetList(charSeq).FindAll(x => x._bEquip);
		list.Sort((a, b) => a.PetEquipSlot.CompareTo(b.PetEquipSlot));
		return list;
	}

	public List<int> GetEquipedPetSeqs(int charSeq)
	{
		return GetEquipedPets(charSeq).ConvertAll(x => x._petSeq);
	}

	public List<int> GetEquipedPetCodes()
	{
		return GetEquipedPets().ConvertAll(x => x._petCode);
	}

	public PetInfo GetEquipPet(int slot)
	{
		return GetPetList().Find(x => x._bEquip && x.PetEquipSlot == slot);
	}

	/// <summary>
	/// The equipped pet of the character whose actor has this unique code (the first one ready).
	/// </summary>
	public PetInfo GetEquipedPet(int ownerUniqueCode)
	{
		CharacterBase character = FindCharacter(ownerUniqueCode);
		int charSeq = character != null ? character._Info._Sequence : HeroSeq;
		List<PetInfo> list = GetEquipedPets(charSeq);
		return list.Count > 0 ? list[0] : null;
	}

	static CharacterBase FindCharacter(int uniqueCode)
	{
		CharacterManager manager = SingletonGameObjectBase<CharacterManager>.Instance;
		for (int i = 0; i < manager.GetCharacterCount(); ++i) {
			CharacterBase character = manager.GetCharacterByIndex(i);
			if (character != null && character._ActorRoot != null && character._ActorRoot._UniqueCode == uniqueCode)
				return character;
		}
		return null;
	}

	public bool IsEquipedPet(int petSeq)
	{
		PetInfo pet = GetPet(petSeq);
		return pet != null && pet._bEquip;
	}

	public bool IsEquipPetInSlot(int slot)
	{
		return GetEquipPet(slot) != null;
	}

	/// <summary>
	/// Puts a pet into a slot (the pet already there leaves it); sent by RequestPetEquipData.
	/// </summary>
	public void EquipPet(int slot, int petSeq)
	{
		PetInfo pet = GetPet(petSeq);
		if (pet == null || slot < 0 || slot >= MaxEquipSlotCount)
			return;

		PetInfo old = GetEquipPet(slot);
		if (old != null && old != pet)
			old.PetEquipSlot = pet.PetEquipSlot;
		pet.PetEquipSlot = slot;
	}

	public void RequestPetEquipData(Action<bool> afterEvent)
	{
		ProtocolManager.Instance.petProtocol.RequestPetEquip(GetEquipedPetCodes(), afterEvent);
	}

	/// <summary>
	/// The server's equipped pets: every other pet leaves its slot; the open pet screen is drawn again.
	/// </summary>
	public void PetEquipChange(List<PetInfo> equipPetInfoList)
	{
		List<PetInfo> list = GetPetList();
		for (int i = 0; i < list.Count; ++i) {
			PetInfo equiped = equipPetInfoList.Find(x => x._petCode == list[i]._petCode);
			list[i].PetEquipSlot = equiped != null ? equipPetInfoList.IndexOf(equiped) : -1;
		}
		RefreshHero();
		RefreshPetShopPreviewModel();
	}

	public void SetPetUnEquip(int petSeq)
	{
		PetInfo pet = GetPet(petSeq);
		if (pet != null)
			pet.PetEquipSlot = -1;
		RefreshHero();
	}

	#endregion

	#region requests and replies

	public void RequestPetSummon(int petCode)			{ ProtocolManager.Instance.petProtocol.RequestPetSummon(petCode); }
	public void RequestPetEvolve(int petCode)			{ ProtocolManager.Instance.petProtocol.RequestPetEvolve(petCode); }
	public void RequestPetReinforce(int petCode, Action<bool> afterEvent)	{ ProtocolManager.Instance.petProtocol.RequestPetEnchant(petCode, afterEvent); }

	public void RequestPetLevelUp(int petCode, int itemCode, int count)
	{
		ProtocolManager.Instance.petProtocol.RequestPetLevel(petCode, itemCode, count);
	}

	public void SetPetLevelUpInfo(PetLevelUpInfo info)
	{
		_petLevelUpInfo = info;
	}

	public void PetSummonComplete(PetInfo petInfo)
	{
		UpdatePet(HeroSeq, petInfo);
		RefreshHero();
		ShowPet(petInfo);
	}

	public void PetReinforceComplete(PetInfo petInfo)
	{
		UpdatePet(HeroSeq, petInfo);
		RefreshHero();
		ShowPet(petInfo);
	}

	/// <summary>
	/// A level-up: the pet is replaced, the experience item left is set.
	/// </summary>
	public void PetLevelUpComplete(PetInfo petInfo, int itemCode, int itemAfter)
	{
		UpdatePet(HeroSeq, petInfo);
		SetItemAmount(itemCode, itemAfter);
		RefreshHero();
		ShowPet(petInfo);
	}

	public void PetEvolveComplete(PetInfo petInfo, int[] itemCodes, int[] itemAfters, int goldAfter, int heroCoinAfter)
	{
		UpdatePet(HeroSeq, petInfo);
		for (int i = 0; i < itemCodes.Length && i < itemAfters.Length; ++i)
			SetItemAmount(itemCodes[i], itemAfters[i]);

		SingletonBase<GameInfo>.Instance.SetMoney(goldAfter);
		SingletonBase<GameInfo>.Instance.SetHeroCoin(heroCoinAfter);
		RefreshHero();
		ShowPet(petInfo);
	}

	/// <summary>
	/// The open pet screen is drawn again for the pet a reply changed (UIPetInfo.SetSummonPet).
	/// </summary>
	static void ShowPet(PetInfo petInfo)
	{
		UIPetInfo ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPetInfo>(UIPetInfo.GetDefaultName());
		if (ui != null)
			ui.SetSummonPet(petInfo);
	}

	static void SetItemAmount(int itemCode, int amount)
	{
		if (itemCode <= 0)
			return;

		ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(HeroSeq, itemCode);
		if (item == null)
			return;

		if (amount > 0)
			item.SetAmount(amount);
		else
			SingletonBase<ItemManager>.Instance.DelItem(HeroSeq, item._ItemSerialCode);
	}

	public void RefreshPetShopPreviewModel()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPetInfo.GetDefaultName()))
			SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIPetInfo.GetDefaultName());
	}

	void RefreshHero()
	{
		SetPetStatConversionValuse(HeroSeq);
		CharacterBase hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero != null && hero._ActorRoot != null)
			hero._ActorRoot._StatusRenewal.Refresh();
	}

	#endregion

	#region stats

	/// <summary>
	/// The stats a character's equipped pets give it (their conversion share of hp, mp, attack and
	/// defense).
	/// </summary>
	public void SetPetStatConversionValuse(int charSeq)
	{
		int hp = 0, mp = 0, atk = 0, def = 0;
		List<PetInfo> list = GetEquipedPets(charSeq);
		for (int i = 0; i < list.Count; ++i) {
			if (list[i].IsPetSummon == false)
				continue;
			float rate = list[i].GetPetConversion() * 0.01f;
			hp += (int)(list[i].GetPetHealth() * rate);
			mp += (int)(list[i].GetPetMana() * rate);
			atk += (int)(list[i].GetPetAtk() * rate);
			def += (int)(list[i].GetPetDef() * rate);
		}
		SetPetStatConversionValuse(charSeq, hp, mp, atk, def);
	}

	public void SetPetStatConversionValuse(int charSeq, int hp, int mp, int atk, int def)
	{
		Dictionary<ObjectStatusType, float> stats = new Dictionary<ObjectStatusType, float>();
		stats[ObjectStatusType.PetTransfer_MaxHP] = hp;
		stats[ObjectStatusType.PetTransfer_MaxMP] = mp;
		stats[ObjectStatusType.PetTransfer_Atk] = atk;
		stats[ObjectStatusType.PetTransfer_Def] = def;
		_statConversions[charSeq] = stats;
	}

	public Dictionary<ObjectStatusType, float> GetPetStatConversionValues(int charSeq)
	{
		Dictionary<ObjectStatusType, float> stats;
		return _statConversions.TryGetValue(charSeq, out stats) ? stats : new Dictionary<ObjectStatusType, float>();
	}

	/// <summary>
	/// The passive skills of a character's equipped pets, summed by stat.
	/// </summary>
	public Dictionary<ObjectStatusType, float> GetEquipPetPassiveValues(int charSeq)
	{
		Dictionary<ObjectStatusType, float> values = new Dictionary<ObjectStatusType, float>();
		List<PetInfo> list = GetEquipedPets(charSeq);
		for (int i = 0; i < list.Count; ++i) {
			if (list[i].IsPetSummon == false)
				continue;
			List<int> codes = list[i].GetPassiveCodes();
			for (int k = 0; k < codes.Count; ++k) {
				ObjectStatusType type = EquipItemOption.GetOptionData(codes[k]).StatusType;
				float held;
				values.TryGetValue(type, out held);
				values[type] = held + list[i].GetPassiveValueWithPassiveCode(codes[k]);
			}
		}
		return values;
	}

	#endregion

	#region experience

	/// <summary>Total experience at which a level starts.</summary>
	static int LevelStartExp(int level)
	{
		return ExpPerLevel * level * (level - 1) / 2;
	}

	public int GetPetLevelFromExp(int exp)
	{
		int level = 1;
		while (LevelStartExp(level + 1) <= exp)
			++level;
		return level;
	}

	/// <summary>Experience gathered within the current level.</summary>
	public int GetPetCurExpFromTotalExp(int exp)
	{
		return exp - LevelStartExp(GetPetLevelFromExp(exp));
	}

	/// <summary>Experience of the whole current level (to the next one).</summary>
	public int GetPetExpForNextLevelFromExp(int exp)
	{
		return ExpPerLevel * GetPetLevelFromExp(exp);
	}

	#endregion

	#region summon and cooldowns

	/// <summary>
	/// Summons the hero's equipped pet of this sequence when its slot is ready.
	/// </summary>
	public bool SpawnPet(int petSeq)
	{
		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null || hero._ActorRoot == null || IsSummonAble(petSeq) == false)
			return false;

		return SpawnPet(hero._ActorRoot._UniqueCode, petSeq, 0, hero._ActorRoot) != null;
	}

	/// <summary>
	/// Creates a pet in the field beside its summoner (a unique code of 0 takes a new one). The
	/// hero's pet starts its slot's cooldown and is told to the other players.
	/// </summary>
	public PetBase SpawnPet(int ownerUniqueCode, int petSeq, int uniqueCode, ObjectBase owner)
	{
		CharacterBase character = FindCharacter(ownerUniqueCode);
		int charSeq = character != null ? character._Info._Sequence : HeroSeq;
		PetInfo petInfo = GetPetList(charSeq).Find(x => x._petSeq == petSeq);
		if (petInfo == null || owner == null)
			return null;

		PetBase pet = SingletonGameObjectBase<ObjectManager>.Instance.CreateObject(uniqueCode, petInfo._petCode, owner.transform.position, owner.transform.rotation, false) as PetBase;
		if (pet == null)
			return null;

		pet.SetPetData(owner);
		pet.Spawn();

		if (charSeq == HeroSeq) {
			if (_HeroPet != null && _HeroPet != pet)
				_HeroPet.gameObject.SetActive(false);
			_HeroPet = pet;

			int slot = petInfo.PetEquipSlot;
			if (slot >= 0 && slot < MaxEquipSlotCount) {
				petInfo.ReSetActiveSkillCoolTime();
				_coolTimeMax[slot] = petInfo._activeSkillCoolTime;
				_coolTimeRemain[slot] = _coolTimeMax[slot];
				_isEnableSummon[slot] = false;
			}

			Player player = owner as Player;
			if (player != null)
				NetProxy.PlayerProxy.SpawnPet(player, petSeq, pet._UniqueCode);
		}
		return pet;
	}

	/// <summary>
	/// True when the hero's pet is equipped, summoned and its slot's cooldown is over.
	/// </summary>
	public bool IsSummonAble(int petSeq)
	{
		PetInfo pet = GetPet(petSeq);
		if (pet == null || pet._bEquip == false || pet.IsPetSummon == false)
			return false;

		int slot = pet.PetEquipSlot;
		return slot >= 0 && slot < MaxEquipSlotCount && _coolTimeRemain[slot] <= 0f;
	}

	/// <summary>
	/// The buff skill of a summoned pet goes on the hero.
	/// </summary>
	public void ActivateBuffSkill(PetInfo petInfo)
	{
		if (petInfo == null || petInfo._buffSkillCode <= 0)
			return;

		Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
		if (hero == null || hero._ActorRoot == null)
			return;

		List<BuffEvent> buffs = GameUtil.GetBuffs(petInfo._buffSkillCode, hero._ActorRoot);
		for (int i = 0; i < buffs.Count; ++i)
			hero._ActorRoot.TakeBuff(buffs[i]);
	}

	/// <summary>
	/// Starts the cooldown clocks (scaled: 1 is real time); slots begin ready.
	/// </summary>
	public void StartCoolTime(float scale = 1f)
	{
		_coolTimeScale = scale;
		_isCoolTimeRunning = true;
	}

	public void StopCoolTime()
	{
		_isCoolTimeRunning = false;
	}

	/// <summary>
	/// Every slot ready again.
	/// </summary>
	public void ResetCoolTime()
	{
		for (int i = 0; i < MaxEquipSlotCount; ++i)
			SetPetActiveSkillNoneCoolTime(i);
	}

	public void SetPetActiveSkillNoneCoolTime(int slot)
	{
		if (slot < 0 || slot >= MaxEquipSlotCount)
			return;
		_coolTimeRemain[slot] = 0f;
	}

	/// <summary>Share of the cooldown still to run (1 just after a summon, 0 when ready).</summary>
	public float GetPetActiveSKillCoolTimeRatio(int slot)
	{
		if (slot < 0 || slot >= MaxEquipSlotCount || _coolTimeMax[slot] <= 0f)
			return 0f;
		return Mathf.Clamp01(_coolTimeRemain[slot] / _coolTimeMax[slot]);
	}

	public float GetPetActiveSkillRemainCoolTime(int slot)
	{
		if (slot < 0 || slot >= MaxEquipSlotCount)
			return 0f;
		return Mathf.Max(_coolTimeRemain[slot], 0f);
	}

	void Update()
	{
		if (_isCoolTimeRunning == false)
			return;

		for (int i = 0; i < MaxEquipSlotCount; ++i) {
			if (_coolTimeRemain[i] > 0f)
				_coolTimeRemain[i] -= Time.deltaTime * _coolTimeScale;
		}
	}

	#endregion
}
