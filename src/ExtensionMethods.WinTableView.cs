/*
 * Scrolls a UIScrollList to bring the item at an index into view by turning the index into a
 * fractional position for ScrollListTo. It does nothing if the index has no item or the item lacks
 * a UILItemRoot.
 */
using UnityEngine;

public static partial class ExtensionMethods
{
    static public void ScrollList_ScrollYAxis(this UIScrollList scrollList, int itemIndex)
    {
        IUIListObject itemUI = scrollList.GetItem(itemIndex);
        
        if(itemUI == null)
            return;

        UILItemRoot itemRoot = itemUI.gameObject.GetComponent<UILItemRoot>();
        if(itemRoot == null)
            return;

        float pagePercentage = 1.0f;

        var beginToTargetItem = itemIndex;
        var totalCount = scrollList.Count; 
        var viewableAreaHeight = scrollList.viewableArea.y;
        var itemSpacing = scrollList.ItemSpacingActual;
        var ListItemHeight = itemRoot.OuterEdgeHeight;

        // 보여지는 영역 세로.
        var itemCountPerViewableArea = viewableAreaHeight / (ListItemHeight + itemSpacing);
        // Example: a 400 high area with 90 high items and 10 spacing fits 4 per view, so with 20
        // items index 5 gives 5 / (20 - 4) = 0.3125.
        pagePercentage = beginToTargetItem  / (totalCount - itemCountPerViewableArea);

        scrollList.ScrollListTo(pagePercentage);
    }
}
