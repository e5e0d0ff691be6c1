// Stand-in for the EZ GUI kit (absent): the root of its sprites. A sprite keeps its size, colour,
// anchor and hidden flag; nothing is drawn.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class SpriteRoot : MonoBehaviour
{
    public enum ANCHOR_METHOD
    {
        UPPER_LEFT,
        UPPER_CENTER,
        UPPER_RIGHT,
        MIDDLE_LEFT,
        MIDDLE_CENTER,
        MIDDLE_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT,
    }

    public float width;
    public float height;
    public ANCHOR_METHOD anchor = ANCHOR_METHOD.MIDDLE_CENTER;
    public Color color = Color.white;

    // Size in texture pixels of the image shown, when known (CalcSize takes it as the size).
    protected Vector2 pixelDimensions;
    protected bool hidden;

    public Color Color
    {
        get { return color; }
        set { SetColor(value); }
    }

    public virtual void SetColor(Color c)
    {
        color = c;
    }

    public virtual void SetSize(float w, float h)
    {
        width = w;
        height = h;
    }

    public void SetAnchor(ANCHOR_METHOD a)
    {
        anchor = a;
    }

    /// <summary>Takes the pixel size of the image shown as the sprite's size.</summary>
    public void CalcSize()
    {
        if (pixelDimensions.x > 0f || pixelDimensions.y > 0f)
            SetSize(pixelDimensions.x, pixelDimensions.y);
    }

    /// <summary>Pixel size of the image shown (the sprite's size when that is unknown).</summary>
    public Vector2 ImageSize => pixelDimensions.x > 0f || pixelDimensions.y > 0f ? pixelDimensions : new Vector2(width, height);

    public virtual void Hide(bool tf)
    {
        hidden = tf;
    }

    /// <summary>Recomputes the texture coordinates of the frame shown; nothing is drawn here.</summary>
    public virtual void UpdateUVs()
    {
    }

    /// <summary>Takes over the size, colour, anchor and image of another sprite.</summary>
    public virtual void Copy(SpriteRoot s)
    {
        if (s == null)
            return;
        width = s.width;
        height = s.height;
        anchor = s.anchor;
        color = s.color;
        pixelDimensions = s.pixelDimensions;
        hidden = s.hidden;
    }

    /// <summary>The corner offsets of a width by height quad placed by its anchor.</summary>
    internal void GetExtents(out Vector2 topLeft, out Vector2 bottomRight) =>
        AnchoredBox((int)anchor, width, height, out topLeft, out bottomRight);

    /// <summary>Corners of a w by h box whose anchor point (row * 3 + column, from the top left) is at 0.</summary>
    internal static void AnchoredBox(int anchorCode, float w, float h, out Vector2 topLeft, out Vector2 bottomRight)
    {
        int col = anchorCode % 3, row = anchorCode / 3;
        topLeft = new Vector2(-w * 0.5f * col, h * 0.5f * row);
        bottomRight = new Vector2(topLeft.x + w, topLeft.y - h);
    }
}
