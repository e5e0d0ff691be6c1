/*
 * Reaches the ModeInfinityManager singleton instance once when this component starts.
 */
using UnityEngine;

public class ModeInfinity : MonoBehaviour 
{
	
	void Start()
	{
		SingletonGameObjectBase<ModeInfinityManager>.Instance.DoNothing();
	}
}
