/*
 * Holds an int path key together with a running Coroutine; both are set once by the constructor
 * and stay public.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ChangeSpriteAction
{
    public int _UnloadPathKey;
    public Coroutine _Coroutine;
    public ChangeSpriteAction(int unloadPathKey, Coroutine coroutine)
    {
        _UnloadPathKey = unloadPathKey;
        _Coroutine = coroutine;
    }
}
