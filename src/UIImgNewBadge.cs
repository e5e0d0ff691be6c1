/*
 * Places a badge sprite under a target. Create takes the object from the resource manager, adds
 * this component if it is missing, and calls Setup. Setup parents, scales and positions the badge
 * and sets its sprite from the key.
 */
using UnityEngine;

public class UIImgNewBadge : UIContainerRoot
{
    public enum eBADGE_IMG_KEY
    {
        NBadge = 100176,
    }

    private SimpleSprite _imgNew;

    public static UIImgNewBadge Create(Transform target, Vector3 position, eBADGE_IMG_KEY imgKey = eBADGE_IMG_KEY.NBadge)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource((BundleInPath)UIContainerList.UIImgNewBadge) as GameObject;
        UIImgNewBadge uiImgLock = prefab.GetComponent<UIImgNewBadge>();
        if (uiImgLock == null)
        {
            uiImgLock = prefab.AddComponent<UIImgNewBadge>();
        }

        uiImgLock.Setup(target, position, imgKey);

        return uiImgLock;
    }

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (transform == null)
            return;

        _imgNew = UIContainerRoot.FindChildComponent<SimpleSprite>(transform, "_imgBadge");
    }

    public void Setup(Transform target, Vector3 position, eBADGE_IMG_KEY imgKey)
    {
        transform.parent = target;
        transform.localScale = new Vector3(1,1,1);
        transform.localPosition = position;

        // If Awake found no "_imgBadge" child, the badge is still placed but its sprite is left as
        // it is.
        if (_imgNew == null)
            return;

        ChangeSimpleSprite(_imgNew, (int)imgKey, 30, 30);
    }

    public void Enable(bool enable = true)
    {
        if (_imgNew == null)
            return;

        // Turning this object off hides the badge whatever the child's state; turning it on also
        // reactivates the child so the badge shows again.
        this.transform.gameObject.SetActive(enable);
        _imgNew.gameObject.SetActive(enable);
    }
}
