/*
 * Gives the difficulty slot prefab's path key and resets its scale to one.
 */
using UnityEngine;

public class UIDailyDungeonDifficultySlot : UIContainerRoot
{
	public static int GetPrefabPathKey() {
		return 580001;
	}
	
	public override void InitializeResoucre ()
	{
		this.transform.localScale = Vector3.one;
	}

}
