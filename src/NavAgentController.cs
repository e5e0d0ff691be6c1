using UnityEngine;

public class NavAgentController
{
    /// <summary>
    /// The agent must be non-null; it is read at once.
    /// </summary>
    public NavAgentController(NavMeshAgent agent)
    {
        _Agent = agent;

        // 올바른 기능을 수행하기 위해 추가.
        if( _Agent.radius >= 0.5f)
            _Agent.radius = _Agent.radius * 0.01f;

        // Height 1 or more is scaled the same way, e.g. 200 becomes 2.
        if( _Agent.height >= 1.0f)
            _Agent.height = _Agent.height * 0.01f;
    }

    /// <summary>
    /// Every member forwards to this agent, so it must stay the same object the constructor scaled.
    /// </summary>
    public NavMeshAgent _Agent { get; protected set; }

    // NavMeshAgent로 부터 가져왔습니다.
    public bool enabled
    {
        set{ _Agent.enabled = value;}
        get{ return _Agent.enabled; }
    }
    
    /// <summary>
    /// Values set here bypass the 0.01 scaling done in the constructor.
    /// </summary>
    public float radius
    {
        set {_Agent.radius = value;}
        get {return _Agent.radius;}
    }

    /// <summary>
    /// Maximum turning speed of the Agent (in angles per second) when it's following a path.
    /// </summary>
    public float angularSpeed
    {
        set {_Agent.angularSpeed = value;}
        get {return _Agent.angularSpeed;}
    }

    

    /// <summary>
    /// The maximum acceleration of an agent as it follows a path, given in units / sec^2.
    /// </summary>
    public float acceleration
    {
        set {_Agent.acceleration = value;}
        get {return _Agent.acceleration;}
    }

    /// <summary>
    /// Should the agent attempt to acquire a new path if the existing path becomes invalid?
    /// </summary>
    public bool autoRepath
    {
        set {_Agent.autoRepath = value;}
        get {return _Agent.autoRepath;}
    }

    /// <summary>
    /// Should the agent slow down before the end of the path?
    /// </summary>
    public bool autoBraking
    {
        set {_Agent.autoBraking = value;}
        get {return _Agent.autoBraking;}
    }

    /// <summary>
    /// Gets or sets whether the agent man traverse off-mesh links automatically.
    /// 
    /// Note that agent does not come to full stop before teleporting at the end points.
    /// You can achive smooth movement using one of the following approaches:
    /// 
    /// 1. Use the agent's animation to come to a full stop before reaching the end of the link. 
    /// For example in human case activate jump animation when the agent is nearly at the jump off position.
    /// 
    /// 2. Use a script or an animation curve to artificially slow down the the agent near the link end points.
    /// For example make the agent the agent speed proportional to the remaining distance to the link end.
    /// </summary>
    public bool autoTraverseOffMeshLink
    {
        set {_Agent.autoTraverseOffMeshLink = value;}
        get {return _Agent.autoTraverseOffMeshLink;}
    }

    /// <summary>
    /// The relative vertical displacement of the owning GameObject.
    /// </summary>
    public float baseOffset
    {
        set {_Agent.baseOffset = value;}
        get {return _Agent.baseOffset;}
    }

    /// <summary>
    /// Avoidance priority level.
    /// </summary>
    public int avoidancePriority
    {
        set {_Agent.avoidancePriority = value;}
        get {return _Agent.avoidancePriority;}
    }

    /// <summary>
    /// The desired configuration of quality/performance related to the kind of steering, obstacle avoidance system.
    /// </summary>
    public ObstacleAvoidanceType obstacleAvoidanceType
    {
        set {_Agent.obstacleAvoidanceType = value;}
        get {return _Agent.obstacleAvoidanceType;}
    }

    /// <summary>
    /// A mask for the areas that the agent may traverse during path finding and path following.
    /// </summary>
    public int walkableMask
    {
        set {_Agent.walkableMask = value;}
        get {return _Agent.walkableMask;}
    }

    /// <summary>
    /// The speed of the agent.
    /// </summary>
    public float speed
    {
        set {_Agent.speed = value;}
        get {return _Agent.speed;}
    }

    /// <summary>
    /// Returns the agent's remaining distance to the target.
    /// </summary>
    public float remainingDistance
    {
        get{return _Agent.remainingDistance;}
    }

    /// <summary>
    /// Gets or sets the stopping distance of the agent.
    /// </summary>
    public float stoppingDistance
    {
        set{_Agent.stoppingDistance = value;}
        get{return _Agent.stoppingDistance;}
    }

    /// <summary>
    /// Gets or sets the destination of the agent.
    /// </summary>
    public Vector3 destination
    {
        set{_Agent.destination = value;}
        get{return _Agent.destination;}
    }

    /// <summary>
    /// Gets the destination path status.
    /// </summary>
    public NavMeshPathStatus pathStatus
    {
        get{return _Agent.pathStatus;}
    }

    /// <summary>
    /// Resets the NavAgent.
    /// </summary>
    public void ResetPath()
    {
        // Each action below checks enabled first and is silently dropped on a disabled agent.
        if(_Agent.enabled)
            _Agent.ResetPath();
    }

    /// <summary>
    /// Stops the agent.
    /// </summary>
    public void Stop(bool stopUpdates = false)
    {
        if(_Agent.enabled)
            _Agent.Stop(stopUpdates);
    }

    public void Move(Vector3 offset)
    {
        if(_Agent.enabled)
            _Agent.Move(offset);
    }

    public void Resume()
    {
        if(_Agent.enabled)
            _Agent.Resume();
    }

    /// <summary>
    /// position
    /// </summary>
    public void SetDestination(Vector3 target)
    {
        if(_Agent.enabled)
            _Agent.SetDestination(target);
    }

    /// <summary>
    /// Update the agent path.
    /// </summary>
    /// <param name="targetPos">Target position.</param>
    public void UpdatePath(Vector3 targetPos)
    {
        if(_Agent.enabled)
        {
            NavMeshPath path = new NavMeshPath();
            // The result of CalculatePath is ignored; a path that fails to compute is still passed
            // to SetPath.
            _Agent.CalculatePath(targetPos, path);
            _Agent.SetPath(path);
        }
    }
}
