using UnityEngine;

/// <summary>
/// Screen overlay colour of a camera: StartFade moves it to a target colour over a time, and
/// SetScreenOverlayColor sets it at once. The colour is kept for whatever draws the overlay.
/// </summary>
public class CameraFade : MonoBehaviour
{
	public Color _screenOverlayColor = new Color(0f, 0f, 0f, 0f);
	public bool _fading { get; protected set; }

	protected Color _startColor;
	protected Color _targetColor;
	protected float _fadeDuration;
	protected float _fadeTime;

	public void SetScreenOverlayColor(Color color)
	{
		_screenOverlayColor = color;
		_fading = false;
	}

	public void StartFade(Color targetColor, float duration)
	{
		if (duration <= 0f)
		{
			SetScreenOverlayColor(targetColor);
			return;
		}

		_startColor = _screenOverlayColor;
		_targetColor = targetColor;
		_fadeDuration = duration;
		_fadeTime = 0f;
		_fading = true;
	}

	private void Update()
	{
		if (!_fading)
			return;

		_fadeTime += Time.deltaTime;
		_screenOverlayColor = Color.Lerp(_startColor, _targetColor, _fadeTime / _fadeDuration);
		if (_fadeTime >= _fadeDuration)
		{
			_fading = false;
		}
	}
}
