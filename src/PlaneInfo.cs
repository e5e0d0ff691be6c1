/*
 * Reports its renderer material's Y texture tiling for ReSizeEffect to scale.
 */
using UnityEngine;

public class PlaneInfo : MonoBehaviour
{
	public PlaneInfo() {}

	public float y
	{
		get
		{
			return renderer.material.mainTextureScale.y;
		}
	}
}
