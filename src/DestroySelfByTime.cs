/*
 * Hides the object's own renderer and those of its direct children and plays a sound on start. It
 * then removes the object through the ResourceManager once lifeTime seconds have run down.
 */
using UnityEngine;
using OBTARIX;

public class DestroySelfByTime : MonoBehaviour
{
    public float lifeTime = 2.0f;

    // Use this for initialization
    void Start()
    {
         SingletonGameObjectBase<SoundManager>.Instance.Play(454204, 1.0f, false);
        if (transform.renderer != null)
            transform.renderer.enabled = false;

        if (transform == null)
            return;        

        // Only direct children are hidden; deeper descendants keep their renderers enabled.
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            if (transform.GetChild(i) != null && transform.GetChild(i).renderer != null)
                transform.GetChild(i).renderer.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        lifeTime -= Time.deltaTime;

        if (lifeTime <= 0.0f)
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this.gameObject);
    }
}
