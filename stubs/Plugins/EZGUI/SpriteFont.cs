// Stand-in for the EZ GUI kit (absent): a bitmap font, used to measure text. The font files are
// absent, so a font with no glyph table measures a character as half its line height wide, or a
// whole line height for wide (East Asian) characters.
using System.Collections.Generic;
using System.Text;

public class SpriteFont
{
    const int DefaultLineHeight = 32;

    // Advance of each character, in font pixels, as the font's glyph table gives it.
    protected Dictionary<int, float> charMap = new Dictionary<int, float>();

    public virtual int BaseHeight => DefaultLineHeight * 4 / 5;

    public virtual int PixelSize => DefaultLineHeight;

    public virtual int LineHeight => DefaultLineHeight;

    public virtual float GetAdvance(int c)
    {
        if (charMap.TryGetValue(c, out float w))
            return w;
        return c >= 0x1100 ? LineHeight : LineHeight * 0.5f;
    }

    /// <summary>Width of c drawn after prevChar.</summary>
    public virtual float GetWidth(int prevChar, int c) => GetAdvance(c);

    public virtual float GetWidth(string str) => GetWidth(str, 1f);

    public virtual float GetWidth(string str, float spacingCoef) => GetWidth(str, 0, str.Length - 1, spacingCoef);

    public virtual float GetWidth(string str, int start, int end) => GetWidth(str, start, end, 1f);

    /// <summary>
    /// Width of the characters start..end (inclusive); every character after the first is widened
    /// by spacingCoef.
    /// </summary>
    public virtual float GetWidth(string str, int start, int end, float spacingCoef)
    {
        if (start < 0 || start >= str.Length || end < start)
            return 0f;
        if (end >= str.Length)
            end = str.Length - 1;
        float w = GetWidth(-1, str[start]);
        for (int i = start + 1; i <= end; ++i)
            w += GetWidth(str[i - 1], str[i]) * spacingCoef;
        return w;
    }

    public virtual float GetWidth(StringBuilder sb, int start, int end) => GetWidth(sb, start, end, 1f);

    public virtual float GetWidth(StringBuilder sb, int start, int end, float spacingCoef) => GetWidth(sb.ToString(), start, end, spacingCoef);

    /// <summary>The string without the characters the font cannot show (all stay without a glyph table).</summary>
    public virtual string RemoveUnsupportedCharacters(string str)
    {
        if (charMap.Count == 0)
            return str;
        StringBuilder sb = new StringBuilder(str.Length);
        foreach (char c in str)
            if (c == '\n' || charMap.ContainsKey(c))
                sb.Append(c);
        return sb.ToString();
    }
}
