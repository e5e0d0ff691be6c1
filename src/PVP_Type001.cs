/*
 * Map controller with no overrides, so it uses MapController's base behavior alone.
 */
using UnityEngine;

public class PVP_Type001 : MapController //딸기케익
{
}
