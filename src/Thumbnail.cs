using System;
using System.Text;
using UnityEngine;

public class Thumbnail
{
	public Texture2D _ThumbnailTexture;

	public bool _bInit;

	public string _localPath = string.Empty;

	private string _fileName = string.Empty;

	public string _thumbnailName = string.Empty;

	public Thumbnail(string url)
	{
		this.Init(url);
	}

	public void Init(string url)
	{
		// The file name is everything after the last slash; the thumbnail name also drops the
		// extension, e.g. "a/b/pic.png" gives "pic.png" and "pic". A URL without a dot after its
		// last slash keeps the whole file name as the thumbnail name.
		int lastSlash = url.LastIndexOf("/");
		int nameEnd = url.LastIndexOf(".");
		if (nameEnd <= lastSlash)
		{
			nameEnd = url.Length;
		}
		this._fileName = url.Substring(lastSlash + 1);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.Append(Application.persistentDataPath);
		stringBuilder.Append("/");
		stringBuilder.Append(this._fileName);
		this._localPath = stringBuilder.ToString();
		this._thumbnailName = url.Substring(lastSlash + 1, nameEnd - lastSlash - 1);
		this._bInit = true;
	}
}
