// Stand-in for the EZ GUI kit (absent): a sprite showing one rectangle of a texture. It keeps the
// size, the texture rectangle and the texture; nothing is drawn.
using UnityEngine;

public class SimpleSprite : SpriteRoot
{
    public Vector2 lowerLeftPixel;
    protected Texture2D texture;

    public void Setup(float w, float h, Vector2 lowerleftPixel, Vector2 pixeldimensions)
    {
        lowerLeftPixel = lowerleftPixel;
        pixelDimensions = pixeldimensions;
        SetSize(w, h);
    }

    public void Setup(float w, float h, Vector2 lowerleftPixel, Vector2 pixeldimensions, Material material)
    {
        Setup(w, h, lowerleftPixel, pixeldimensions);
        Renderer r = GetComponent<Renderer>();
        if (r != null)
            r.sharedMaterial = material;
    }

    /// <summary>Shows a texture (null shows none).</summary>
    public void SetTexture(Texture2D tex)
    {
        texture = tex;
        Renderer r = GetComponent<Renderer>();
        if (r != null && r.sharedMaterial != null)
            r.sharedMaterial.mainTexture = tex;
    }

    /// <summary>Takes the image off the sprite.</summary>
    public void Clear()
    {
        lowerLeftPixel = Vector2.zero;
        pixelDimensions = Vector2.zero;
        SetTexture(null);
    }

    public override void Copy(SpriteRoot s)
    {
        base.Copy(s);
        if (s is SimpleSprite ss)
        {
            lowerLeftPixel = ss.lowerLeftPixel;
            texture = ss.texture;
        }
    }
}
