// Stand-in for the EZ GUI kit (absent): the panel manager, of which the game uses its depth levels.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
    public enum eGUIDepth
    {
        BOTTOM = 0,
    }
}
