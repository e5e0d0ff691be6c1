/*
 * Attaches an eye effect under this transform in hard-mode field scenes. In each frame under those
 * conditions, Update loads the eye prefab using the eye effect key of the nearest MonsterRootBase
 * among the parents, then runs the attach step. Attaching keeps repeating until a renderer named
 * Particle_r or Particle_l has had its shader set. OnEnable clears the attached flag, so
 * re-enabling the object repeats the attach step without loading the prefab again.
 */
using UnityEngine;

/// <summary>
/// 몬스터에 눈을 붙인다.
/// </summary>
public class MonsterAttachEye : MonoBehaviour
{
    private GameObject _eyeObj;

    private bool _isAttached = false;

    private bool _isCreated = false;

    private static readonly string _originShaderPath = "BRARANO/Particles/Additive";

    private static readonly string _rightParticleName = "Particle_r";

    private static readonly string _leftParticleName = "Particle_l";

    private void CreateEye()
    {
        MonsterRootBase monster = null;
        // The search starts at the parent, so a MonsterRootBase on this object itself is not
        // found.
        for (Transform result = this.transform.parent; result != null; result = result.parent)
        {
            monster = result.GetComponent<MonsterRootBase>();
            if (monster != null)
            {
                break;
            }
        }

        if (monster == null)
        {
            return;
        }

        int resKey = monster.GetEffectPathKey("eye");
        // A key of 0 leaves _isCreated false, so CreateEye is tried again on the next frame.
        if (resKey == 0)
        {
            return;
        }

        _eyeObj = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(resKey,
            "AssetBundleCacheAutoDelete", true);
        _isCreated = true;
    }

    private void Attach()
    {
        if (_isCreated == false)
        {
            return;
        }
        // The eye is placed exactly at this transform, with no rotation and unit scale.
        _eyeObj.transform.parent = this.transform;
        _eyeObj.transform.localPosition = Vector3.zero;
        _eyeObj.transform.localRotation = Quaternion.identity;
        _eyeObj.transform.localScale = Vector3.one;
        _eyeObj.gameObject.SetActive(true);

        Shader originShader = Shader.Find(_originShaderPath);
        Renderer[] renders = this.transform.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renders.Length; ++i)
        {
            if (renders[i].transform.name == _rightParticleName ||
                renders[i].transform.name == _leftParticleName)
            {
                renders[i].material.shader = originShader;
                // _isAttached becomes true only when a matching renderer exists; otherwise Attach
                // reparents the eye again every frame.
                _isAttached = true;
            }
        }
    }

    private void OnEnable()
    {
        _isAttached = false;
    }

    private void OnDisable()
    {

    }

    private void Update()
    {
        // Outside a hard-mode field scene, nothing is loaded or attached.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field &&
            SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
        {
            if (_eyeObj == null)
            {
                CreateEye();
            }

            if (_isAttached == false)
            {
                Attach();
            }
        }
    }

}
