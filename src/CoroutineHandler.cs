using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a coroutine on its own GameObject and destroys that object when the coroutine finishes or
/// is stopped.
/// </summary>
public class CoroutineHandler : MonoBehaviour
{
    public IEnumerator _enumerator { get; private set; }

    private bool _finished;

    // 코루틴 수행함
    private void Coroutine(IEnumerator coroutine)
    {
        _enumerator = coroutine;
        StartCoroutine(Run(coroutine));
    }

    // 코루틴을 끝까지 수행한 뒤 종료 표시를 함.
    private IEnumerator Run(IEnumerator coroutine)
    {
        yield return StartCoroutine(coroutine);
        _finished = true;
    }

    // 코루틴이 끝났다면.
    private void Update()
    {
        // The object is destroyed only once the routine has run to its end.
        if (_enumerator != null && _finished)
        {
            // 이 스크립트를 가진 게임오브젝트를 삭제함.
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject, 0.0f);
        }
    }

    // 강제로 종료시키고 싶다면 해당 루틴을 종료하고 게임오브젝트를 삭제시킴.
    public void Stop()
    {
        // Stop must not be called before Start_Coroutine has set _enumerator.
        StopCoroutine(_enumerator);
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject, 0.0f);
    }

    // 코루틴 시작 함수!!
    public static CoroutineHandler Start_Coroutine(IEnumerator coroutine)
    {
        GameObject new_object = new GameObject("CoroutineHandler");
        CoroutineHandler controller = new_object.AddComponent<CoroutineHandler>();


        if (controller)
        {
            controller.Coroutine(coroutine);
        }
        return controller;
    }
}
