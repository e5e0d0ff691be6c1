// Stand-in for the EZ GUI kit (absent): a vertical scroll list. It keeps its items in order
// (add, insert, remove, clear), stacks them top-down under a mover object by their height plus
// itemSpacing, and scrolls the mover over the part that does not fit the viewable area. Scrolling
// is immediate; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
    /// <summary>Told of the item that comes to the top when the list is scrolled.</summary>
    public delegate void ScrollingDelegate(IUIListObject item);

    public Vector2 viewableArea;
    public float itemSpacing;
    public bool repositionOnEnable = true;
    public bool clipWhenMoving;
    public bool touchScroll = true;

    protected List<IUIListObject> items = new List<IUIListObject>();
    protected GameObject mover;
    protected float scrollPos;
    // Top of each item below the top of the list, and the height of all items.
    readonly List<float> itemTops = new List<float>();
    float contentHeight;
    ScrollingDelegate scrollingDelegate;

    public bool controlIsEnabled { get; set; } = true;

    protected virtual void Awake()
    {
        MakeMover();
    }

    protected virtual void OnEnable()
    {
        if (repositionOnEnable)
            RepositionItems();
    }

    void MakeMover()
    {
        if (mover != null)
            return;
        mover = new GameObject("Mover");
        mover.transform.parent = transform;
        mover.transform.localPosition = Vector3.zero;
    }

    public int Count => items.Count;

    public float ItemSpacingActual => itemSpacing;

    public IUIListObject GetItem(int index) => index >= 0 && index < items.Count ? items[index] : null;

    /// <summary>Adds the object as the last item (it becomes a list item if it is none yet).</summary>
    public IUIListObject AddItem(GameObject go)
    {
        if (go == null)
            return null;
        IUIListObject item = go.GetComponent<UIListItemContainer>() ?? go.AddComponent<UIListItemContainer>();
        InsertItem(item, items.Count);
        return item;
    }

    public void InsertItem(IUIListObject item, int position)
    {
        if (item == null)
            return;
        MakeMover();
        position = Mathf.Clamp(position, 0, items.Count);
        item.transform.parent = mover.transform;
        item.SetList(this);
        // The list clips its contents: an item is hidden as it is listed and shown as it comes into view (every
        // item does here, nothing being drawn), so the item's OnEnable finds it in its list.
        if (item.gameObject.activeSelf)
        {
            item.gameObject.SetActive(false);
            item.gameObject.SetActive(true);
        }
        items.Insert(position, item);
        RepositionItems();
    }

    public void RemoveItem(IUIListObject item, bool destroy) => RemoveItem(items.IndexOf(item), destroy);

    /// <summary>Takes the item out of the list; destroy also destroys its object, else it is let go.</summary>
    public void RemoveItem(int index, bool destroy = true)
    {
        if (index < 0 || index >= items.Count)
            return;
        IUIListObject item = items[index];
        items.RemoveAt(index);
        Release(item, destroy);
        RepositionItems();
    }

    public void ClearList(bool destroy)
    {
        foreach (IUIListObject item in items)
            Release(item, destroy);
        items.Clear();
        RepositionItems();
        ScrollListTo(0f);
    }

    static void Release(IUIListObject item, bool destroy)
    {
        if (item == null || item.gameObject == null)
            return;
        item.SetList(null);
        if (destroy)
            Destroy(item.gameObject);
        else
            item.transform.parent = null;
    }

    /// <summary>Numbers the items and stacks them top-down, each by its height and itemSpacing.</summary>
    public void RepositionItems()
    {
        itemTops.Clear();
        float y = 0f;
        for (int i = 0; i < items.Count; ++i)
        {
            IUIListObject item = items[i];
            item.Index = i;
            itemTops.Add(y);
            float top = 0f, height = 0f;
            if (item is UIListItemContainer container)
            {
                container.FindOuterEdges();
                top = container.TopLeftEdge.y;
                height = container.Height;
            }
            item.transform.localPosition = new Vector3(0f, viewableArea.y * 0.5f - y - top, 0f);
            y += height + itemSpacing;
        }
        contentHeight = items.Count > 0 ? y - itemSpacing : 0f;
        PlaceMover();
    }

    /// <summary>Measures the items again (the viewable area is given, not read from a camera).</summary>
    public void SetupCameraAndSizes() => RepositionItems();

    float Overflow => Mathf.Max(0f, contentHeight - viewableArea.y);

    void PlaceMover()
    {
        if (mover != null)
            mover.transform.localPosition = new Vector3(0f, scrollPos * Overflow, 0f);
    }

    /// <summary>Where the list is scrolled to: 0 at the top, 1 at the bottom.</summary>
    public float ScrollPosition
    {
        get { return scrollPos; }
        set { ScrollListTo(value); }
    }

    public void ScrollListTo(float pos) => ScrollTo(pos, true);

    void ScrollTo(float pos, bool notify)
    {
        scrollPos = Mathf.Clamp01(pos);
        PlaceMover();
        if (!notify || scrollingDelegate == null || items.Count == 0)
            return;
        float at = scrollPos * Overflow;
        int top = 0;
        while (top + 1 < itemTops.Count && itemTops[top + 1] <= at)
            ++top;
        scrollingDelegate(items[top]);
    }

    public void ScrollToItem(int index) => ScrollToItem(index, 0f);

    public void ScrollToItem(int index, float scrollTime) => ScrollToItem(index, scrollTime, EZAnimation.EASING_TYPE.Linear, true);

    /// <summary>Scrolls so the item is at the top (as far as the list goes); notify tells the scrolling delegate.</summary>
    public void ScrollToItem(int index, float scrollTime, EZAnimation.EASING_TYPE easing, bool notify)
    {
        if (index < 0 || index >= itemTops.Count)
            return;
        float overflow = Overflow;
        ScrollTo(overflow > 0f ? itemTops[index] / overflow : 0f, notify);
    }

    /// <summary>Starts the list scrolled to the item at index.</summary>
    public void MoveToFirstPosition(int index) => ScrollToItem(index, 0f, EZAnimation.EASING_TYPE.Linear, false);

    public void SetScrollingDelegate(ScrollingDelegate del) => scrollingDelegate = del;
}
