// Stand-in for the EZ GUI kit's dynamic-font add-on (absent): a text label drawn with a Unity
// font instead of a bitmap font. It measures with the font's glyphs where the font has them.
// Nothing is drawn.
using UnityEngine;

public class DynamicFont : SpriteText
{
    public Font dynamicFont;
    public int dynamicfontSize = 32;
    public FontStyle dynamicFontStyle;
    // World units per font pixel.
    public float scale = 1f;
    public int BaseFontSize = 32;
    public int pixelSize = 32;
    public int LineHeight = 32;

    protected override void Awake()
    {
        base.Awake();
        font = new Glyphs(this);
    }

    protected override float UnitsPerPixel => scale;

    // The add-on's font: each character's advance from the Unity font, if it has the glyph.
    sealed class Glyphs : SpriteFont
    {
        readonly DynamicFont owner;

        public Glyphs(DynamicFont owner) { this.owner = owner; }

        public override int BaseHeight => owner.BaseFontSize;

        public override int PixelSize => owner.pixelSize;

        public override int LineHeight => owner.LineHeight;

        public override float GetAdvance(int c)
        {
            if (owner.dynamicFont != null
                && owner.dynamicFont.GetCharacterInfo((char)c, out CharacterInfo info, owner.dynamicfontSize, owner.dynamicFontStyle))
                return info.width;
            return base.GetAdvance(c);
        }
    }
}
