using UnityEngine;

/// <summary>
/// Prefab root for one character slot of the character select list.
/// </summary>
public class UICharacterSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 351216;
	}

	public override void InitializeResoucre()
	{
		this.transform.localScale = Vector3.one;
	}
}
