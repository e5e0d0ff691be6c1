using System.Collections;
using UnityEngine;

/// <summary>
/// Root script of a level. On Start it runs StartSceneLoading as a coroutine; the subclass reports
/// its progress through LoadingProgress, and _loadingComplete turns true at the last part.
/// </summary>
public class SceneMainBase : MonoBehaviour
{
	public bool _loadingComplete = false;

	protected void Start()
	{
		_loadingComplete = false;
		StartCoroutine(StartSceneLoading());
	}

	protected virtual IEnumerator StartSceneLoading()
	{
		LoadingProgress(1, 1);
		yield break;
	}

	protected void LoadingProgress(int totalStep, int currentStep)
	{
		_loadingComplete = totalStep <= currentStep;
	}

	/// <summary>
	/// Clears what the level main holds when its scene is left.
	/// </summary>
	public virtual void Cleans()
	{
	}
}
