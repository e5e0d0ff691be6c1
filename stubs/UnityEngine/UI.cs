// Stand-in for Unity's UI module (UnityEngine.UI): the few components that the game's direct-login
// screen looks up. Nothing is drawn; the members keep their values.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
    }
    public class Image : Graphic
    {
        public Texture2D mainTexture { get; set; }
        public float fillAmount { get; set; } = 1f;
    }
    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
    }
    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
        public Text textComponent { get; set; }
        public bool interactable { get; set; } = true;
    }
    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
    }
}
