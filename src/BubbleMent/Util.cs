/*
 * Holds shared balloon layout data: parallel position, size, text-offset and width-gap arrays,
 * plus default and boss text colors.
 */
using UnityEngine;

namespace BubbleMent
{
    public class Util
    {
        /// <summary>
        /// All four arrays have three entries, and one index picks a balloon variant across them.
        /// </summary>
        public static Vector3[] _BalloonPos = new Vector3[] { new Vector3(140f, 20f, 0f), new Vector3(34.5f, 50f, 0f), new Vector3(-7f, 85f, -10f) };
        public static Vector2[] _BalloonSize = new Vector2[] { new Vector2(228f, 91f), new Vector2(306f, 126f), new Vector2(227f, 91f) };
        public static Vector3[] _TextPos = new Vector3[] { new Vector3(0, 8f, -1f), new Vector3(0f, -4.4f, -1f), new Vector3(0f, 8f, -1f) };
        public static float[] _txtWidthGap = new float[] { 18f, 126f, 18f };
        public static Color _txtDefualtColor = Color.black;
        public static Color _txtBossMentColor = Color.white;

    }
}
