/*
 * Shows a reward window with one icon and one localized name per reward, laid out in rows of up to
 * three. Create builds the container and moves it to z = DepthZ. It stores the items and the
 * callback, then calls Setup. Setup finds the children, hooks OnClick to the button, and places an
 * icon and a name text at each point from GetItemPositions. Releasing the button runs the callback
 * and then closes and destroys the window.
 */
using System;
using System.Collections.Generic;
using OBTARIX;
using UnityEngine;

public class UIRewardWindow : UIContainerBase
{
    #region Constant

    private const int ResoucePathKey = 1000004;
    private const int DepthZ = -5000;

    private const int Columns = 3;
    private const int RewardsWindowReferenceWidth = 600;
    private const int RewardsWindowReferenceHeight = 276;
    private const int RewardsWindowReferenceCenterX = 0;
    private const int RewardsWindowReferenceCenterY = 50;
    private const int CharacterSize = 20;
    private const int ItemSize = 100;
    private const int SpaceBetweenItemAndText = 3;

    #endregion Constant



    #region UIContainer Property

    private BTButton _button;
    private BTButton _backgroundPanel;

    private System.Action callBack;
    private Item[] _itemInfos;

    #endregion UIContainer Property



    #region Function : Container

    public UIRewardWindow()
    {
    }

    public static string GetDefaultName()
    {
        return "UIRewardWindow";
    }

    public static UIRewardWindow Create(Item[] itemInfos, Action callBack)
    {
        UIRewardWindow rewardWindow = UIContainerBase.Create<UIRewardWindow>(UIRewardWindow.GetDefaultName(), ResoucePathKey);

        Vector3 position = rewardWindow.transform.position;
        // Only the world z changes; x and y keep the position the container was created at.
        rewardWindow.transform.position = new Vector3(position.x, position.y, DepthZ);

        // Both fields must be set before Setup, which reads _itemInfos to build the icons.
        rewardWindow.callBack = callBack;
        rewardWindow._itemInfos = itemInfos;
        rewardWindow.Setup();

        return rewardWindow;
    }

	protected override void _Awake()
	{	
	}
	
	protected override void SetActivatedInputBack()
	{
	}
    
