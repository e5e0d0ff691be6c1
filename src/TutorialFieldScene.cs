/*
 * Helpers called by the tutorial steps. InitProtocols may request the inventory and reports its
 * completion through the Step it is given. InitCharacterItem requests a starter item pack chosen
 * by the hero's class, and InitPet gives the hero two fixed pets.
 */
using System.Collections.Generic;

public partial class TutorialFieldScene : SceneStateBase
{
    protected void InitProtocols(Step step)
    {
        SceneType exist = SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType;
        // The inventory is requested only when the previous scene was character select. Otherwise
        // the method returns without adding a count to the step.
        if (exist != SceneType.CharacterSelect)
        {
            return;
        }
        step._CompleteStep++;
        // On failure, _CurrentStep is not raised, so the count added above stays unmatched.
        ProtocolManager.Instance.itemProtocol.RequestInvenItems(delegate(bool isSuccess)
        {
            if (isSuccess)
            {
                step._CurrentStep++;
            }
        });
    }

    protected void InitCharacterItem()
    {
        SingletonBase<ItemManager>.Instance.ClearInven(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        // Any class not listed in the switch keeps 0, and RequestCreateItemPack is then called
        // with 0.
        int itemPackTid = 0;
        Constants.HeroClassCode curClassCode = (Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
        switch (curClassCode)
        {
            case Constants.HeroClassCode.Knight:
                {
                    itemPackTid = 140010001;
                    break;
                }
            case Constants.HeroClassCode.Archer:
                {
                    itemPackTid = 140020001;
                    break;
                }
            case Constants.HeroClassCode.Wizard:
                {
                    itemPackTid = 140030001;
                    break;
                }
            case Constants.HeroClassCode.Hammerlin:
                {
                    itemPackTid = 140040001;
                    break;
                }
            case Constants.HeroClassCode.Assassin:
                {
                    itemPackTid = 140050001;
                    break;
                }
        }
        SingletonBase<ItemManager>.Instance.RequestCreateItemPack(itemPackTid, false);
    }

    private void InitPet()
    {
        List<PetInfo> hasPetInfoList = new List<PetInfo>();
        List<int> petSeqList = new List<int>();
        // idx sets the equip slot, and idx + 1 is the first PetInfo argument. The first pet gets 1
        // and slot 0; the second gets 2 and slot 1.
        int idx = 0;
        {
            PetInfo petInfo = new PetInfo(idx + 1, 470080001, true, 0);
            {
                petInfo.PetEquipSlot = idx;
            }
            hasPetInfoList.Add(petInfo);
            petSeqList.Add(petInfo._petSeq);
        }
        {
            ++idx;
            PetInfo petInfo = new PetInfo(idx + 1, 470090001, true, 0);
            {
                petInfo.PetEquipSlot = idx;
            }
            hasPetInfoList.Add(petInfo);
            petSeqList.Add(petInfo._petSeq);
        }
        // Both lists are built in the same order and are passed to the hero's seq together.
        SingletonGameObjectBase<PetManager>.Instance.SetPetList(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, petSeqList, hasPetInfoList);
    }
}
