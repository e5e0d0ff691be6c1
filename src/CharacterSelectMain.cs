/*
 * Holds two scene components. One sizes a background texture to the screen width while keeping its
 * aspect ratio. The other reports loading progress over three frames and releases
 * CharacterSelector on cleanup.
 */
using UnityEngine;
using System.Collections;

public class BackgroundTextureMaximizer : MonoBehaviour
{
	public	Texture	_backgroundTexture;
	public	Vector2	_textureSize;
	GUITexture	_guiTexture;
	
	void	Awake()
	{
		if( _backgroundTexture != null )
		{
			// Example: a size of 1024x512 gives a ratio of 2. On a 1280-wide screen it becomes
			// 1280x640, and the inset is centred as (-640, -320, 1280, 640).
			float ratio = _textureSize.x / _textureSize.y;
			_textureSize.x = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth;
			_textureSize.y = _textureSize.x / ratio;
			
			gameObject.transform.position = new Vector3(0.5f, 0.5f, 0.5f);
			_guiTexture = gameObject.AddComponent<GUITexture>();
			_guiTexture.texture = _backgroundTexture;
			_guiTexture.pixelInset = new Rect(_textureSize.x * -0.5f, _textureSize.y * -0.5f, _textureSize.x, _textureSize.y);
		}
	}
}



public class CharacterSelectMain : SceneMainBase 
{
	protected	override	IEnumerator	StartSceneLoading()
	{
		int		totalStep = 3;
		int		currentStep = 0;
		yield return new WaitForEndOfFrame();
		LoadingProgress(totalStep, ++currentStep);
		yield return new WaitForEndOfFrame();
		LoadingProgress(totalStep, ++currentStep);
		yield return new WaitForEndOfFrame();
		LoadingProgress(totalStep, ++currentStep);
	}
	
	public	override	void	Cleans()
	{	
		SingletonGameObjectBase<CharacterSelector>.Instance.Release();
	}
}
