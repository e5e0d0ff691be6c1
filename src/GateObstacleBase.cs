/*
 * Provides a MonoBehaviour base for gates that open and close through coroutines supplied by
 * subclasses. Awake resets the state to None and calls Init, which subclasses must override
 * because the base only logs an error. Open and Close ignore a request when the gate is already in
 * that state or moving toward it. Otherwise they set the moving state and start the matching
 * coroutine. Nothing here sets Opened or Closed; subclasses do that through the protected setter.
 */
using UnityEngine;
using System.Collections;

public class GateObstacleBase : MonoBehaviour
{
    public GateObstacleState _GateObstacleState { get; protected set; }

    void Awake()
    {
        _GateObstacleState = GateObstacleState.None;
        Init();
    }

    protected virtual void Init()
    {
        Debug.LogError("must override");
    }

    public void Open()
    {
        switch (_GateObstacleState)
        {
            case GateObstacleState.Openning:
            case GateObstacleState.Opened:
                break;
            default:

                _GateObstacleState = GateObstacleState.Openning;
                StartCoroutine(Openning());
                break;
        }
    }

    protected virtual IEnumerator Openning()
    {
        yield return 0;
    }

    public void Close()
    {
        switch (_GateObstacleState)
        {
            case GateObstacleState.Closing:
            case GateObstacleState.Closed:
                break;
            default:

                _GateObstacleState = GateObstacleState.Closing;
                StartCoroutine(Closing());
                break;
        }
    }

    protected virtual IEnumerator Closing()
    {
        yield return 0;
    }
}
