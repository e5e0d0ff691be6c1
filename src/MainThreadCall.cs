/*
 * Lets any thread hand work to the Unity main thread. executeInUpdate queues an action under a
 * lock, and Update on the singleton instance runs everything queued since the last frame;
 * executeCoroutine uses the same queue to start a coroutine on the instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainThreadCall : SingletonGameObjectBase<MainThreadCall>
{
    private List<System.Action> actionCopiedQueueUpdateFunc = new List<System.Action>();
    static List<System.Action> actionQueuesUpdateFunc = new List<System.Action>();
    /// <summary>
    /// Volatile flag that lets Update skip the lock on frames with nothing queued; it is only
    /// changed while the lock is held.
    /// </summary>
    static volatile bool noActionQueueToExecuteUpdateFunc = true;

    public void _Awake() {
        DontDestroyOnLoad(this.gameObject);
    }

    public void Setup() {
    }

    public static void executeCoroutine(System.Collections.IEnumerator action) {
        // With no instance, the coroutine is dropped silently.
        if (MainThreadCall._instance != null) {
            executeInUpdate(() => {
                MainThreadCall._instance.StartCoroutine(action);
                return;
            });
        }
    }

    public static void executeInUpdate(System.Action action) {
        if (action == null) {
            throw new System.ArgumentNullException("action");
        }

        lock (actionQueuesUpdateFunc) {
            actionQueuesUpdateFunc.Add(action);
            noActionQueueToExecuteUpdateFunc = false;
        }
    }

    public void Update() {
        if (noActionQueueToExecuteUpdateFunc) {
            return;
        }

        // Move the queue into the copy under the lock and run the actions outside it. An action
        // that queues another then does not block, and the new action runs next frame.
        actionCopiedQueueUpdateFunc.Clear();

        lock (actionQueuesUpdateFunc) {
            actionCopiedQueueUpdateFunc.AddRange(actionQueuesUpdateFunc);
            actionQueuesUpdateFunc.Clear();
            noActionQueueToExecuteUpdateFunc = true;
        }

        for (int i = 0; i < actionCopiedQueueUpdateFunc.Count; i++) {
            actionCopiedQueueUpdateFunc[i]();
        }
    }

    public void OnDisable() {
        if (_instance == this) {
            _instance = null;
        }
    }
}
