/*
 * Builds a lock overlay for locked content. Create takes the object from the resource manager,
 * adds this component if it is missing, and passes it to Setup. Setup relies on Awake having
 * already filled the sprite and text fields. It parents the overlay under the target, reads an
 * unlock value from the data table, and picks a sprite and offset for the lock type. It then
 * writes a localized prefix followed by that value.
 */
using UnityEngine;
using System.Text;

public class UIImgContentsLock : UIContainerRoot
{
    public enum LockType
    {
        Building = 0,
        UIBag,
        Tab,
        CashShop,
        UpGrade,
    }



    protected SimpleSprite _imgLock;
    protected SpriteText _txtLock;


    /// <param name="lockValueCode">락 컨텐츠에 해당하는 해금 레벨,어느 시간에 해금되는지에 대한 테이블레벨(scheduledata)</param>
    public static UIImgContentsLock Create(Transform target, LockType lockType, int lockValueCode)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource((BundleInPath)UIContainerList.UIImgContentsLock) as GameObject;
        UIImgContentsLock uiImgLock = prefab.GetComponent<UIImgContentsLock>();

        if (uiImgLock == null)
        {
            uiImgLock = prefab.AddComponent<UIImgContentsLock>();
        }

        uiImgLock.Setup(target, lockType, lockValueCode);

        return uiImgLock;
    }

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgLock = UIContainerRoot.FindChildComponent<SimpleSprite>(transform, "_imgLock");
        // This is looked up under _imgLock rather than the root, so _imgLock must be found first
        // or this line fails.
        _txtLock = UIContainerRoot.FindChildComponent<SpriteText>(_imgLock.transform, "_txtLock");
    }

    public void Setup(Transform target, LockType lockType, int lockValueCode)
    {
    //부모,위치
        transform.parent = target;
        // The switch below replaces this position for every defined LockType; only a value outside
        // the enum keeps the target's position.
        transform.localPosition = target.localPosition;
        transform.localScale = new Vector3(1, 1, 1);

    //데이터 레벨 셋팅
        int convertNum = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(lockValueCode, "value"));


    //락 타입에 따른 위치 조정,이미지 변경
        switch (lockType)
        {
            case LockType.UpGrade:
                ChangeSimpleSprite(_imgLock, 150030, 173, 79);

                transform.localPosition = new Vector3(0f, 0f, -10f);
                break;
            case LockType.Building:
                ChangeSimpleSprite(_imgLock, 150031, 190, 85);

                transform.localPosition = new Vector3(-2f, 0f, -10f);
                // Building and UIBag also move the text inside the sprite; the other types leave
                // it where the prefab placed it.
                _txtLock.transform.localPosition = new Vector3(0f, -5f, -10f);
                break;
            case LockType.UIBag:
                ChangeSimpleSprite(_imgLock, 567780, 130, 73);

                transform.localPosition = new Vector3(0f, 2f, -10f);
                _txtLock.transform.localPosition = new Vector3(13f, 0f, -10f);
                break;
            case LockType.Tab:
                ChangeSimpleSprite(_imgLock, 150032, 166, 95);

                transform.localPosition = new Vector3(0f, 10f, -10f);
                break;
            case LockType.CashShop:
                ChangeSimpleSprite(_imgLock, 150034, 172, 67);

                transform.localPosition = new Vector3(0f, 16f, -10f);
                break;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append(LocalizationUtil.GetMent(920250011));
        sb.Append(convertNum);

        _txtLock.Text = sb.ToString();
        sb.Length = 0;
    }
}
