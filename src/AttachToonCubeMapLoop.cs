/*
 * Walks the whole child hierarchy every Update. It adds AttachToonCubeMap to each renderer whose
 * material has a _ToonShade slot, and stops walking once any match is found.
 */
using UnityEngine;

public class AttachToonCubeMapLoop : MonoBehaviour {

	public bool	_SetColor;
	
	private void Attach(Transform transform)
	{
        if (transform.renderer != null && transform.renderer.material != null && transform.renderer.material.HasProperty("_ToonShade"))
        {
            transform.gameObject.AddComponent<AttachToonCubeMap>();
            _isAttach = true;
            // With _SetColor on, matching materials that have a _Color property are set to black.
            if (_SetColor && transform.renderer.material.HasProperty("_Color"))
                transform.renderer.material.color = new Color(0, 0, 0);
        }

		for(int i = 0; i < transform.childCount; i++)
			Attach(transform.GetChild(i));
	}
	
	bool _isAttach = false;
	void Update()
	{
		// The walk repeats each frame until a match appears, which covers children that arrive
		// later.
		if(_isAttach == false)
			Attach(transform);
	}
}
