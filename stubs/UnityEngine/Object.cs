// Stand-in for Unity's UnityEngine.Object (the engine is absent; see README.md, "Stand-ins").
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }
}
