using UnityEngine;

/// <summary>
/// 아이템들끼리 서로 참조가 필요할 때 사용하면된다.
/// </summary>
public class UIScrollListEx : UIScrollList {
    public float _slotWidth = 0.0f;
    public float _slotHeight = 0.0f;

    /// <summary>
    /// 아이템 생성시 UILItemChildContainerBaseEx를 상속받은 클래스로 생성해준다.
    /// 해당 클래스 안에서 UI의 카운트, 버튼 이벤트, 세팅이 들어가면
    /// 스크롤리스트 외부에서는 스크롤리스트 리전 되는 것이 없다 전적으로 아이템 내부에서 가능해진다.
    /// </summary>
    public T AddItem<T>() where T : UILItemChildContainerBaseEx, new() {
        // Each item gets a fresh root sized to _slotWidth by _slotHeight, so SetSize must be
        // called before adding items.
        UIScrollItemRootEx item = UIScrollItemRootEx.CreateEx<T>("UIScrollItemRootEx", this, _slotWidth, _slotHeight);
        return item._itemSlot as T;
    }

    /// <summary>
    /// Only grows the list. A count at or below the current Count adds nothing and removes nothing.
    /// </summary>
    public void Resize<T>(int count) where T : UILItemChildContainerBaseEx, new() {
        int cur = Count;
        for (int i = cur; i < count; ++i ) {
            AddItem<T>();
        }
    }

    public void SetSize(float w, float h) {
        _slotWidth  = w; _slotHeight = h;
    }

    public GameObject GetMover() {
        return mover;
    }

    /// <summary>
    /// Returns null for an index that is out of range or for an item that was not created by
    /// CreateEx.
    /// </summary>
    private UILItemChildContainerBaseEx GetChild(int idx) {
        if (Count <= 0)
            return null;

        if( idx < 0 || idx >= Count)
            return null;

        UIScrollItemRootEx scroll = items[idx].gameObject.GetComponent<UIScrollItemRootEx>();
        if (scroll == null) {
            return null;
        }
        return scroll._itemSlot;
    }
    public T GetChild<T>(int idx) where T : UILItemChildContainerBaseEx {
        return (GetChild(idx) as T);
    }


    public UnityEngine.Transform GetChildTransform(int idx) {
        if (Count <= 0)
            return null;

        if (idx < 0 || idx >= Count)
            return null;

        UIScrollItemRootEx scroll = items[idx].gameObject.GetComponent<UIScrollItemRootEx>();
        if (scroll == null) {
            return null;
        }
        return scroll.transform;
    }
}
