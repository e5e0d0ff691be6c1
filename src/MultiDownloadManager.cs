using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads a list of files from one base URL (the CDN), one after another, reporting the
/// progress of every file (0..1) and the bytes loaded so far. Each file is handed over as soon as
/// it is complete; a file that fails is tried again, up to MaxTryCount times.
/// </summary>
public class MultiDownloadManager : SingletonGameObjectBase<MultiDownloadManager>
{
	private const int MaxTryCount = 3;

	public void StartDownload(string baseUrl, List<string> fileNames, List<float> fileSizes,
	                          Action<List<float>, List<float>> onProgressChanged,
	                          Action<byte[], int, string> onCompleted,
	                          Action onFinished)
	{
		StartCoroutine(Download(baseUrl, fileNames, fileSizes, onProgressChanged, onCompleted, onFinished));
	}

	private IEnumerator Download(string baseUrl, List<string> fileNames, List<float> fileSizes,
	                             Action<List<float>, List<float>> onProgressChanged,
	                             Action<byte[], int, string> onCompleted,
	                             Action onFinished)
	{
		List<float> progressList = new List<float>();
		List<float> sizeList = new List<float>();
		for (int i = 0; i < fileNames.Count; ++i)
		{
			progressList.Add(0f);
			sizeList.Add(0f);
		}

		for (int i = 0; i < fileNames.Count; ++i)
		{
			for (int tryCount = 1; tryCount <= MaxTryCount; ++tryCount)
			{
				WWW www = new WWW(baseUrl + fileNames[i]);
				while (!www.isDone)
				{
					progressList[i] = www.progress;
					sizeList[i] = www.progress * fileSizes[i];
					onProgressChanged(progressList, sizeList);
					yield return null;
				}

				if (string.IsNullOrEmpty(www.error))
				{
					progressList[i] = 1f;
					sizeList[i] = www.bytes.Length;
					onProgressChanged(progressList, sizeList);
					onCompleted(www.bytes, i, fileNames[i]);
					break;
				}

				Debug.LogError("MultiDownloadManager: " + fileNames[i] + " failed (" + www.error + "), try " + tryCount);
			}
		}

		onFinished();
	}
}
