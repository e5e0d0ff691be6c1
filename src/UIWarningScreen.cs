/*
 * Full-screen warning overlay that pulses. Setup sizes the background sprite to the screen, stores
 * its base colour and marks it ready. Update then moves its alpha back and forth between
 * bloodAlphaMin and bloodAlphaMax.
 */
using UnityEngine;

public class UIWarningScreen : UIContainerBase
{
	float bloodAlphaMax = 255.0f;
	float bloodAlphaMin = 170.0f;
	float bloodAlphaHeartbeat = 150.0f;

	private SimpleSprite _imgBg;

	private bool _isInit = false;
	private Color _imgColor;
	private bool _reverse = true;
	/// <summary>
	/// Starts at the maximum with _reverse true, so the first pulse fades down from full alpha.
	/// </summary>
	private float _calTime = 255.0f;

	public static string GetDefaultName()
	{
		return "UIWarningScreen";
	}

	public static UIWarningScreen Create()
	{
		UIWarningScreen container = UIContainerBase.Create<UIWarningScreen>(GetDefaultName(), 351200);

		return container;
	}

	#region Base
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void _Start()
	{
		Setup();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();
		_imgBg = UIContainerRoot.FindChildComponent<SimpleSprite>(this.transform, "_imgBg");
	}
	#endregion

	public void Setup()
	{
		// Screen size is divided by the container's scale so that the sprite covers the whole
		// screen once it is scaled.
		float width = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth / transform.localScale.x;
		float height = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / transform.localScale.y;
		ChangeSimpleSprite(_imgBg, 99994, (int)width, (int)height);

		_imgColor = _imgBg.Color;
		_isInit = true;

		_imgBg.SetColor(new Color(_imgColor.r, _imgColor.g, _imgColor.b, 1f));
	}

	void Update()
	{
		if (_isInit)
		{
			// _calTime moves by 150 per second and alpha is _calTime / 255, so alpha swings
			// between about 0.67 and 1.0, and each half cycle of 85 units takes about 0.57
			// seconds.
			if (!_reverse)
			{
				_calTime += Time.deltaTime * bloodAlphaHeartbeat;
				if (_calTime > bloodAlphaMax)
				{
					_calTime = bloodAlphaMax;
					_reverse = true;
				}

				_imgBg.SetColor(new Color(_imgColor.r, _imgColor.g, _imgColor.b, _calTime / bloodAlphaMax));
			}
			else
			{
				_calTime -= Time.deltaTime * bloodAlphaHeartbeat;
				if (_calTime < bloodAlphaMin)
				{
					_calTime = bloodAlphaMin;
					_reverse = false;
				}

				_imgBg.SetColor(new Color(_imgColor.r, _imgColor.g, _imgColor.b, _calTime / bloodAlphaMax));
			}
		}
	}
}
