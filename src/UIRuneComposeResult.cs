/*
 * A result popup for one of three flows: composing two runes, composing a platinum rune from a
 * single result, or crafting a scroll. Each Create overload builds the container and calls the
 * matching Setup. Setup stores the result (_rune or _scrollItemCode) first, because SetTexts,
 * SetResultItem and PlaySound read it. It then opens the popup, plays the particle and sound, and
 * shows either the rune widgets or the scroll widgets. Every button and the back input end in
 * OnClickOK, which closes the popup. CloseProccess also closes the separately created rune icon.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIRuneComposeResult : UIContainerBase
{
	#region UI  Component
	protected BTButton _btnBg;
	#region Effect
	protected PackedSprite _imgEffect;
	#endregion
	#region Compose Success
	protected PackedSprite _imgComposeSuccess;
	#endregion
	#region Compose Plat Card
	protected PackedSprite _imgComposePlatCard;
	#endregion
	#region Compose Light
	protected PackedSprite _imgComposeBigLight;
	protected PackedSprite _imgComposeSmallLight1;
	#endregion
	#region Rune Result
	protected PackedSprite _imgRuneSlotEffect;
	protected PackedSprite _imgRuneSlot;
	protected PackedSprite _imgGrade;
	
	protected UIButton _btnOK;
	protected SpriteText _txtOK;
	protected UIButton _btnMoveBag;
	protected SpriteText _txtMoveBag;
	#endregion
	#region Scroll Result
	protected UIButton _btnScrollOK;
	protected SpriteText _txtScrollOK;
	#endregion
	#region Common Text
	protected SpriteText _txtTitle;
	protected SpriteText _txtOptionValue;
	protected SpriteText _txtTitleResult;
	#endregion
	#region Common Particle
	protected UIParticleController _particle;
	#endregion
	#endregion

	#region Scroll
	protected PackedSprite _imgScrollSlotEffect;
	protected PackedSprite _imgScrollSlot;
	protected SimpleSprite _imgScroll;
	protected PackedSprite _imgScrollGrade;
	protected PackedSprite _imgScrollName;
	protected SpriteText _txtScrollName;
	#endregion

	/// <summary>
	/// Rune shown by the compose flows; it stays unset in the scroll flow.
	/// </summary>
	private Rune _rune;
	/// <summary>
	/// Rune icon created in SetChild with no parent and later reparented under _imgGrade. It is not
	/// a child of this container's hierarchy, so CloseProccess closes it itself.
	/// </summary>
	private UIRune _uiRune;
	/// <summary>
	/// Item code of the crafted scroll. SetResultItem reads it to look up grade and name, and
	/// OnClickMoveBag reads it to find the item in the inventory.
	/// </summary>
	private int _scrollItemCode;

	private Color _optionValueColor = new Color(0.02352941f, 1.0f, 0);

	private static readonly string _ComposeResultSeparator = "_composeResult";

	public static string GetDefaultName()
	{
		return "UIRuneComposeResult";
	}

	// 합성 결과 UI 생성
	public static UIRuneComposeResult Create(Rune useComposeRune, Rune resultRune)
	{
		UIRuneComposeResult uiContainer = Create<UIRuneComposeResult>(GetDefaultName(), 351172, false);

		uiContainer.Setup(useComposeRune, resultRune);

		return uiContainer;
	}
	public static UIRuneComposeResult Create(Rune resultRune)
	{
		UIRuneComposeResult uiContainer = Create<UIRuneComposeResult>(GetDefaultName(), 351172, false);

		uiContainer.Setup(resultRune);

		return uiContainer;
	}
	public static UIRuneComposeResult Create(int scrollItemCode, int scrollPathKey)
	{
		UIRuneComposeResult uiContainer = Create<UIRuneComposeResult>(GetDefaultName(), 351172, false);

		uiContainer.Setup(scrollItemCode, scrollPathKey);

		return uiContainer;
	}

	#region override
	protected override void CloseProccess()
	{
		base.CloseProccess();
		// The rune icon is closed before the container is destroyed, so it does not outlive the
		// popup.
		if(_uiRune != null)
		{
			_uiRune.Close();
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	// Input, Touch Block 형태 만들 때,
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}
	public override void OnInputBack()
	{
		// The back input behaves like the OK button: basic sound, then close.
		OnClickOK();
	}
	protected override void SetChild()
	{
		base.SetChild();

		// Find 
		_btnBg = FindChildComponent<BTButton>(transform, "_btnBg");
		_imgEffect = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgEffect");
		_imgComposeSuccess = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgComposeSuccess");
		_imgComposePlatCard = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgComposePlatCard");
		_imgComposeBigLight = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgComposeBigLight");
		_imgComposeSmallLight1 = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgComposeSmallLight1");
		_imgRuneSlotEffect = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgRuneSlotEffect");
		_imgRuneSlot = FindChildComponent<PackedSprite>(_imgRuneSlotEffect.transform, "_imgRuneSlot");
		_imgGrade = FindChildComponent<PackedSprite>(_imgRuneSlot.transform, "_imgGrade");

		// Button
		_btnOK = AddInputDelegate<UIButton>(_btnBg.transform, "_btnOK", OnClickOK);
		_txtOK = FindChildComponent<SpriteText>(_btnOK.transform, "_txtOK");
		_btnMoveBag = AddInputDelegate<UIButton>(_btnBg.transform, "_btnMoveBag", OnClickMoveBag);
		_txtMoveBag = FindChildComponent<SpriteText>(_btnMoveBag.transform, "_txtMoveBag");
		
		_btnScrollOK = AddInputDelegate<UIButton>(_btnBg.transform, "_btnScrollOK", OnClickScrollOK);
		_txtScrollOK = FindChildComponent<SpriteText>(_btnScrollOK.transform, "_txtScrollOK");

		// Text
		_txtTitle = FindChildComponent<SpriteText>(_btnBg.transform, "_txtTitle");
		_txtOptionValue = FindChildComponent<SpriteText>(_btnBg.transform, "_txtOptionValue");
		_txtTitleResult = FindChildComponent<SpriteText>(_btnBg.transform, "_txtTitleResult");
		_imgScrollName = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgScrollName");
		_txtScrollName = FindChildComponent<SpriteText>(_imgScrollName.transform, "_txtScrollName");

		// etc
		// Scroll
		_imgScrollSlotEffect = FindChildComponent<PackedSprite>(_btnBg.transform, "_imgScrollSlotEffect");
		_imgScrollSlot = FindChildComponent<PackedSprite>(_imgScrollSlotEffect.transform, "_imgScrollSlot");
		_imgScroll = FindChildComponent<SimpleSprite>(_imgScrollSlot.transform, "_imgScroll");
		_imgScrollGrade = FindChildComponent<PackedSprite>(_imgScrollSlot.transform, "_imgScrollGrade");

		// The icon is created here for every flow, the scroll flow included, where it is never set
		// up or shown.
		_uiRune = UIRune.Create(null, Vector2.zero, 1.0f);
	}
	
	// 합성
	public void Setup(Rune useComposeRune, Rune resultRune)
	{
		// The success banner uses the "ComposeSuccess" animation at 259 by 75. UpdateUVs applies
		// the new size after the animation change.
		_imgComposeSuccess.PlayAnim("ComposeSuccess");
		_imgComposeSuccess.width = 259.0f;
		_imgComposeSuccess.height = 75.0f;
		_imgComposeSuccess.UpdateUVs();

		// Title Setup
		if(useComposeRune != null && resultRune != null)
		{
			if(resultRune.GetTableInfo().GetRankType() == RuneConstant.RuneRank.SSS)
			{
				_txtTitleResult.Text = LocalizationUtil.GetMent(920266803);
			}
			else if(useComposeRune.GetTableInfo().GetRank() < resultRune.GetTableInfo().GetRank())
			{
				_txtTitleResult.Text = LocalizationUtil.GetMent(920266801);
			}
			else
			{
				_txtTitleResult.Text = LocalizationUtil.GetMent(920266802);
			}
		}

		// _rune must be set here, before SetTexts, SetResultItem and PlaySound, which all
		// dereference it.
		_rune = resultRune;

		SetTexts(RuneConstant.RuneOpenUIType.Compose);
		SetResultItem(RuneConstant.RuneOpenUIType.Compose);

		// Open
		Open();

		// Effect
		DisplayEffect(true);
		PlaySound(RuneConstant.RuneOpenUIType.Compose);

		// Setting UI Type
		_imgRuneSlotEffect.gameObject.SetActive(true);
		_imgScrollSlotEffect.gameObject.SetActive(false);

		_txtTitleResult.gameObject.SetActive(true);

		_btnOK.gameObject.SetActive(true);
		_btnMoveBag.gameObject.SetActive(false);
		_btnScrollOK.gameObject.SetActive(false);

		_imgScrollName.gameObject.SetActive(false);
		_txtScrollName.gameObject.SetActive(false);

		// Transform
		TransformEffect(transform);
	}
	
	// 합성 - 플래티넘 룬 합성
	public void Setup(Rune resultRune)
	{
		// Same layout as the two-rune compose, except the title is always the rank-up string
		// 920266801 and no comparison is made.
		_imgComposeSuccess.PlayAnim("ComposeSuccess");
		_imgComposeSuccess.width = 259.0f;
		_imgComposeSuccess.height = 75.0f;
		_imgComposeSuccess.UpdateUVs();
		
		_txtTitleResult.Text = LocalizationUtil.GetMent(920266801);

		_rune = resultRune;
		
		SetTexts(RuneConstant.RuneOpenUIType.Compose);
		SetResultItem(RuneConstant.RuneOpenUIType.Compose);
		
		// Open
		Open();
		
		// Effect
		DisplayEffect(true);
		PlaySound(RuneConstant.RuneOpenUIType.Compose);
		
		// Setting UI Type
		_imgRuneSlotEffect.gameObject.SetActive(true);
		_imgScrollSlotEffect.gameObject.SetActive(false);
		
		_txtTitleResult.gameObject.SetActive(true);
		
		_btnOK.gameObject.SetActive(true);
		_btnMoveBag.gameObject.SetActive(false);
		_btnScrollOK.gameObject.SetActive(false);
		
		_imgScrollName.gameObject.SetActive(false);
		_txtScrollName.gameObject.SetActive(false);
		
	}

	// 스크롤 제작
	public void Setup(int scrollItemCode, int scrollPathKey)
	{
		// The code is stored first, because SetResultItem builds an ItemTableInfo from it.
		_scrollItemCode = scrollItemCode;

		// Craft results use the "CraftSuccess" animation at 249 by 83 instead of the compose
		// banner.
		_imgComposeSuccess.PlayAnim("CraftSuccess");
		_imgComposeSuccess.width = 249.0f;
		_imgComposeSuccess.height = 83.0f;
		_imgComposeSuccess.UpdateUVs();

		SetTexts(RuneConstant.RuneOpenUIType.DesignCompose);
		SetResultItem(RuneConstant.RuneOpenUIType.DesignCompose);

		// Open
		Open();

		// The scroll picture is loaded from scrollPathKey at 100 by 100 after Open, and before the
		// effect and the layout switch.
		SetScroll(scrollPathKey);
		
		// Effect
		DisplayEffect(true);
		PlaySound(RuneConstant.RuneOpenUIType.DesignCompose);

		// Setting UI Type
		_imgRuneSlotEffect.gameObject.SetActive(false);
		_imgScrollSlotEffect.gameObject.SetActive(true);

		_txtTitleResult.gameObject.SetActive(false);

		_btnOK.gameObject.SetActive(false);
		_btnMoveBag.gameObject.SetActive(true);
		_btnScrollOK.gameObject.SetActive(true);

		_imgScrollName.gameObject.SetActive(true);
		_txtScrollName.gameObject.SetActive(true);
	}

	#region String Table
	private void SetTexts(RuneConstant.RuneOpenUIType runeOpenUIType)
	{
		switch (runeOpenUIType)
		{
		case RuneConstant.RuneOpenUIType.Compose:
		{
			_txtOK.Text = LocalizationUtil.GetMent(920266205);
			// The rune name becomes the title, and the option line is built as option text,
			// colour, " +", value.
			_txtTitle.Text = _rune.GetTableInfo().GetRuneName();

			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(_rune.GetTableInfo().GetOptionMent());
			sb.Append(_optionValueColor);
			sb.Append(" +");
			int optionValueType = _rune.GetTableInfo().GetOptionValueType();
			// Type 1 appends an integer value and type 2 a float with "%", so a value of 5 with
			// type 2 ends in "+5%". Any other type leaves the line ending in " +".
			if (optionValueType == 1)
			{
				int displayOptionValue = SingletonBase<RuneManager>.Instance.GetDisplayOptionValue<int>(_rune);
				sb.Append(displayOptionValue);
			}
			else if (optionValueType == 2)
			{
				float displayOptionValue = SingletonBase<RuneManager>.Instance.GetDisplayOptionValue<float>(_rune);
				sb.Append(displayOptionValue);
				sb.Append("%");
			}

			_txtOptionValue.Text = sb.ToString();

			_txtOK.gameObject.SetActive(true);
			_txtTitle.gameObject.SetActive(true);
			_txtOptionValue.gameObject.SetActive(true);
		}
			break;
		case RuneConstant.RuneOpenUIType.DesignCompose:
		{
			// The scroll flow only labels its two buttons and hides the compose texts, which it
			// does not use.
			_txtMoveBag.Text = LocalizationUtil.GetMent(920209202);
			_txtScrollOK.Text = LocalizationUtil.GetMent(920266205);

			_txtOK.gameObject.SetActive(false);
			_txtTitle.gameObject.SetActive(false);
			_txtOptionValue.gameObject.SetActive(false);
		}
			break;
		}
	}
	#endregion

	#region Icon
	private void SetResultItem(RuneConstant.RuneOpenUIType runeOpenUIType)
	{
		switch (runeOpenUIType)
		{
		case RuneConstant.RuneOpenUIType.Compose:
		{
			// Grade animations are indexed from zero, so a rank 1 rune plays animation 0 and a
			// rank 3 rune plays animation 2.
			_imgGrade.PlayAnim(_rune.GetTableInfo().GetRank() - 1);

			_uiRune.Setup(_rune, Vector2.one, false, false);
			// Setting transform.parent keeps the world position, which changes localPosition. The
			// local position is read before reparenting and written back after, so the icon keeps
			// its old local x and y under _imgGrade, with z set to -10.
			Vector3 localPosition = _uiRune.transform.localPosition;
			localPosition.z = -10;
			_uiRune.transform.parent = _imgGrade.transform;
			_uiRune.transform.localPosition = localPosition;
		}
			break;
		case RuneConstant.RuneOpenUIType.DesignCompose:
		{
			// The grade animation index and the name are both looked up from the stored
			// _scrollItemCode.
			ItemTableInfo itemTableInfo = new ItemTableInfo(_scrollItemCode);
			
			_imgScrollGrade.PlayAnim(itemTableInfo.GradeInt);
			
			_txtScrollName.Text = itemTableInfo.ItemName;
		}
			break;
		}
	}

	private void SetScroll(int scrollPathKey)
	{
		ChangeSimpleSprite(_imgScroll, scrollPathKey, 100, 100);
	}
	#endregion

	#region Sound
	private void PlaySound(RuneConstant.RuneOpenUIType runeOpenUIType)
	{
		switch (runeOpenUIType)
		{
		case RuneConstant.RuneOpenUIType.Compose:
		{
			RuneConstant.RuneRank runeRank = _rune.GetTableInfo().GetRankType();
			// Ranks below S play the normal sound, S and above the legend sound; crafted
			// scrolls always use the legend sound.
			if(runeRank < RuneConstant.RuneRank.S)
			{
				PlayUISound(UIConstants.UISound.effect_normal);
			}
			else
			{
				PlayUISound(UIConstants.UISound.effect_legend);
			}
		}
			break;
		case RuneConstant.RuneOpenUIType.DesignCompose:
		{
			PlayUISound(UIConstants.UISound.effect_legend);
		}
			break;
		}
	}
	#endregion
	#endregion

	#region Button Input
	/// <summary>
	/// Taps only. The click action plays here, and OnClickOK adds the basic sound and closes.
	/// </summary>
	protected void OnClickOK(ref POINTER_INFO ptr)
	{
		if(ptr.evt!=POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		PlayClickAction(ptr.targetObj.transform);
		
		OnClickOK();
	}
	/// <summary>
	/// The scroll flow's OK button runs the same path as the compose OK button.
	/// </summary>
	protected void OnClickScrollOK(ref POINTER_INFO ptr)
	{
		if(ptr.evt!=POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

		PlayClickAction(ptr.targetObj.transform);
		
		OnClickOK();
	}
	private void OnClickMoveBag(ref POINTER_INFO ptr)
	{
		if(ptr.evt!=POINTER_INFO.INPUT_EVENT.TAP)
			return;
		
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		
		// The lookup uses the current hero's sequence and the crafted scroll's item code.
		PlayClickAction(ptr.targetObj.transform);

		// Get first item serial
		ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _scrollItemCode);
		
		// If no such item is found, the tap only plays the click action and the popup stays open.
		// If it is found, the rune create shop is destroyed, the character state UI opens on that
		// item's serial, and this popup closes.
		if(item != null)
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIRuneCreateShop.GetDefaultName());
			
			// 상세정보
			UICharacterState.Create(item._ItemSerialCode);

			OnClickOK();
		}
	}

	private void OnClickOK()
	{
		PlayUISound(UIConstants.UISound.button_basic);
		
		Close();
	}
	#endregion

	#region Particle
	protected void DisplayEffect(bool isShow)
	{
		// The particle is created lazily on the first show and replayed on later shows. Hiding
		// only deactivates it, and hiding before it exists does nothing.
		if(isShow)
		{
			if(_particle == null)
			{
				CreateEffect();
			}
			
			_particle.gameObject.SetActive(true);
			_particle.Play();
		}
		else if(_particle != null)
		{
			_particle.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Create result effect
	/// </summary>
	protected void CreateEffect()
	{
		// The particle is created under this container at (0, 50, -10), unscaled and turned -90
		// degrees on Y. It is recorded in _UnloadPathKeyParticle with the same key it was created
		// from.
		if(_particle == null)
		{
			_particle = CreateChild<UIParticleController>(transform, 567734, "UIRuneComposeResultEffect", new Vector3(0, 50, -10));
			_UnloadPathKeyParticle.Add(_particle, 567734);
			
			_particle.transform.localScale = new Vector3(1, 1, 1);
			_particle.transform.localEulerAngles = new Vector3(0, -90.0f, 0);
			
			// The prefab must contain a child named "particle_flash_combine", or this line throws.
			// Writing renderer.material gives the renderer its own material instance, and a queue
			// of 30000 draws it after lower-queue materials.
			GameObject go = _particle.transform.FindChild("particle_flash_combine").gameObject;
			go.renderer.material.renderQueue = 30000;
		}
	}
	#endregion
}
