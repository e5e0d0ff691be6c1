/*
 * Wraps a background sprite and an explanation text. Create takes the object from the resource
 * manager, reads this component from it and calls Setup, whose body is empty.
 */
using UnityEngine;
public class UIImgModeExplain : UIContainerRoot
{
    protected PackedSprite _imgBg;
    protected SpriteText _txtExplain;

    public static UIImgModeExplain Create()
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource((BundleInPath)UIContainerList.UIImgModeExplain) as GameObject;
        // No component is added here, so the loaded object must already carry one.
        UIImgModeExplain uiImgModeExplain = prefab.GetComponent<UIImgModeExplain>();

        uiImgModeExplain.Setup();

        return uiImgModeExplain;
    }

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txtExplain = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtExplain");
    }

    public void Setup()
    {
    }
}
