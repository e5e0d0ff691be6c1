/*
 * Character-state save info that adds nothing beyond its base class's parameterless constructor.
 */
using UnityEngine;

public class UICharacterStateSaveInfo : UIContainerInfoSave
{
    public UICharacterStateSaveInfo() : base() { }
}
