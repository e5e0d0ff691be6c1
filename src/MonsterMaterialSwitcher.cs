/*
 * Only in hard mode, each time the object is enabled, switches its material to the Basic Anger
 * toon shader and sets _Color to white.
 */
using UnityEngine;

/// <summary>
/// 하드 모드에서 몬스터의 셰이더와 색상을 바꾼다.
/// </summary>
public class MonsterMaterialSwitcher : MonoBehaviour
{
    private static readonly Color _mainColor = new Color(1f, 1f, 1f, 1f);

    private void OnEnable()
    {
        if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode == false)
        {
            return;
        }

        Shader teamChangeShader = Shader.Find("BRARANO/Toon/Basic Anger");
        this.gameObject.renderer.material.shader = teamChangeShader;
        this.gameObject.renderer.material.SetColor("_Color", _mainColor);
    }

}
