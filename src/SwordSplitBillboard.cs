/*
 * In the editor, draws a 50-unit magenta line along the object's forward axis whenever its local X
 * scale exceeds 0.5.
 */
using UnityEngine;

public class SwordSplitBillboard : MonoBehaviour
{
    void LateUpdate()
    {
    }

    void OnDrawGizmos()
    {
        if (transform.localScale.x > 0.5f)
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(transform.position, transform.position + transform.forward * 50);
        }
    }
}
