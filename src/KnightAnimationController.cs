/*
 * Loads the knight's animation clips by resource key and adds each one to the animation component
 * under the clip's own name. In village and character-select scenes only the first few keys are
 * loaded. In other scenes every key in the array is tried.
 */
using UnityEngine;
using Constants;

public class KnightAnimationController : AnimationControllerBase
{

	/// <summary>
	/// Resource keys in clip order; the loop index into this array is checked against the scene
	/// limit.
	/// </summary>
	int[]       animKey = new int[33] {
		1210000, 1210001, 1210002, 1210003, 1210004,
		1210005, 1210006, 1210007, 1210008, 1210009,
		1210010, 1210011, 1210012, 1210013, 1210014,
		1210015, 1210016, 1210017, 1210018, 1210019,
		1210020, 1210021, 1210022, 1210023, 1210024,
		1210025, 1210026, 1210027, 1210028, 1210029,
		1210030, 1210031, 1210032
	};

    readonly int DEFAULT_ANIM_COUNT = 5;


	public KnightAnimationController()
		:base()
	{

	}

	public override void Initialize(ObjectBase owner, string clipNamePrefix, string pathPrefix)
    {
        base.Initialize(owner, clipNamePrefix, pathPrefix);
    }
	
	public override void LoadAnimations(bool isStatue = false)
	{
        bool IsAtlasLoad = false;
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage
            || SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.CharacterSelect)
            IsAtlasLoad = true;

        // Example: in MyVillage with no clips yet, indices 0 to 4 load; with isStatue, only index
        // 0 loads. Outside those two scenes isStatue has no effect.
        int maxIndex = DEFAULT_ANIM_COUNT;
        if (isStatue)
            maxIndex = 1;

        AnimationClip clip = null;
		// Starts at the number of clips the component already holds, so a later call continues
		// from there. If that number already meets the limit, nothing loads.
		for(int i = base.animation.GetClipCount(); i < animKey.Length; ++i)
		{
            if (IsAtlasLoad && i >= maxIndex)
                break;

            clip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(animKey[i]) as AnimationClip;

            // A key that yields no clip is skipped and the remaining keys are still tried.
            if (clip == null)
            {
                continue;
            }

            base.animation.AddClip(clip, clip.name);
		}
	}
}
