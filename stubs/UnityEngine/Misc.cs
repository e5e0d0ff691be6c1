// Stand-in for Unity's engine (UnityEngine): fonts, legacy GUI elements, cube maps, canvases and
// rect transforms, immediate-mode GUI and gizmos, Social, and the Assertions/AI/Rendering namespaces.
// Nothing is drawn: members keep the values set on them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo
    {
        public int index;
        public Rect uv, vert;
        public float width;
        public int size;
        public FontStyle style;
        public bool flipped;
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public string[] fontNames { get; set; } = new string[0];
        public bool dynamic => true;
        public int fontSize { get; set; } = 16;
        public int lineHeight => fontSize;
        public CharacterInfo[] characterInfo { get; set; } = new CharacterInfo[0];
        public bool HasCharacter(char c) => true;
        // No glyph rasterizer: every glyph is given a square box of the font size (half width for ASCII).
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            if (size <= 0) size = fontSize;
            float w = ch < 128 ? size * 0.5f : size;
            info = new CharacterInfo { index = ch, size = size, style = style, width = w, vert = new Rect(0f, 0f, w, -size) };
            return true;
        }
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
        public static event Action<Font> textureRebuilt { add { } remove { } }
    }

    public sealed class Cubemap : Texture
    {
        public Cubemap(int size, TextureFormat format, bool mipmap) { width = height = size; }
    }

    public class GUIElement : Behaviour
    {
        public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
        public Rect GetScreenRect() => new Rect(0f, 0f, 0f, 0f);
    }
    public sealed class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
    }
    public sealed class GUIText : GUIElement
    {
        public string text { get; set; }
        public Font font { get; set; }
        public int fontSize { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }

    // Adding a RectTransform replaces the object's Transform, as in Unity.
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, Texture image) => false;
        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, string text) { }
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    // No game service is signed in: every report answers false and no UI is shown.
    public static class Social
    {
        public static void ShowAchievementsUI() { }
        public static void ShowLeaderboardUI() { }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
        public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions { get; set; }
        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail(message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail(message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || value is Object o && !o) Fail(message); }
        static void Fail(string message)
        {
            if (raiseExceptions) throw new Exception(message ?? "Assertion failed");
            Debug.LogError(message ?? "Assertion failed");
        }
    }
}

namespace UnityEngine.AI
{
    // Files `using` this namespace use nothing from it here (NavMesh lives in UnityEngine in this API era);
    // a namespace exists in an assembly only through a type, so it holds this one.
    public enum NavMeshBuildDebugFlags { None = 0 }
}
