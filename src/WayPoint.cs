/*
 * Marks a map point and, when _IsShowEffect is set, shows an effect at its position during play,
 * releasing it on destroy; edit mode does nothing.
 */
using UnityEngine;

public class WayPoint : MonoBehaviour
{
    public bool _IsShowEffect;

    private SimpleEffect _ShowEffect;

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    public void Awake()
    {
        if(Application.isPlaying == false)
            return;

        if (_IsShowEffect == true)
        {
            ShowPointEffect();
        }
    }

    public void OnDestroy()
    {
        if(Application.isPlaying == false)
            return;
            
        DestroyEffect();
    }

    void ShowPointEffect()
    {
        // Any earlier effect is destroyed first, so a waypoint holds one at most.
        if (_ShowEffect != null)
        {
            DestroyEffect();
        }

        _ShowEffect = EffectManager.Instance.CreateEffect(550158, Constants.AssetCacheType.AssetBundleCacheAutoDelete, transform.position);
    }

    public void DestroyEffect()
    {
        if (_ShowEffect == null)
            return;

        _ShowEffect.SelfDestroy();
        _ShowEffect = null;
    }

}
