/*
 * Component holding one serialized float, _OriginalSize, with no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class ParticleInfo : MonoBehaviour {
    public float _OriginalSize;
}
