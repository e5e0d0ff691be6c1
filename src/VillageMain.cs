/*
 * Village scene root. A loading coroutine registers this scene with VillageManager and initialises
 * the camera while reporting progress, and Cleans destroys every child object through
 * ResourceManager.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Constants = ConstantsID;

public class VillageMain : SceneMainBase
{
    public Vector3[] _villagePlaneVertex;
    protected GameObject _transParentObjects;

    public bool	_IsVisible
	{
		get;
		protected set;
	}

	protected override IEnumerator StartSceneLoading()
	{
        _IsVisible = true;
        // Progress is reported three times, each after waiting for the end of the frame: 1 of 3
        // before the registration, then 2 of 3 and 3 of 3 after it.
        int totalStep = 3;
        int currentStep = 0;
        yield return new WaitForEndOfFrame();
        LoadingProgress(totalStep, ++currentStep);
        SingletonGameObjectBase<VillageManager>.Instance.SetSceneMain(this);
        SingletonBase<CameraManager>.Instance.Initialize();
        yield return new WaitForEndOfFrame();
        LoadingProgress(totalStep, ++currentStep);
        yield return new WaitForEndOfFrame();
        LoadingProgress(totalStep, ++currentStep);
    }

    public override void Cleans()
    {
        foreach (Transform transChild in transform)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(transChild.gameObject);
        }
    }
}
