/*
 * Base for UI pieces that live under a UILItemRoot. Create clones a prefab carrying the component
 * T and attaches it to the root. The CreateChildren and AddChildren methods register each created
 * GameObject and its whole subtree in the root's _ListItemContainer, while RemoveChildren and
 * DetachRoot undo that registration. Awake runs the _Awake and Setchild hooks in that order.
 */
using UnityEngine;
using Holoville.HOTween;

public class UILItemChildBase : UIContainerRoot
{
    /// <summary>
    /// Stays null until SetRoot. AddChildren, RemoveChildren and DetachRoot dereference it, so they
    /// need a root, while CreateChildren skips registration without one.
    /// </summary>
    protected UILItemRoot _uiLitemRoot = null;

    //====================================================================================================
    //부모에 추가 하는 것

    protected static T Create<T>(string containerName, int pathKey, UILItemRoot uiLitemRoot, Vector3 position)
        where T : UILItemChildBase
    {
        //비지 꾸미기
        T component = InstantateContainer<T>(pathKey, containerName);
        // When the prefab is active, Awake and its hooks run during instantiation, before SetRoot,
        // so _uiLitemRoot is still null inside _Awake and Setchild.
        if (component == null)
            return null;

        //비지 꾸미기 // 그리기
        component.SetRoot(uiLitemRoot, position);
        return component;
    }

    /// <summary>
    /// Create 관련 부분
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="pathKey"></param>
    /// <param name="containerName"></param>
    /// <returns></returns>
    private static T InstantateContainer<T>(int pathKey, string containerName)      // Sprite Text 만들어 주는 부분
        where T : UILItemChildBase
    {
        // The asset itself is loaded here, not a copy.
        GameObject resourcePrefab = GetResourcePrefab(pathKey, null, false);
        if (resourcePrefab == null)
            return null;

        T component = resourcePrefab.GetComponent<T>();

        if (component == null)
        {
            // T is added to the prefab asset itself, so this clone and later clones carry it.
            component = resourcePrefab.AddComponent<T>();
        }

        // containerName is set on the prefab only around Instantiate, so the clone inherits it,
        // and the old value is then restored. For example, a prefab whose _name is "Item", given
        // containerName "Row", produces a clone with _name "Row" while the prefab keeps "Item"; an
        // empty containerName leaves the clone with "Item".
        string oldName = component._name;

        if (!string.IsNullOrEmpty(containerName))
        {
            component._name = containerName;
        }

        Object originObject = Object.Instantiate(resourcePrefab) as GameObject;
        component._name = oldName;

        if (originObject == null)
            return null;

        // Returns the clone's own T, not the prefab's.
        T message = (originObject as GameObject).GetComponent<T>();

        return message;
    }

    /// <summary>
    /// 루트 생성
    /// </summary>
    /// <param name="uiLItemRoot"></param>
    public void SetRoot(UILItemRoot uiLItemRoot, Vector3 position)
    {
        // uiLItemRoot must not be null; the root parents this object at position.
        _uiLitemRoot = uiLItemRoot;
        _uiLitemRoot.AddChildren(transform, position);
    }
    //====================================================================================================

    protected void Awake()
    {
        // _Awake always runs before Setchild.
        _Awake();
        Setchild();
    }
    //====================================================================================================

    protected virtual void _Awake()
    {

    }
    protected virtual void Setchild()
    {

    }
    //====================================================================================================
    //루트 정지
    public void DetachRoot()
    {
        // Needs a root; afterwards, CreateChildren stops registering new objects.
        _uiLitemRoot.RemoveChildren(gameObject);
        _uiLitemRoot = null;
    }
    //====================================================================================================

    public T CreateChildren<T>(Transform parentTransform, int pathkey, string childName, Vector3 position)
        where T : Component
    {
        // Creates through the static helper, then registers the object and all its descendants
        // when a root is set.
        T t = CreateChild<T>(parentTransform, pathkey, childName, position);
        if (t == null)
            return null;

        //가지고 있는 것을 만듬
        if (_uiLitemRoot != null)
        {
            AddChildren(t.gameObject);
        }

        return t;
    }
    //====================================================================================================
    public GameObject CreateChildren(Transform parentTransform, int pathKey, string childName, Vector3 position)
    {
        GameObject childGo = CreateChild(parentTransform, pathKey, childName, position);
        if (childGo == null)
            return null;

        //가지고 있는 것을 만듬
        if (_uiLitemRoot != null)
        {
            AddChildren(childGo);
        }

        return childGo;
    }
    //====================================================================================================
    public GameObject CreateChildren(Transform parentTransform, GameObject resourcePrefab, string childName, Vector3 position)
    {
        //기존 그림을 통해 만듬
        GameObject childGo = CreateChild(parentTransform, resourcePrefab, childName, position);
        // A null prefab or failed clone returns null before any registration.
        if (childGo == null)
            return null;

        //가지고 있는 것을 만듬
        if (_uiLitemRoot != null)
        {
            AddChildren(childGo);   //원하는것 rendering(끄고 키고 할 때 영향을 줌)
        }
       
        return childGo;
    }
    //===================================================================================================
    //우리가 만드 것을 추가 부분
    public void AddChildren(GameObject go)
    {
        // Requires a root; a null object is ignored.
        if (go == null)
            return;

        //우리가 만든 목록에 추가
        _uiLitemRoot._ListItemContainer.AddChild(go);

        //우리가 쓸 수 있게 해줌
        if (go.transform.childCount < 1)
            return;

        //자식에 있는 목록들 찾기
        GameObject childGo = null;
        // Depth-first, parent before children: for go with child A and grandchild B, the list
        // receives go, A, B.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            childGo = go.transform.GetChild(i).gameObject;
            AddChildren(childGo);
        }
    }

    public void RemoveChildren(GameObject go)
    {
        if (go == null)
            return;

        // Children are removed before their parent, the reverse of AddChildren: go, A, B come off
        // as B, A, go.
        if (go.transform.childCount > 0)
        {
            GameObject childGo = null;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                childGo = go.transform.GetChild(i).gameObject;
                RemoveChildren(childGo);
            }
        }

        _uiLitemRoot._ListItemContainer.RemoveChild(go);
    }
}
