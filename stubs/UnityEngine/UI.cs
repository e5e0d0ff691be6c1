// Stand-in for Unity's UI module (UnityEngine.UI): the few components that the game's direct-login
// screen looks up. Nothing is drawn; the members keep their values.
namespace UnityEngine.UI
{
    public class Image : Behaviour { }
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
    public class CanvasScaler : Behaviour { }
}
