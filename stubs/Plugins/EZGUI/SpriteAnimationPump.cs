// Stand-in for the EZ GUI kit (absent): the object that pumps the sprites' frame animations each
// frame. The frame data lived in the art, which is absent, so there is nothing to advance; the
// object exists so that it can be kept across levels.
using UnityEngine;

public class SpriteAnimationPump : MonoBehaviour
{
    static SpriteAnimationPump s_instance;

    public static SpriteAnimationPump Instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new GameObject("SpriteAnimationPump").AddComponent<SpriteAnimationPump>();
            return s_instance;
        }
    }
}
