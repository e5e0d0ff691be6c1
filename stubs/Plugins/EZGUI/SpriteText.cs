// Stand-in for the EZ GUI kit (absent): a text label. It keeps its text, colour, size, anchor,
// alignment, wrap width and clipping, and measures its lines with its font ([#RRGGBB] colour tags
// take no room). Nothing is drawn.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour
{
    // Values are row * 3 + column of the anchor point in the text's box.
    public enum Anchor_Pos
    {
        Middle_Left = 3,
        Middle_Center = 4,
        Middle_Right = 5,
        Left_Bottom = 6,
        Middle_Bottom = 7,
    }

    public enum Alignment_Type
    {
        Left,
        Center,
    }

    static readonly Regex ColorTag = new Regex(@"\[#[0-9A-Fa-f]{6}([0-9A-Fa-f]{2})?\]");

    public string text = "";
    public Color color = Color.white;
    public float characterSize = 1f;
    public float lineSpacing = 1.1f;
    public float maxWidth;
    public Anchor_Pos anchor = Anchor_Pos.Middle_Left;
    public Alignment_Type alignment = Alignment_Type.Left;

    protected bool m_awake;
    protected SpriteFont font;
    float characterSpacing = 1f;
    Rect3D clippingRect;
    bool clipped;

    protected virtual void Awake()
    {
        m_awake = true;
    }

    protected SpriteFont Font => font ?? (font = new SpriteFont());

    public virtual string Text
    {
        get { return text; }
        set
        {
            text = value ?? "";
        }
    }

    public Color Color
    {
        get { return color; }
        set { SetColor(value); }
    }

    public void SetColor(Color c)
    {
        color = c;
    }

    public void SetCharacterSize(float size)
    {
        characterSize = size;
    }

    public Anchor_Pos Anchor
    {
        get { return anchor; }
        set { SetAnchor(value); }
    }

    public void SetAnchor(Anchor_Pos a)
    {
        anchor = a;
    }

    public void SetAlignment(Alignment_Type a)
    {
        alignment = a;
    }

    /// <summary>Wraps lines wider than w (0: no wrapping).</summary>
    public void SetMaxWidth(float w)
    {
        maxWidth = w;
    }

    /// <summary>Spacing between characters, as a factor of their advance.</summary>
    public float CharacterSpacing
    {
        get { return characterSpacing; }
        set { characterSpacing = value; }
    }

    // World units per font pixel.
    protected virtual float UnitsPerPixel => characterSize / Font.LineHeight;

    public float BaseHeight => Font.BaseHeight * UnitsPerPixel;

    float LineHeightUnits => Font.LineHeight * UnitsPerPixel;

    /// <summary>Distance from one line to the next.</summary>
    public float LineSpan => LineHeightUnits * lineSpacing;

    public int GetDisplayLineCount() => Lines.Count;

    /// <summary>Width of the widest line.</summary>
    public float TotalWidth
    {
        get
        {
            float w = 0f;
            foreach (string line in Lines)
                w = Mathf.Max(w, Measure(line));
            return w;
        }
    }

    public float GetTotalHeight() => text.Length == 0 ? 0f : LineHeightUnits + (Lines.Count - 1) * LineSpan;

    public Vector2 Size => new Vector2(TotalWidth, GetTotalHeight());

    public Rect3D ClippingRect
    {
        get { return clippingRect; }
        set
        {
            clippingRect = value;
            clipped = true;
        }
    }

    public void Unclip()
    {
        clipped = false;
    }

    /// <summary>Width the string would take at this text's size and spacing.</summary>
    public float GetWidth(string s) => Measure(ColorTag.Replace(s ?? "", ""));

    float Measure(string s) => s.Length == 0 ? 0f : Font.GetWidth(s, characterSpacing) * UnitsPerPixel;

    /// <summary>The lines shown: the text without colour tags, split at new lines and wrapped at maxWidth.</summary>
    List<string> Lines
    {
        get
        {
            List<string> lines = new List<string>();
            foreach (string para in ColorTag.Replace(text, "").Split('\n'))
                Wrap(para, lines);
            return lines;
        }
    }

    void Wrap(string para, List<string> lines)
    {
        if (maxWidth <= 0f || Measure(para) <= maxWidth)
        {
            lines.Add(para);
            return;
        }
        StringBuilder line = new StringBuilder();
        foreach (string word in para.Split(' '))
        {
            string next = line.Length == 0 ? word : line + " " + word;
            if (Measure(next) <= maxWidth)
            {
                line.Clear().Append(next);
                continue;
            }
            if (line.Length > 0)
                lines.Add(line.ToString());
            line.Clear();
            // A word wider than the line is broken between characters.
            foreach (char c in word)
            {
                if (line.Length > 0 && Measure(line.ToString() + c) > maxWidth)
                {
                    lines.Add(line.ToString());
                    line.Clear();
                }
                line.Append(c);
            }
        }
        lines.Add(line.ToString());
    }
}
