/*
 * Builds a PvP explanation button and fills its grade icon, grade name and description from one
 * DataTable row. Create makes it as a child of a parent, Awake finds the child widgets, and Setup
 * reads the row into them.
 */
using UnityEngine;
using OBTARIX;

public class UIBtnAsyncPvpExplain : UIContainerRoot {
    #region // Object
    private UIButton _btn;
    private BTButton _btDescriptionBg;
    private SpriteText _txtDescription;
    private SimpleSprite _imgGrade;
    private SpriteText _txtGrade;
    #endregion // Object
    public UIBtnAsyncPvpExplain() {
    }
    public static string GetDefaultName() {
        return "UIBtnAsyncPvpExplain";
    }//return
    public static UIBtnAsyncPvpExplain Create(Transform parent, Vector3 pos) {
        // Setup needs the widgets that Awake binds.
        return UIContainerRoot.CreateChild<UIBtnAsyncPvpExplain>(parent, 4678, GetDefaultName(), pos);
    }//Create
    #region // Unity Methods
    protected void Awake() {
        SetChild();
    }//Awake
    #endregion Unity Methods
    #region // internal method
    protected void SetChild() {
        _btn = FindChildComponent<UIButton>(this.transform, "_btn");
        // The description text sits under its background, which sits under _btn, so the lookups
        // follow that nesting order.
        _btDescriptionBg = FindChildComponent<BTButton>(_btn.transform, "_btDescriptionBg");
        _txtDescription = FindChildComponent<SpriteText>(_btDescriptionBg.transform, "_txtDescription");
        _imgGrade = FindChildComponent<SimpleSprite>(_btn.transform, "_imgGrade");
        _txtGrade = FindChildComponent<SpriteText>(_btn.transform, "_txtGrade");
    }//SetChild
    #endregion
    public void Setup(int code) {
        // A code of zero or below leaves the widgets as they were. Otherwise the row's
        // tier_img_key, name_code and ment_code drive the icon (shown at 100 by 100), the grade
        // name and the description.
        if(0 < code) {

            int iconKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "tier_img_key");
            this.ChangeSimpleSprite(_imgGrade, iconKey, 100, 100);
            int nameCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "name_code");
            _txtGrade.Text = LocalizationUtil.GetName(nameCode);
            int mentCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "ment_code");
            _txtDescription.Text = LocalizationUtil.GetMent(mentCode);
        }//if
    }//Setup
}//UIBtnAsyncPvpExplain
