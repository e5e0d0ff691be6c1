/*
 * Keeps one Thumbnail per URL and fills its texture either from a PNG already saved under the
 * persistent data path or by downloading the URL and then saving it there. Both coroutines wait
 * until the shared OBTARIX.WWW singleton reports it is not locked, call Download, read the
 * texture, call ReleaseLock, wait again for the lock to clear, and only then clear _www and call
 * completeAction. The loaded texture is stored on the Thumbnail, and GetThumbnail reads it from
 * there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class ThumbnailLoader : SingletonGameObjectBase<ThumbnailLoader>
{
	private Dictionary<string, Thumbnail> _ThumbnailDictionary = new Dictionary<string, Thumbnail>();

	public WWW _www { get; set; }

	public bool IsExistThumbnail(string url)
	{
		return this._ThumbnailDictionary.ContainsKey(url);
	}

	/// <summary>
	/// The dictionary entry is created on the first request and reused after that, but every call
	/// starts a new coroutine, so the same URL is fetched again each time.
	/// </summary>
	public void LoadThumbnail(string url, Action completeAction = null)
	{
		if (!this.IsExistThumbnail(url))
		{
			this._ThumbnailDictionary.Add(url, new Thumbnail(url));
		}
		if (this.IsAlreadyHasImage(this._ThumbnailDictionary[url]))
		{
			base.StartCoroutine(this.LoadLocalImage(this._ThumbnailDictionary[url], completeAction));
		}
		else
		{
			base.StartCoroutine(this.DownloadURL(url, this._ThumbnailDictionary[url], completeAction));
		}
	}

	public bool IsAlreadyHasImage(Thumbnail thumbNail)
	{
		FileInfo fileInfo = new FileInfo(thumbNail._localPath);
		return fileInfo.Exists;
	}

	/// <summary>
	/// Returns null for a URL never passed to LoadThumbnail, and also while its load has not
	/// finished yet.
	/// </summary>
	public Texture2D GetThumbnail(string url)
	{
		if (this.IsExistThumbnail(url))
		{
			return this._ThumbnailDictionary[url]._ThumbnailTexture;
		}
		return null;
	}

	private IEnumerator LoadLocalImage(Thumbnail thumbNail, Action completeAction)
	{
		while (SingletonGameObjectBase<OBTARIX.WWW>.Instance.IsLocked())
		{
			yield return null;
		}
		StringBuilder sb = new StringBuilder();
		sb.Append("file://");
		sb.Append(thumbNail._localPath);
		this._www = SingletonGameObjectBase<OBTARIX.WWW>.Instance.Download(sb.ToString());
		yield return this._www;
		// The texture is taken even when the request failed; only the save further on depends on
		// there being no error.
		thumbNail._ThumbnailTexture = this._www.texture;
		SingletonGameObjectBase<OBTARIX.WWW>.Instance.ReleaseLock();
		while (SingletonGameObjectBase<OBTARIX.WWW>.Instance.IsLocked())
		{
			yield return null;
		}
		this._www = null;
		if (completeAction != null)
		{
			completeAction();
		}
		yield break;
	}

	private IEnumerator DownloadURL(string url, Thumbnail thumbNail, Action completeAction)
	{
		while (SingletonGameObjectBase<OBTARIX.WWW>.Instance.IsLocked())
		{
			yield return null;
		}
		this._www = SingletonGameObjectBase<OBTARIX.WWW>.Instance.Download(url);
		yield return this._www;
		thumbNail._ThumbnailTexture = this._www.texture;
		if (string.IsNullOrEmpty(this._www.error))
		{
			this.SaveThumbnailImage(thumbNail);
		}
		SingletonGameObjectBase<OBTARIX.WWW>.Instance.ReleaseLock();
		while (SingletonGameObjectBase<OBTARIX.WWW>.Instance.IsLocked())
		{
			yield return null;
		}
		this._www = null;
		if (completeAction != null)
		{
			completeAction();
		}
		yield break;
	}

	/// <summary>
	/// Overwrites the file at _localPath, the same path IsAlreadyHasImage checks, so the next load
	/// reads from disk.
	/// </summary>
	public void SaveThumbnailImage(Thumbnail thumbNail)
	{
		byte[] bytes = thumbNail._ThumbnailTexture.EncodeToPNG();
		File.WriteAllBytes(thumbNail._localPath, bytes);
	}
}