    protected override void CloseProccess()
    {
        base.CloseProccess();

        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    #endregion Function : Container



    #region Function : Logic

    private void Setup()
    {
        // An already opened window is not built again, so icons are not added twice.
        if (_isOpened == true)
        {
            return;
        }

        _button = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_button");
        Transform background = UIContainerRoot.FindChildComponent<Transform>(this.transform, "_background");
        _backgroundPanel = UIContainerRoot.FindChildComponent<BTButton>(background, "_panel");

        _button.SetInputDelegate(OnClick);

        List<Vector2> itemPositions = GetItemPositions(_itemInfos.Length);

        float offsetX = 0.0f;
        // offsetY is -11.5, shifting every icon and name down from its grid point.
        float offsetY = -9.0f + -2.5f;

        for (int i = 0; i < _itemInfos.Length; ++i)
        {
            Vector2 itemPosition = itemPositions[i] + new Vector2(offsetX, offsetY);
            int layer = _backgroundPanel.gameObject.layer;

            int itemType = _itemInfos[i].type;
            int itemCode = _itemInfos[i].GetRealCode();
            int itemCount = _itemInfos[i].count;
            
            // PetPiece makes a pet icon and Rune a rune icon that gets the position again through
            // SetInfo; every other type becomes a generic item icon with code and count.
            switch((ActivityProtocol.RewardItemType)itemType)
            {
                case ActivityProtocol.RewardItemType.PetPiece:
                    UIPetIcon petIcon = UIPetIcon.Create(_backgroundPanel.transform, itemPosition);
                    petIcon.SetData(itemCode, itemCount);
                    break;
                case ActivityProtocol.RewardItemType.Rune:
                    UIItemRune runeIcon = UIItemRune.Create(_backgroundPanel.transform, itemPosition);
                    runeIcon.SetInfo(itemCode, itemPosition);
                    break;
                default:
                    UIItem itemIcon = UIItem.Create(_backgroundPanel.transform, itemPosition);
                    itemIcon.SetData(itemCode, itemCount);
                    break;
            }

            // The name sits 63 units below the icon's grid point, since 60 +
            // SpaceBetweenItemAndText is 63.
            Vector2 itemTextPosition = itemPositions[i] + new Vector2(offsetX, -(60.0f + SpaceBetweenItemAndText) + offsetY);

            // Each name is a new GameObject with a UIText, parented to the panel and given the
            // panel's layer, at local z -1.
            GameObject go = new GameObject();
            UIText itemName = go.AddComponent<UIText>();
            itemName.gameObject.layer = layer;            
            itemName.transform.parent = _backgroundPanel.transform;
            itemName.transform.localPosition = new Vector3(itemTextPosition.x, itemTextPosition.y, -1.0f);
            itemName.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
            itemName.SetAlignment(SpriteText.Alignment_Type.Center);
            itemName.SetCharacterSize(CharacterSize);

            // The name code is read from the DataTable field "name_code" for the item's real code,
            // then localized.
            int nameCode = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(itemCode, "name_code");
            itemName.Text = LocalizationUtil.GetName(nameCode);
        }
    }

    private List<Vector2> GetItemPositions(int itemNum)
    {
        float rewardsWindowWidth = RewardsWindowReferenceWidth;
        float rewardsWindowHeight = RewardsWindowReferenceHeight;

        // Rows is the item count divided by three, rounded up: 1 to 3 items give 1, 4 gives 2, 7
        // gives 3; zero items give 1 row and an empty list.
        int rows = (itemNum - 1) / Columns + 1;

        float rowHeight = rewardsWindowHeight / rows;

        List<Vector2> positions = new List<Vector2>();

        for (int i = 0; i < itemNum; ++i)
        {
            float columnWidth = 0.0f;
            float x = 0.0f;

            // columnNum is how many items share this item's row: 3 for full rows and the remainder
            // in the last, e.g. 5 items give 3 then (4 % 3) + 1 = 2.
            int columnNum = (i / Columns == rows - 1) ? ((itemNum - 1) % Columns + 1) : Columns;

            // With width 600, three per row centers at -200, 0 and 200; two per row at -100 and
            // 100; one alone at 0.
            switch (columnNum)
            {
                case 1:
                    columnWidth = rewardsWindowWidth * (1.0f / 2.0f);
                    x = -rewardsWindowWidth / 2.0f + (i % Columns + 1) * columnWidth;
                    break;
                case 2:
                    columnWidth = rewardsWindowWidth * (1.0f / 3.0f);
                    x = -rewardsWindowWidth / 2.0f + (i % Columns + 1) * columnWidth;
                    break;
                case 3:
                    columnWidth = rewardsWindowWidth * (1.0f / 3.0f);
                    x = -rewardsWindowWidth / 2.0f + (i % Columns + 0.5f) * columnWidth;
                    break;
            }

            // With 2 rows each row is 138 high, so row 0 lands at 50 + 138 - 69 = 119 and row 1 at
            // 50 + 138 - 207 = -19.
            float y = RewardsWindowReferenceCenterY + rewardsWindowHeight / 2.0f - (i / 3 + 0.5f) * rowHeight;

            positions.Add(new Vector2(x, y));
        }

        return positions;
    }

    #endregion Function : Logic



    #region Function : Callback

    protected void OnClick(ref POINTER_INFO ptr)
    {
        if(ptr.evt != POINTER_INFO.INPUT_EVENT.RELEASE)
        {
            return;
        }

        // The callback runs before the window is closed and destroyed.
        callBack();

        this.CloseProccess();
    }

    #endregion Function : Callback
}
