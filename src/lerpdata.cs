/*
 * Describes one animated property for MaterialControl: a curve mapping progress to a blend factor,
 * plus float or color endpoints picked by type.
 */
using System;
using UnityEngine;

[Serializable]
public class lerpdata
{
    [SerializeField]
    public lerptype type;

    [SerializeField]
    public AnimationCurve curve;

    [SerializeField]
	public float from;

    [SerializeField]
	public float to;

    [SerializeField]
	public Color fromcolor;

    [SerializeField]
	public Color tocolor;

    public enum lerptype
    {
        Float,
        Color,
    }
}
