/*
 * Tracks up to two screen touches that start off the UI and classifies each one into a gesture
 * phase. Each frame, unless _isInputBlock is set, TouchManager first drops records that finished
 * on the previous frame (Release, Tap, Swipe_Excute), then reads Input.touches: Began creates a
 * TouchInfo, Moved or Stationary calls TouchInfo.Update, and Ended or Canceled calls
 * TouchInfo.End. Because removal waits until the next frame, a finished phase stays readable in
 * _touches for one frame. TouchHoldInfo is a separate value type that times a hold from a start
 * point.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class TouchInfo
{
    public int _touchID                         = 0;
    public float _deltaTime                     = 0.0f;
    public float _touchTime                     = 0.0f;
    public TouchInfoPhase _touchState           = TouchInfoPhase.Begin;


    public Vector2 _orizinPosition              = Vector2.zero;
    public Vector2 _prevPosition                = Vector2.zero;
    public Vector2 _currentPosition             = Vector2.zero;

    public Vector2 _deltaPosition               = Vector2.zero;
    public Vector2 _movedPosition               = Vector2.zero;

    /// <summary>
    /// Holds 0.2 inch expressed in pixels. Example: at 320 dpi it is 64, so a Begin touch must
    /// travel more than 128 pixels from its origin to become a swipe.
    /// </summary>
    public readonly float DragThreshold         = 0.2f * Screen.dpi;

    public TouchInfo(int id, Vector2 position)
    {
        _touchID            = id;
        _deltaTime          = 0.0f;
        _touchTime          = 0.0f;
        _touchState         = TouchInfoPhase.Begin;
        _orizinPosition     = position;
        _prevPosition       = position;
        _currentPosition    = position;
        _deltaPosition      = Vector2.zero;
        _movedPosition      = Vector2.zero;
    }


    /// <summary>
    /// Runs only on frames where the finger reports Moved or Stationary, so _touchTime sums those
    /// frames' deltas only.
    /// </summary>
    public void Update(float deltaTime, Vector2 newPosition)
    {
        _deltaTime          = deltaTime;
        _touchTime          += deltaTime;

        _prevPosition       = _currentPosition;
        _currentPosition    = newPosition;

        // _deltaPosition is previous minus new, the opposite sign of the finger's step;
        // _movedPosition is new minus origin.
        _deltaPosition      = _prevPosition - newPosition;
        _movedPosition      = _currentPosition - _orizinPosition;

        float distance = Vector2.Distance(_currentPosition, _orizinPosition);

        // Begin turns into Swipe when the touch travels past twice the threshold, otherwise into
        // Press after 0.5 s. Press turns into Move once past the threshold, and Swipe turns into
        // Move after 0.5 s. Move does not change.
        switch (_touchState)
        {
            case TouchInfoPhase.Begin:
            {
                // The distance test comes first, so a fast long drag becomes Swipe even after 0.5
                // s.
                if (distance > DragThreshold * 2.0f)
                {
                    _touchState = TouchInfoPhase.Swipe;
                }
                else if (_touchTime > 0.5f)
                {                    
                    _touchState = TouchInfoPhase.Press;
                }
            }
            break;

            case TouchInfoPhase.Press:
            {
                if (distance > DragThreshold)
                {
                    _touchState = TouchInfoPhase.Move;
                }
                else
                {
                    _touchState = TouchInfoPhase.Press;
                }
                
            }
            break;

            case TouchInfoPhase.Swipe:
            {
                
                if(_touchTime > 0.5f)
                {
                    _touchState = TouchInfoPhase.Move;
                }
            }
            break;
        }
    }


    /// <summary>
    /// Begin or Press ends as Tap, including a long press that never moved; Move ends as Release;
    /// Swipe ends as Swipe_Excute. Other phases are left as they are.
    /// </summary>
    public void End()
    {
        
        switch (_touchState)
        {
            case TouchInfoPhase.Begin:
            case TouchInfoPhase.Press:
            {
                _touchState = TouchInfoPhase.Tap;
            }
            break;

            case TouchInfoPhase.Move:
            {
                _touchState = TouchInfoPhase.Release;
            }
            break;

            case TouchInfoPhase.Swipe: {
                _touchState = TouchInfoPhase.Swipe_Excute;
                } break;
        }
    }
}



public struct TouchHoldInfo
{
    public float TouchHoldTime;
    public Vector2 Position;
    public Vector2 MovedPosition;

    /// <summary>
    /// Starts a hold: the time goes to zero and the start position is stored.
    /// </summary>
    public void NewTouch(Vector2 position)
    {
        TouchHoldTime = 0.0f;
        Position = position;
        MovedPosition = Vector2.zero;
    }

    public void Update(float deltaTime, Vector2 newPosition)
    {
        TouchHoldTime += deltaTime;
        // MovedPosition is start minus current, the opposite sign of TouchInfo._movedPosition.
        MovedPosition = Position - newPosition;
    }


    public void Clear()
    {
        // A hold time of -1 marks that no hold is in progress.
        TouchHoldTime = -1.0f;
        Position = Vector2.zero;
        MovedPosition = Vector2.zero;
    }
}


public class TouchManager : SingletonGameObjectBase<TouchManager>
{
    public const int MaxTouchCount = 2;

    public List<TouchInfo> _touches { get; private set; }



    public bool _isInputBlock { get; set; }




    protected override void _Awake()
	{
        _touches = new List<TouchInfo>();
	}

    void Update()
    {
        if (_isInputBlock)
        {
            return;
        }

        UpdateInput();
    }


    void UpdateInput()
    {
        // Iterates backwards so RemoveAt does not shift entries that have not been checked yet.
        for(int iTouchCount = _touches.Count - 1; iTouchCount >= 0; --iTouchCount)
        {
            switch(_touches[iTouchCount]._touchState )
            {
                case TouchInfoPhase.Release:
                case TouchInfoPhase.Tap:
                case TouchInfoPhase.Swipe_Excute:
                {
                    _touches.RemoveAt( iTouchCount );
                }
                break;
            }
        }


        for (int iInputCount = 0; iInputCount < Input.touches.Length; ++iInputCount)
        {
            switch(Input.touches[iInputCount].phase)
            {
                case TouchPhase.Began:
                {

			// A new finger is added only when no pointer hit the UI, or when UIManager does not
			// exist, and only while below MaxTouchCount.
			if (false == UIManager.Exists () ||
				(UIManager.Exists () && false == UIManager.instance.DidAnyPointerHitUI ())) {
                        if (_touches.Count < MaxTouchCount)
                        {

                            TouchInfo tempTouch = new TouchInfo(Input.touches[iInputCount].fingerId, Input.touches[iInputCount].position);
                            _touches.Add(tempTouch);
                        }
                    } else if( _touches.Count < 2 && _touches.Count != 0 && UIManager.instance.DidPointerHitUI( Input.touches[iInputCount].fingerId ) == false)
                    {
                        TouchInfo tempTouch = new TouchInfo(Input.touches[iInputCount].fingerId, Input.touches[iInputCount].position);
                        _touches.Add(tempTouch);
                    }
                }
                break;

                case TouchPhase.Stationary:
                case TouchPhase.Moved:
                {
                    TouchInfo tempInfo = null;
                    // Matches by fingerId; if several records share the id, the last one wins.
                    for ( int iTouchCount = 0; iTouchCount < _touches.Count; ++iTouchCount)
                    {
                        if (_touches[iTouchCount]._touchID == Input.touches[iInputCount].fingerId)
                        {
                            tempInfo = _touches[iTouchCount];
                        }
                    }

                    if (tempInfo != null)
                    {
                        tempInfo.Update(Time.deltaTime, Input.touches[iInputCount].position);
                    }
                    else if (_touches.Count == 0)
                    {
                        TouchInfo tempTouch = null;
                        if (false == UIManager.Exists () || (UIManager.Exists () && false == UIManager.instance.DidAnyPointerHitUI ()))
                        {
                            tempTouch = new TouchInfo(Input.touches[iInputCount].fingerId, Input.touches[iInputCount].position);
                            tempTouch._touchState = TouchInfoPhase.Begin;
                        }

                        if (tempTouch != null)
                        {
                            _touches.Add(tempTouch);
                        }
                    }
                }
                break;

                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                {
                    // End only sets the final phase; the record is removed at the start of the
                    // next UpdateInput.
                    for (int iTouchCount = 0; iTouchCount < _touches.Count; ++iTouchCount)
                    {
                        if (_touches[iTouchCount]._touchID == Input.touches[iInputCount].fingerId)
                        {
                            _touches[iTouchCount].End();
                        }
                    }
                }
                break;
            }
        }
    }
}
