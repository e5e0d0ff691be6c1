/*
 * Drives the pet evolution alert. It asks PetManager for a pet code, where 0 means none, and
 * stores it in _petCode, so the alert fires only when a pet exists and _petCode reports a change.
 * Clicking or closing the content marks the current code as seen. A click also opens the pet
 * window on the Evolve tab for that pet.
 */
using UnityEngine;

public class AlertPetEvolution : AlertBase
{
    //----------------------------------------------------------------
    protected ValueCondition<int> _petCode = new ValueCondition<int>(0);//펫코드?
    //----------------------------------------------------------------
    public AlertPetEvolution() : base(Constants.AlertType.PetEvolution)
    {
    }
    //----------------------------------------------------------------
    public override bool SetNewCondition()
    {
        // The code is stored even when it is 0, so _petCode also tracks the state with no pet.
        int petCode = SingletonGameObjectBase<PetManager>.Instance.IsAlert(_AlertType);
        _petCode.SetNewCondition(petCode);
        if (petCode == 0)
        {
            return false;
        }
        return true;
    }
    //----------------------------------------------------------------
    public override bool IsAlertableCondition()
    {
        if (false == SetNewCondition())
        {
            return false;
        }

        return _petCode.IsConditionChanged();
    }
    //----------------------------------------------------------------
    public override void OnClickAlert()
    {
        // This is equalized before the window is opened, so the code counts as seen however the
        // open turns out.
        _petCode.ConditionEqualize();

        bool openResult = SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PetWindow);
        
        UIPetInfo ui_PetInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPetInfo.GetDefaultName()) as UIPetInfo;
        // The window opened above is looked up by its default name. A pet is selected only when
        // both the window and a nonzero code exist.
        if (ui_PetInfo != null && _petCode.NewCondition != 0)
        {
            ui_PetInfo.SelectPet(_petCode.NewCondition, UIPetInfo.enumPetTap.Evolve);
        }
    }
    //----------------------------------------------------------------
    public override void OnCloseContent()
    {
        // The state is refreshed before equalizing, so whatever holds when the content closes
        // counts as already seen.
        SetNewCondition();
        _petCode.ConditionEqualize();
    }
}
