/*
 * Builds pet requests to the game server and applies the replies to local state. Process first
 * lets the base class handle the reply, then dispatches on the Pet command: inventory, equip,
 * summon, level, evolve, enchant and unequip. Most requests share the same header of server ID,
 * user sequence and hero sequence, and register an optional after-event by message index. Reply
 * handlers build PetInfo objects from the data field and pass them to PetManager. The level,
 * evolve and enchant handlers then notify QuestManager (only when the event type is registered)
 * and AchievementManager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;
using LifeGame.Base;
using Elririx.UI;

public class PetProtocol : ProtocolBase 
{
	#region Event
	#endregion

	#region Property
	#endregion

	#region Override
	public override void Process (Dictionary<string, System.Object> receivedData)
	{
		// The base handling runs before the Pet-specific switch. Unknown commands therefore still
		// get the base processing.
		base.Process (receivedData);

		Protocols.Pet splitType = (Protocols.Pet)Convert.ToInt32(receivedData[ProtocolKey.Command]);
		switch (splitType)
		{
		case Protocols.Pet.PetInven:
			ReceivePetInvenList(receivedData);
			break;

			case Protocols.Pet.PetEquip:
			ReceivePetEquip(receivedData);
			break;

		case Protocols.Pet.PetSummon:
			ReceivePetSummon(receivedData);
			break;
			
		case Protocols.Pet.PetLevel:
			ReceivePetLevel(receivedData);
			break;
			
		case Protocols.Pet.PetEvolve:
			ReceivePetEvolve(receivedData);
			break;
			
		case Protocols.Pet.PetEnchant:
			ReceivePetEnchant(receivedData);
			break;

        case Protocols.Pet.PetUnEquip:
            ReceivePetUnEquip(receivedData);
            break;

		default:
			break;
		}
	}
	#endregion

	#region Method
	/// <summary>
	/// 펫인벤토리 목록을 request 한다
	/// </summary>
	public void RequestPetInvenList(System.Action<bool> afterEvent = null)
	{
		ProtocolData protocolData = new ProtocolData(true);
		protocolData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
		
		int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Pet.PetInven, protocolData, true);
		SetProcessAfterEvent(messageIndex, afterEvent);
	}
	
	void ReceivePetInvenList(Dictionary<string, System.Object> receivedData)
	{
		// GetProtocolDataField is given a message naming this handler. A null result skips the
		// whole refresh, leaving the pet list unchanged.
		System.Collections.Generic.Dictionary<string, System.Object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetInvenList Data null");
		if(dataField != null)
		{
			List<int> equipedPetSeq = new List<int>();
			
			List<PetInfo> inventoryPetList = new List<PetInfo>();
			
			if (dataField.ContainsKey("pets") == true)
			{
				ArrayList pets = dataField["pets"] as ArrayList;
				if(pets != null)
				{
					for (int i = 0; i < pets.Count; ++i)
					{
						Dictionary<string, System.Object> petData = pets[i] as Dictionary<string, System.Object>;
						if (petData != null)
						{
							// Entries that are not dictionaries are skipped. Every parsed pet goes
							// into the inventory list, and equipped ones also add their sequence
							// to equipedPetSeq.
							PetInfo petInfo = PetInfo.CreatePetInfo(petData);
							inventoryPetList.Add(petInfo);
							
							if(petInfo._bEquip == true)
							{
								equipedPetSeq.Add(petInfo._petSeq);
							}
						}
					}
				}
			}
			int charseq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq; 
			// If "pets" is missing or not a list, both lists are empty, and SetPetList is still
			// called with them for the hero.
			SingletonGameObjectBase<PetManager>.Instance.SetPetList(charseq, equipedPetSeq, inventoryPetList);
			// The stat conversion and the refresh below come after SetPetList, so they act on the
			// list just stored.
			SingletonGameObjectBase<PetManager>.Instance.SetPetStatConversionValuse( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

			//시스템 정비의 "펫" 버튼 갱신을 위한 스탯 재계산
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();
			// The village menu is refreshed only if that container exists and is a UIVillageMenu.
			UIVillageMenu village = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIVillageMenu.GetDefaultName()) as UIVillageMenu;
			if (village != null)
			{
				village.RefreshPet();
			}


		}
	}
	#endregion

	#region PetEquip
	/// <summary>
	/// Requests the pet equip change.
	/// </summary>
	/// <param name="petEquipSeqList">Pet equip list.</param>
	public void RequestPetEquip(List<int> petEquipSeqList)
	{
		// Passes a null after-event to the full overload.
		RequestPetEquip(petEquipSeqList, null);
	}

	public void RequestPetEquip(List<int> petEquipCodeList, System.Action<bool> afterEvent)
	{
		// A null or empty list sends nothing, and the after-event is never called.
		if (petEquipCodeList == null || petEquipCodeList.Count <= 0)
		{
			return;
		}

		ProtocolData protocolData = new ProtocolData(true);
		protocolData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
		protocolData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
		protocolData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);

		System.Collections.ArrayList petEquipCodes = new System.Collections.ArrayList();
		// Builds one entry per slot, MaxEquipSlotCount in all. Each entry holds the first listed
		// value whose pet, found by FindPet, has PetEquipSlot equal to that slot index, or 0 if
		// none. For example, with three slots and a list {A, B} where B is in slot 0 and A in slot
		// 2, the array is [B, 0, A].
		for(int i = 0; i < PetManager.MaxEquipSlotCount; ++i)
		{
			int tpc = 0;
			for(int j = 0; j < petEquipCodeList.Count; ++j)
			{
				PetInfo tpi = SingletonGameObjectBase<PetManager>.Instance.FindPet(petEquipCodeList[j]);
				// Values FindPet cannot resolve are skipped. Values whose pet's slot is outside 0
				// to MaxEquipSlotCount - 1 never appear in the array.
				if(tpi == null)
				{
					continue;
				}
				if(tpi.PetEquipSlot == i)
				{
					tpc = petEquipCodeList[j];
					break;
				}
			}

			petEquipCodes.Add(tpc);
		}
		protocolData.AddData("pet_equips", petEquipCodes);

		int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Pet.PetEquip, protocolData, true);
		SetProcessAfterEvent(messageIndex, afterEvent);
	}
	
	void ReceivePetEquip(Dictionary<string, System.Object> receivedData)
	{
		if(receivedData.ContainsKey(ProtocolKey.DataField) == false) return;
		// Unlike the other handlers, the data field here is read directly as a list rather than
		// through GetProtocolDataField. If it is missing or not a list, PetEquipChange is not
		// called.
		ArrayList pets = receivedData[ProtocolKey.DataField] as ArrayList;
		if(pets == null) return;
		List<PetInfo> equipPetInfoList = new List<PetInfo>();
		for(int i=0; i< pets.Count; i++)
		{
			Dictionary<string, System.Object> petData = pets[i] as Dictionary<string, System.Object>;
			if (petData != null)
			{
				PetInfo petInfo = PetInfo.CreatePetInfo(petData);
				equipPetInfoList.Add(petInfo);
			}
		}
		
		// Receives only the entries that parsed as dictionaries, in reply order.
		SingletonGameObjectBase<PetManager>.Instance.PetEquipChange(equipPetInfoList);
	}
	#endregion
	
	
	#region PetSummon
	public void RequestPetSummon(int petCode)
	{
        // Passes a null after-event to the full overload.
        RequestPetSummon(petCode, null);
	}

    public void RequestPetSummon(int petCode, System.Action<bool> afterEvent)
    {
        ProtocolData protocolData = new ProtocolData(true);
        protocolData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        protocolData.AddData("pet_code", petCode);

        int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Pet.PetSummon, protocolData, true);
        SetProcessAfterEvent(messageIndex, afterEvent);
    }

    void ReceivePetSummon(Dictionary<string, System.Object> receivedData)
   {
	   Dictionary<string, System.Object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetSummon DataField null");
	   if(dataField == null)
	   {
		   Debug.LogError("ReceivePetSummon petData null");
		   return;
	   }
	   
	   // The whole data field is parsed as one PetInfo for the summoned pet.
	   PetInfo petInfo = PetInfo.CreatePetInfo(dataField);
	   
	   SingletonGameObjectBase<PetManager>.Instance.PetSummonComplete(petInfo);
	   
   }
	
	
#endregion

#region PetLevel
public void RequestPetLevel(int petCode, int itemCode, int itemCount)
{
    // Passes a null after-event to the full overload.
    RequestPetLevel(petCode, itemCode, itemCount, null);
}
public void RequestPetLevel(int petCode, int itemCode, int itemCount, System.Action<bool> afterEvent)
{
    ProtocolData protocolData = new ProtocolData(true);
    protocolData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
    protocolData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
    protocolData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
    protocolData.AddData("pet_code", petCode);
    protocolData.AddData("item_code", itemCode);
    // Sends the pet code together with the material item code and the count of that item to use.
    protocolData.AddData("item_count", itemCount);

    int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Pet.PetLevel, protocolData, true);
    SetProcessAfterEvent(messageIndex, afterEvent);
}

void ReceivePetLevel(Dictionary<string, System.Object> receivedData)
{
    Dictionary<string, System.Object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetLevel DataField null");
    if (dataField == null)
    {
        Debug.LogError("ReceivePetLevel petData null");
        return;
    }

    PetInfo petInfo = PetInfo.CreatePetInfo(dataField);

    // Missing material keys default to 0. An item_after of 0 also triggers the item removal
    // further down.
    int item_code = dataField.ContainsKey("material_item_1_code") ? Convert.ToInt32(dataField["material_item_1_code"]) : 0;
    int item_after = dataField.ContainsKey("material_item_1_after") ? Convert.ToInt32(dataField["material_item_1_after"]) : 0;
	int beforeLevel = 0, afterLevel = 0;
    
    if (dataField.ContainsKey("before_level"))
    {
        beforeLevel = Convert.ToInt32(dataField["before_level"]);
    }

    if (dataField.ContainsKey("after_level"))
    {
        afterLevel = Convert.ToInt32(dataField["after_level"]);
    }

    // The level-up info is stored before PetLevelUpComplete is called with the same item values.
    SingletonGameObjectBase<PetManager>.Instance.SetPetLevelUpInfo(new PetManager.PetLevelUpInfo(item_code, item_after));
	SingletonGameObjectBase<PetManager>.Instance.PetLevelUpComplete(petInfo, item_code, item_after);	

	// "before_level" and "after_level" are both passed through GetPetLevelFromExp. The effect
	// depends only on the converted values, and missing keys count as 0.
	int beforePetLevel = SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(beforeLevel);
	int afterPetLevel = SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(afterLevel);

	bool isLevelUp = afterPetLevel > beforePetLevel;

	if(isLevelUp)
	{
		UIPetInfo uiPetInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPetInfo>(UIPetInfo.GetDefaultName());
		// The effect is shown only if the pet info UI is currently found.
		if(uiPetInfo)
		{
			uiPetInfo.DisplayLevelUpEffect(isLevelUp);
		}
	}

    // When the material count after the level-up is 0, the item with the reply's serial_code is
    // removed from the hero's inventory. Nothing is removed if serial_code is absent.
    if (item_after == 0)
    {
        if (dataField.ContainsKey("serial_code"))
        {
            string serial_code = dataField["serial_code"].ToString();            
            SingletonBase<ItemManager>.Instance.DelItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, serial_code);            
        }
    }   

    // A quest message is sent only when QuestManager has a PetLevelUp event registered.
    if(SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PetLevelUp) == true)
    {
        SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PetLevelUpEvent(petInfo._petCode));
    }

	// Passes the pet's level from the reply with true. The evolve and enchant handlers instead
	// pass 1 with false.
	SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_LevelUpSummon, petInfo._petLevel, true);
}
#endregion

#region PetEvolve
public void RequestPetEvolve(int petCode)
{
    // Passes a null after-event to the full overload.
    RequestPetEvolve(petCode, null);
}

public void RequestPetEvolve(int petCode, System.Action<bool> afterEvent)
{
    ProtocolData protocolData = new ProtocolData(true);
    protocolData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
    protocolData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
    protocolData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
    protocolData.AddData("pet_code", petCode);        

    int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Pet.PetEvolve, protocolData, true);
    SetProcessAfterEvent(messageIndex, afterEvent);
}

void ReceivePetEvolve(Dictionary<string, System.Object> receivedData)
{
    Dictionary<string, System.Object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetEvolve DataField null");
    if (dataField == null)
    {
        Debug.LogError("ReceivePetEvolve petData null");
        return;
    }

    PetInfo petInfo = PetInfo.CreatePetInfo(dataField);

    // Unlike the level-up reply, these keys are read without checks. Any one missing throws
    // KeyNotFoundException before PetManager is updated.
    int[] item_code = { 
							Convert.ToInt32(dataField["material_item_1_code"]),
							Convert.ToInt32(dataField["material_item_2_code"]),
							Convert.ToInt32(dataField["material_item_3_code"])
						};

    // The two arrays are index-aligned: entry k of item_after is the remaining count of the item
    // whose code is entry k of item_code, for materials 1 to 3.
    int[] item_after = {
							Convert.ToInt32(dataField["material_item_1_after"]),
							Convert.ToInt32(dataField["material_item_2_after"]),
							Convert.ToInt32(dataField["material_item_3_after"])
                        };

    int gold_after = Convert.ToInt32(dataField["gold_after"]);
    int money_after = Convert.ToInt32(dataField["herocoin_after"]);

    // Gold and herocoin balances after the evolution go in along with the material counts.
    SingletonGameObjectBase<PetManager>.Instance.PetEvolveComplete(petInfo, item_code, item_after, gold_after, money_after);

    if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PetEvolve) == true)
    {
        SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PetEvolveEvent(petInfo._petCode));
    }

    //업적 진화 펫 레벨업.
    SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EvolveSummon, 1, false);
}
#endregion

#region Pet Enchant
public void RequestPetEnchant(int petCode)
{
    // Passes a null after-event to the full overload.
    RequestPetEnchant(petCode, null);
}

public void RequestPetEnchant(int petCode, System.Action<bool> afterEvent)
{
    ProtocolData protocolData = new ProtocolData(true);
    protocolData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
    protocolData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
    protocolData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
    protocolData.AddData("pet_code", petCode);

    int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Pet.PetEnchant, protocolData, true);
    SetProcessAfterEvent(messageIndex, afterEvent);
}

void ReceivePetEnchant(Dictionary<string, System.Object> receivedData)
{
    Dictionary<string, System.Object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetEnchant DataField null");
    if (dataField == null)
    {
        Debug.LogError("ReceivePetEnchant petData null");
        return;
    }

    PetInfo petInfo = PetInfo.CreatePetInfo(dataField);

    // The reply's PetInfo is handed to PetReinforceComplete. Quest and achievement updates follow
    // it.
    SingletonGameObjectBase<PetManager>.Instance.PetReinforceComplete(petInfo);

    if (SingletonGameObjectBase<QuestManager>.Instance.IsExistEvent(CommonEventType.PetEnchant) == true)
    {
        SingletonGameObjectBase<QuestManager>.Instance.OnMessage(this, new PetEnchantEvent(petInfo._petCode));
    }

    //업적 강화 증가.
    SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_EnhantSummon, 1, false);
    
}
#endregion



#region PetUnEquip
/// <summary>
/// Only the pet code is added beyond the common header. The reply handler depends on the server
/// returning it as "code".
/// </summary>
public void RequestPetUnEquip(int petCode, System.Action<bool> afterEvent = null)
{
    ProtocolData protocolData = new ProtocolData(true);
    protocolData.AddData(ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
    protocolData.AddData(ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
    protocolData.AddData(ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
    protocolData.AddData("pet_code", petCode);

    int messageIndex = NetworkManager.instance.SendRequest((int)Protocols.Pet.PetUnEquip, protocolData, true);
    SetProcessAfterEvent(messageIndex, afterEvent);
}

void ReceivePetUnEquip(Dictionary<string, System.Object> receivedData)
{
    // A missing data field logs and returns without changes.
    Dictionary<string, System.Object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceivePetEnchant DataField null");
    if (dataField == null)
    {
        Debug.LogError("ReceivePetEnchant petData null");
        return;
    }

    if (dataField.ContainsKey("code") == false)
        return;

    int petCode = Convert.ToInt32(dataField["code"]);
    // Codes of 0 or below are ignored.
    if (petCode <= 0)
        return;

    List<PetInfo> inventoryPetList = SingletonGameObjectBase<PetManager>.Instance.GetEquipedPets();

    // The code is looked up among equipped pets only. If it is not found, the reply is ignored.
    PetInfo changedPetInfo = inventoryPetList.Find(x => x._petCode == petCode);
    if (changedPetInfo == null)
        return;
    // The slot is set to -1 on the found PetInfo before SetPetUnEquip is called with that pet's
    // sequence.
    changedPetInfo.PetEquipSlot = -1;

    SingletonGameObjectBase<PetManager>.Instance.SetPetUnEquip(changedPetInfo._petSeq);

    // The pet info UI container is refreshed last, after the local state has changed.
    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIPetInfo.GetDefaultName());
}

#endregion
}
