/*
 * A slot prefab root that gives its pool path key and resets its scale to one on init.
 */
using UnityEngine;

/// <summary>
/// 슬롯 오브젝트
/// </summary>

public class UIBossRaidSlot : UIContainerRoot
{
	public static int GetPrefabPathKey()
	{
		return 4280;
	}

	public override void InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
}
