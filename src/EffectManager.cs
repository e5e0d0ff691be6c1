using UnityEngine;
using System.Collections.Generic;

public class EffectManager : SingletonGameObjectBase<EffectManager>
{
    //
    // member   
    //

    protected Dictionary<int, GameObject> _effectObjects = new Dictionary<int, GameObject>();

    //
    // 이펙트 생성
    //

    static private int _Uid = 0;

    public SimpleEffect CreateEffect(int prefabPathKey, string prefabTag, Transform parent, System.Action eventAction = null)
    {
        return CreateEffect(prefabPathKey, prefabTag, null, null, parent, eventAction);
    }

    /// <summary>
    /// 이펙트 오브젝트를 생성합니다.
    /// </summary>
    /// <param name="prefabPathKey"> 프리팹 PathTable 코드</param>
    /// <param name="prefabTag"> 프리팹 이름과 동일</param>
    public SimpleEffect CreateEffect(int prefabPathKey, string prefabTag = null, Vector3? spawnPos = null, Quaternion? rotation = null, Transform parent = null, System.Action eventAction = null)
    {
        //
        // 최상위 객체 생성
        //

        GameObject prefabObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabPathKey, prefabTag, true) as GameObject;

        if (prefabObject == null)
        {
            prefabObject = new GameObject();
        }

        GameObject resultInstObj = new GameObject("effect_" + _Uid);
        resultInstObj.transform.position = new Vector3(0f, 0f, 0f);
        resultInstObj.transform.rotation = Quaternion.identity;
        resultInstObj.transform.localScale = Vector3.one;

        Vector3 localPos = prefabObject.transform.localPosition;
        Quaternion localRotation = prefabObject.transform.localRotation;
        Vector3 localScale = prefabObject.transform.localScale;

        prefabObject.transform.parent = resultInstObj.transform;
        prefabObject.transform.localPosition = localPos;
        prefabObject.transform.localRotation = localRotation;
        prefabObject.transform.localScale = localScale;

        //
        // 어느 객체의 하위에 달지를 결정한다.
        //

        if (parent != null)
        {
            resultInstObj.transform.parent = parent;
            
            if(parent.localScale.x < 1f)
            {
                resultInstObj.transform.localScale = Vector3.one;
            }
        }
        else
        {
            resultInstObj.transform.parent = transform;
        }

        resultInstObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        resultInstObj.transform.localRotation = Quaternion.identity;

        MeshRenderer[] meshRenders = resultInstObj.GetComponentsInChildren<MeshRenderer>(true);

        for (int i = 0; i < meshRenders.Length; ++i)
        {
            meshRenders[i].castShadows = false;
            meshRenders[i].receiveShadows = false;
        }

        //
        // 위치 재 조정
        //

        if (spawnPos != null)
        {
            resultInstObj.transform.position = spawnPos.Value;
        }

        if (rotation != null)
        {
            resultInstObj.transform.rotation = rotation.Value;
        }
        
        //
        // 이펙트 정보 설정
        //

        SimpleEffect simpleEffect = resultInstObj.GetComponentInChildren<SimpleEffect>();

        if (simpleEffect == null)
        {
            simpleEffect = prefabObject.AddComponent<SimpleEffect>();
        }
        
        EffectInfo info = new EffectInfo();
        info._RootObject = resultInstObj;

        if(parent != null)
        {
            info._IsCustomParent = true;
            info._TargetScale = 1f;
        }

        if (simpleEffect != null)
        {
            simpleEffect.Init(_Uid, simpleEffect.gameObject, prefabObject, info);
            _effectObjects.Add(_Uid, resultInstObj);
            ++_Uid;

            simpleEffect.Play();

            return simpleEffect;
        }

        return null;
    }

    //
    // 이펙트 
    //

    public bool IsExistEffect(int effectHashCode)
    {
        if (_effectObjects.ContainsKey(effectHashCode) == false)
        {
#if UNITY_EDITOR
            CustomDebug.LogWarning("[EffectManager:IsExistEffect] - Not Found Effect");
#endif
            return false;
        }

        if (_effectObjects[effectHashCode] == null)
        {
#if UNITY_EDITOR
            CustomDebug.LogWarning("[EffectManager:IsExistEffect] - Data is null");
#endif
            _effectObjects.Remove(effectHashCode);
            return false;
        }

        return true;
    }

    public void DeleteEffect(int effectHashCode, float time = 0f)
    {
        if (IsExistEffect(effectHashCode))
        {
            DeleteEffect(_effectObjects[effectHashCode], time);
        }

        _effectObjects.Remove(effectHashCode);
    }

    public void DeleteEffect(GameObject obj, float time = 0f)
    {
        if (obj == null)
        {
#if UNITY_EDITOR
            CustomDebug.LogWarning("[EffectManager:DeleteEffect] - Object is null");
#endif
            return;
        }
        
        bool isDestroy = false;
        SimpleEffect simpleEffect = null;

        simpleEffect = obj.GetComponentInChildren<SimpleEffect>();

        if (simpleEffect != null && simpleEffect._RootObject != null)
        {
            obj = simpleEffect._RootObject;
        }

        if (time > 0)
        {
            if (simpleEffect != null)
            {
                simpleEffect.RealDestroy(time);
            }
            else
            {
                isDestroy = true;
            }
        }
        else
        {
            if (simpleEffect != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(simpleEffect._MeshObject, 0f);
            }

            isDestroy = true;
        }

        if (isDestroy)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(obj, time);
        }
    }

    /// <summary>
    /// 이펙트 리스트를 지웁니다. 삭제가 아닌 리스트만 삭제합니다.
    /// </summary>
    public void RemoveEffect(int effectHashCode)
    {
        if(IsExistEffect(effectHashCode) == false)
        {
            return;
        }

        _effectObjects.Remove(effectHashCode);
    }

	protected void DeleteEffectAll()
	{
        GameObject[] objs = GenericHelper.DicToArray<GameObject>(_effectObjects.Values);

		if( objs == null )
		{
			return;
		}
		
		for( int i=objs.Length-1; i>=0; --i )
		{
			if( objs[i] != null )
			{
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(objs[i], 0f);
			}
		}
		
		_effectObjects.Clear();
	}

    public override void Release()
    {
        DeleteEffectAll();
        base.Release();
    }
}
