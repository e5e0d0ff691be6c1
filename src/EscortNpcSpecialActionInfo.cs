/*
 * Holds the follow-up state, the world point and the time of an escort NPC's special action, all
 * set together through Setup.
 */
using UnityEngine;

public class EscortNpcSpecialActionInfo
{
    public Constants.AfterActionState _AfterAction { get; private set; }
    public Vector3 _ActionPoint { get; private set; }
    public float _ActionTime { get; private set; }

    public void Setup(Constants.AfterActionState Action, Vector3 Point, float time)
    {
        _AfterAction = Action;
        _ActionPoint = Point;
        _ActionTime = time;
    }

    public EscortNpcSpecialActionInfo()
    {

    }
}
