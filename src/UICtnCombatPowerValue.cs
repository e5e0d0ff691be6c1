/*
 * Reuses one container by name: Show finds or creates it and calls Setup, which sets the delta
 * text and marks and starts the timer. Update then counts the number over CountTime, holds it for
 * KeepTime, fades over FadeTime and closes. CloseProccess destroys the container, so the next Show
 * creates a new one.
 */
using UnityEngine;

/// <summary>
/// Shows the hero's combat power after it changed: the number counts from the old value to the new
/// one (at once when isDirect), with an up or down mark, then the box fades away. A new change while
/// it is up restarts it from the value shown.
/// </summary>
public class UICtnCombatPowerValue : UIContainerBase
{
	protected const float CountTime = 1f;
	protected const float KeepTime = 1.5f;
	protected const float FadeTime = 0.5f;

	protected SimpleSprite _imgBg;
	protected SpriteText _txtValue;
	protected SpriteText _txtDelta;
	protected SimpleSprite _imgUp;
	protected SimpleSprite _imgDown;

	protected int _oldValue;
	protected int _newValue;
	protected int _shownValue;
	protected float _elapsedTime;
	protected bool _isDirect;

	public static string GetDefaultName()
	{
		return "UICtnCombatPowerValue";
	}

	public static UICtnCombatPowerValue Show(int oldValue, int newValue, bool isDirect)
	{
		UICtnCombatPowerValue container = null;
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
			container = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UICtnCombatPowerValue;
		if (container == null)
			container = Create<UICtnCombatPowerValue>(GetDefaultName(), 980007);
		if (container == null)
			return null;

		// A change while the box is up counts on from the number shown.
		if (container._isOpened)
			oldValue = container._shownValue;
		container.Setup(oldValue, newValue, isDirect);
		return container;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	protected override void SetChild()
	{
		base.SetChild();

		_imgBg = UIContainerRoot.FindChildComponent<SimpleSprite>(transform, "_imgBg");
		_txtValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtValue");
		_txtDelta = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtDelta");
		_imgUp = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgUp");
		_imgDown = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgBg.transform, "_imgDown");
	}

	public void Setup(int oldValue, int newValue, bool isDirect)
	{
		// Restarts the timer so that a repeat Show replays the count, hold and fade from the
		// start.
		_oldValue = oldValue;
		_newValue = newValue;
		_isDirect = isDirect;
		_elapsedTime = 0f;

		int delta = newValue - oldValue;
		_imgUp.gameObject.SetActive(delta > 0);
		_imgDown.gameObject.SetActive(delta < 0);
		// A negative delta already carries its minus sign from ToString; zero shows "0" with
		// neither mark.
		_txtDelta.Text = (delta > 0 ? "+" : "") + delta.ToString();

		SetAlpha(1f);
		SetValue(isDirect ? newValue : oldValue);
		Open();
	}

	protected void SetValue(int value)
	{
		_shownValue = value;
		_txtValue.Text = value.ToString();
	}

	protected void SetAlpha(float alpha)
	{
		// Keeps each part's colour and sets only alpha; the up and down marks are not among the
		// parts faded.
		_imgBg.SetColor(new Color(_imgBg.Color.r, _imgBg.Color.g, _imgBg.Color.b, alpha));
		_txtValue.SetColor(new Color(_txtValue.Color.r, _txtValue.Color.g, _txtValue.Color.b, alpha));
		_txtDelta.SetColor(new Color(_txtDelta.Color.r, _txtDelta.Color.g, _txtDelta.Color.b, alpha));
	}

	protected void Update()
	{
		if (!_isOpened)
			return;

		_elapsedTime += Time.deltaTime;

		if (!_isDirect)
		{
			// E.g. from 1000 to 1200: at 0.5 s the rate is 0.5 and 1100 shows; from 1 s on, the
			// rate stays 1 and 1200 shows.
			float rate = Mathf.Clamp01(_elapsedTime / CountTime);
			SetValue(_oldValue + Mathf.RoundToInt((_newValue - _oldValue) * rate));
		}

		// Fading starts at CountTime + KeepTime, 2.5 s after Setup.
		float fadeStart = CountTime + KeepTime;
		if (_elapsedTime > fadeStart)
			SetAlpha(Mathf.Clamp01(1f - (_elapsedTime - fadeStart) / FadeTime));

		// At 3 s in all, the box closes.
		if (_elapsedTime >= fadeStart + FadeTime)
			Close();
	}
}
