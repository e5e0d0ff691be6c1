/*
 * Tracks whether one actor is linked to a partner actor by their edge-to-edge gap, which is the
 * distance between centers minus both actors' radii. The check uses two thresholds: a link forms
 * when the gap is within the plug-in radius and then holds while the gap stays below the area
 * radius. Update must be called each frame to refresh _bLink, and it does nothing while either
 * actor is null. DisConnectActor drops the partner entirely, while ReConnectActor only clears the
 * flag so that the next Update tests again with the plug-in radius.
 */
using UnityEngine;

public class ActorLink
{
    private Actor _Actor;
    private Actor _LinkActor;

    private float _LinkAreaRadius;
    private float _LinkPlugInAreaRadius;

    /// <summary>
    /// Also selects which threshold Update applies: the area radius while linked, the plug-in
    /// radius while not.
    /// </summary>
    public bool _bLink { get; protected set; }


    public ActorLink(Actor Actor, Actor LinkActor, float AreaRadius, float PlugInAreaRadius)
    {
        _Actor = Actor;
        _LinkActor = LinkActor;

        _LinkAreaRadius = AreaRadius;
        _LinkPlugInAreaRadius = PlugInAreaRadius;
    }

    public void Update()
    {
        if (_Actor == null)
            return;

        if (_LinkActor == null)
            return;

        // Example: both radii 0.5 and centers 3 apart give a gap of 2. With a plug-in radius of
        // 1.5 no link forms, but once linked with an area radius of 2.5 the link holds until the
        // gap reaches 2.5.
        if (_bLink)
            _bLink = IsConnectingActor();
        else
            _bLink = IsConnect();
    }

    /// <summary>
    /// 링크 액터를 체인지
    /// </summary>
    public void ChangeLinkActor(Actor LinkActor)
    {
        _LinkActor = LinkActor;
    }

    /// <summary>
    /// 강제적으로 End 강제로 이동시키려고 할때 Disconnect를 한다.
    /// </summary>
    public void DisConnectActor()
    {
        _LinkActor = null;
        _bLink = false;
    }

    /// <summary>
    /// 강제로 Connect를 풀기 위해 사용
    /// </summary>
    public void ReConnectActor()
    {
        _bLink = false;
    }


    /// <summary>
    /// Link Actor가 있는지
    /// </summary>
    public bool IsHasLinkActor()
    {
        return _LinkActor == null ? false : true;
    }

    /// <summary>
    /// LinkActor의 현재 위치 리턴
    /// </summary>
    public Vector3 GetLinkActorPosition()
    {
        if (_LinkActor == null)
            return Vector3.zero;

        return _LinkActor.transform.position;
    }


    /// <summary>
    /// A missing partner is reported as dead, so callers get true both when the partner died and
    /// when none is set.
    /// </summary>
    public bool IsActorDie()
    {
        if (_LinkActor != null)
            return _LinkActor._IsDie;
        else
            return true;
    }



    /// <summary>
    /// Actor와의 거리만 재서 비교
    /// </summary>
    public bool IsConnectingActor()
    {
        // Both actors must be set, which Update checks before calling. Overlapping bodies give a
        // negative gap and count as connected, and a gap exactly equal to the area radius breaks
        // the link.
        float fDistance = Vector3.Distance(_LinkActor.transform.position, _Actor.transform.position) - _Actor._Radius - _LinkActor._Radius;
        
        if (fDistance >= _LinkAreaRadius)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Connect 유무
    /// </summary>
    public bool IsConnect()
    {
        // Unlike IsConnectingActor, a gap exactly equal to the plug-in radius still connects.
        float fDistance = Vector3.Distance(_LinkActor.transform.position, _Actor.transform.position) - _Actor._Radius - _LinkActor._Radius;
        
        // 끊기
        if (fDistance > _LinkPlugInAreaRadius)
            return false;
        else
            return true;
    }


}
