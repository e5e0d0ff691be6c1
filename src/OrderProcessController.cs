/*
 * Runs queued actions one at a time; each action must call Next to start the one after it. When
 * Next finds the queue empty, it runs the last action given to the constructor. Run starts the
 * chain only on its first call per instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class OrderProcessController
{
    Queue<Action> _processes;
    private Action _lastAction;
    private bool _isRun;

    public OrderProcessController(Action lastAction)
    {
        _lastAction = lastAction;
    }

    public void Add(Action process)
    {
        if (process == null)
            return;

        if (_processes == null)
            _processes = new Queue<Action>();

        _processes.Enqueue(process);
    }

    public void Run()
    {
        if (_isRun)
            return;

        _isRun = true;
        Next();
    }

    public void Next()
    {
        if (_processes != null && 0 < _processes.Count)
        {
            Action process = _processes.Dequeue();

            if (process != null)
                process();
        }
        else if (_lastAction != null)
            _lastAction();
    }
}
