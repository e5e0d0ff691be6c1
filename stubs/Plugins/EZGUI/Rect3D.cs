// Stand-in for the EZ GUI kit (absent): a rectangle in 3D space, used as a clipping area.
using UnityEngine;

public struct Rect3D
{
    Vector3 topLeft, topRight, bottomLeft, bottomRight;

    /// <summary>The rectangle with these three corners (the fourth follows from them).</summary>
    public void FromPoints(Vector3 tl, Vector3 tr, Vector3 bl)
    {
        topLeft = tl;
        topRight = tr;
        bottomLeft = bl;
        bottomRight = tr + (bl - tl);
    }

    /// <summary>Moves the corners by an affine matrix (no projection).</summary>
    public void MultFast(Matrix4x4 matrix)
    {
        topLeft = matrix.MultiplyPoint3x4(topLeft);
        topRight = matrix.MultiplyPoint3x4(topRight);
        bottomLeft = matrix.MultiplyPoint3x4(bottomLeft);
        bottomRight = matrix.MultiplyPoint3x4(bottomRight);
    }
}
