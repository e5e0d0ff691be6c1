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
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        // No glyph rasterizer: every glyph is given a square box of the font size (half width for ASCII).
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            if (size <= 0) size = 16;
            float w = ch < 128 ? size * 0.5f : size;
            info = new CharacterInfo { index = ch, size = size, width = w, vert = new Rect(0f, 0f, w, -size) };
            return true;
        }
    }

    public sealed class Cubemap : Texture
    {
    }

    public sealed class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Rect pixelInset { get; set; }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    // Adding a RectTransform replaces the object's Transform, as in Unity.
    public sealed class RectTransform : Transform
    {
    }

    public static class GUI
    {
        public static Color color { get; set; } = Color.white;
        public static bool Button(Rect position, string text) => false;
        public static bool Button(Rect position, Texture image) => false;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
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
    // Files `using` this namespace call nothing from it; a namespace exists in an assembly only through
    // a type, so it holds this one.
    public static class Assert { }
}

namespace UnityEngine.AI
{
    // As above (NavMesh lives in UnityEngine in this API era).
    public enum NavMeshBuildDebugFlags { None = 0 }
}

namespace UnityEngine.Rendering
{
    // As above: a file `using`s this namespace and uses nothing from it.
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
