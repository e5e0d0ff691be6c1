/*
 * Container for the equipment alchemy slot prefab. It supplies the pool path key and resets scale
 * on initialization.
 */
using UnityEngine;

public class UIEquipAlchemySlot : UIContainerRoot
{
	#region Constructor
	public UIEquipAlchemySlot()
	{
	}
	#endregion

	#region Method
	public static int GetPrefabPathKey()
	{
		return 351220;
	}

	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
	#endregion
}
