/*
 * Gives this renderer's material the shared toon cube map if it has a _ToonShade slot.
 */
using UnityEngine;

public class AttachToonCubeMap : MonoBehaviour {
	
	void Start()
	{
		if(renderer.material.HasProperty("_ToonShade"))
			renderer.material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
	}
}
