using UnityEngine;
using System.Collections;

/// <summary>
/// Runs a coroutine on its own GameObject and destroys that object when the coroutine finishes or
/// is stopped.
/// </summary>
public class CoroutineHandler : MonoBehaviour
{
    public IEnumerator _enumerator { get; private set; }

    // 코루틴 수행함
    private void Coroutine(IEnumerator coroutine)
    {
        _enumerator = coroutine;
        StartCoroutine(coroutine);
    }

    // 마지막으로 코루틴에서 리턴한값이 아무것도 없다면.
    private void Update()
    {
        // Current is null both before the first MoveNext and after a plain yield return null. If
        // Update runs before the first step, or the routine yields null, the object can be
        // destroyed before the routine ends.
        if (_enumerator != null && _enumerator.Current == null)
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
