/*
 * Tags a GameObject with a navigation mesh layer value, None by default.
 */
using UnityEngine;

[System.Serializable]
public class CustomNavMeshLayer : MonoBehaviour
{
    public Constants.NavMeshLayers _Layer = Constants.NavMeshLayers.None;
}
