// Stand-in for the EZ GUI kit (absent): an item of a scroll list made of several objects. It keeps
// its children, its list and index, its clipping, and finds the box around its children's sprites
// and texts. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
    readonly List<GameObject> children = new List<GameObject>();
    UIScrollList list;
    Rect3D clippingRect;
    bool clipped;
    Vector2 topLeftEdge;
    Vector2 bottomRightEdge;

    public int Index { get; set; }

    public UIScrollList GetScrollList() => list;

    public void SetList(UIScrollList l) => list = l;

    public void AddChild(GameObject go)
    {
        if (go != null && !children.Contains(go))
        {
            children.Add(go);
            SpriteText text = go.GetComponent<SpriteText>();
            if (text != null && clipped)
                text.ClippingRect = clippingRect;
        }
    }

    public void RemoveChild(GameObject go) => children.Remove(go);

    public Vector2 TopLeftEdge => topLeftEdge;

    public Vector2 BottomRightEdge => bottomRightEdge;

    public float Height => topLeftEdge.y - bottomRightEdge.y;

    /// <summary>Finds the box, in this item's space, around the sprites and texts of its children.</summary>
    public void FindOuterEdges()
    {
        bool any = false;
        Vector2 tl = Vector2.zero, br = Vector2.zero;
        foreach (GameObject go in children)
        {
            if (go == null)
                continue;
            Vector2 a, b;
            SpriteRoot sprite = go.GetComponent<SpriteRoot>();
            SpriteText text = go.GetComponent<SpriteText>();
            if (sprite != null)
                sprite.GetExtents(out a, out b);
            else if (text != null)
                SpriteRoot.AnchoredBox((int)text.anchor, text.TotalWidth, text.GetTotalHeight(), out a, out b);
            else
                continue;
            Vector3 at = transform.InverseTransformPoint(go.transform.position);
            a += new Vector2(at.x, at.y);
            b += new Vector2(at.x, at.y);
            tl = any ? new Vector2(Mathf.Min(tl.x, a.x), Mathf.Max(tl.y, a.y)) : a;
            br = any ? new Vector2(Mathf.Max(br.x, b.x), Mathf.Min(br.y, b.y)) : b;
            any = true;
        }
        topLeftEdge = tl;
        bottomRightEdge = br;
    }

    /// <summary>The area outside which the item's texts are cut; setting it clips them.</summary>
    public Rect3D ClippingRect
    {
        get { return clippingRect; }
        set
        {
            clippingRect = value;
            clipped = true;
            foreach (GameObject go in children)
            {
                SpriteText text = go != null ? go.GetComponent<SpriteText>() : null;
                if (text != null)
                    text.ClippingRect = value;
            }
        }
    }

    public bool Clipped => clipped;

    public void Unclip()
    {
        clipped = false;
        foreach (GameObject go in children)
        {
            SpriteText text = go != null ? go.GetComponent<SpriteText>() : null;
            if (text != null)
                text.Unclip();
        }
    }
}
