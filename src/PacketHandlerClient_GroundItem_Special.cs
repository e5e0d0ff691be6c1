/*
 * Defines two special ground objects that differ in the animation prefix they set in Awake. Using
 * the healing ball shows a recovery notice, and in the infinity mode scene it also reports the
 * pickup to ModeInfinityManager.
 */
using UnityEngine;
using System.IO;
using OBTARIX;
using Constants;

public class Ball_Healing : SpecialObject
{
	public Ball_Healing()
	{
	}

    protected override void Awake()
    {
        base.Awake();

        _AnimationPrefix = "arena_buff_gauge_";
    }

	public override void Use()
	{
		UINotice kUINotice = UINotice.Create( false );
		kUINotice.ShowNotice (UINotice.NoticeMent.Recovery);

        // The manager call is made only when the current scene type is ModeInfinity.
        if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity )
        {
            ModeInfinityManager.Instance.GetHealBall();
        }
	}
}

public class Ball_Special : SpecialObject
{
    public Ball_Special()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        _AnimationPrefix = "arena_buff_special_";
    }
}
