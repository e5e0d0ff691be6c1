/*
 * A result popup that shows a pet before and after an upgrade or reinforce, or shows one pet alone
 * after a summon. Both Create overloads call Setup. The summon overload passes a null previous
 * pet, which selects the single-pet layout. Setup arranges the panels, title frame, sound and
 * names for the chosen case, fills the result icon, starts the result particle, and then opens the
 * popup with a transform effect. Confirm or the back input closes the popup and destroys the
 * container. A second particle effect is created on demand by DisplayDefaultEffect or
 * CreateDefaultEffect.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIPetUpgradePopup : UIContainerBase
{
	private PackedSprite _imgTitle;
	private UIPetIcon _uiPetIcon_prev;
	private UIPetIcon _uiPetIcon_next;
	private BTButton _bgPetInfo_Prev;
	private BTButton _bgPetInfo_Next;
	private PackedSprite _imgPetType_prev;
	private SpriteText _txtPetName_prev;
	private PackedSprite _imgPetType_next;
	private SpriteText _txtPetName_next;
	private PackedSprite _imgNext;
	private UIButton _btnConfirm;
	private UIParticleController _effect;
	private UIParticleController _particle;
	private SpriteText _txtTitle;

	public static UIPetUpgradePopup Create(PetInfo prevPetInfo, PetInfo resPetInfo, bool isReinforce)
	{
		UIPetUpgradePopup ui = Create<UIPetUpgradePopup>(GetDefaultName(), 351275, false, null);
		ui.Setup(prevPetInfo, resPetInfo, isReinforce);

		return ui;
	}

	public static UIPetUpgradePopup Create(PetInfo summonPetInfo)
	{
		UIPetUpgradePopup ui = Create<UIPetUpgradePopup>(GetDefaultName(), 351275, false, null);
		ui.Setup(summonPetInfo);

		return ui;
	}

	public static string GetDefaultName()
	{
		// unawake gameobject search를 위해 Create함수에서 이름을 하드코딩함. 이름 변경 시 수정할 것.
		string name = "UIPetUpgradePopup";
		return name;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		OnClickClose();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	private void OnClickClose(ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP_UP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			OnClickClose();
		}
	}
	
	private void OnClickClose()
	{
		// Confirm is the only close button, so its transform gets the click animation.
		UIContainerRoot.PlayClickAction(_btnConfirm.transform);
		UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		Close();
	}

	protected override void SetChild()
	{
		base.SetChild();

		Transform trPopup = UIContainerRoot.FindChildComponent<Transform>(transform, "_bgPopup");
		Transform trBgInfo = UIContainerRoot.FindChildComponent<Transform>(trPopup, "_tr");
		
		Transform trTitleBg = UIContainerRoot.FindChildComponent<Transform>(trBgInfo, "_imgTitleBg");
		_imgTitle = UIContainerRoot.FindChildComponent<PackedSprite>(trTitleBg, "_imgTitle");
		
		_bgPetInfo_Prev = UIContainerRoot.FindChildComponent<BTButton>(trBgInfo, "_bgPetInfo_Prev");
		_bgPetInfo_Next = UIContainerRoot.FindChildComponent<BTButton>(trBgInfo, "_bgPetInfo_Next");

		_imgPetType_prev = UIContainerRoot.FindChildComponent<PackedSprite>(_bgPetInfo_Prev.transform, "_imgPetType");
		_txtPetName_prev = UIContainerRoot.FindChildComponent<SpriteText>(_bgPetInfo_Prev.transform, "_txtPetName");
		
		_imgPetType_next = UIContainerRoot.FindChildComponent<PackedSprite>(_bgPetInfo_Next.transform, "_imgPetType");
		_txtPetName_next = UIContainerRoot.FindChildComponent<SpriteText>(_bgPetInfo_Next.transform, "_txtPetName");

		_uiPetIcon_prev = UIPetIcon.Create(_bgPetInfo_Prev.transform, new Vector2(0, 0), 1f);
		_uiPetIcon_next = UIPetIcon.Create(_bgPetInfo_Next.transform, new Vector2(0, 0), 1f);

		_imgNext = UIContainerRoot.FindChildComponent<PackedSprite>(trBgInfo, "_imgNext");
		_btnConfirm = UIContainerRoot.AddInputDelegate<UIButton>(trBgInfo, "_btnConfirm", OnClickClose);

		_txtTitle = UIContainerRoot.FindChildComponent<SpriteText>(trPopup, "_txtTitle");
	}

	/// <summary>
	/// Single-pet case: a null previous pet selects the summon layout.
	/// </summary>
	public void Setup(PetInfo resPetInfo)
	{
		Setup(null, resPetInfo, false);
	}

	public void Setup(PetInfo prevPetInfo, PetInfo resPetInfo, bool isReinforce)
	{
		if(prevPetInfo != null)
		{
			_bgPetInfo_Prev.gameObject.SetActive(true);
			_uiPetIcon_prev.SetData(prevPetInfo);

			// Moves the result panel to x = 150 so the previous panel and the arrow fit beside it.
			Vector3 vecPos = _bgPetInfo_Next.transform.localPosition;
			vecPos.x = 150f;
			_bgPetInfo_Next.transform.localPosition = vecPos;
			
			_imgNext.gameObject.SetActive(true);

			// Title frame 2 is used for reinforce and frame 1 for other upgrades, and each frame
			// gets its own width. The summon branch uses frame 0.
			_imgTitle.width = (isReinforce) ? 242f : 244f;
			_imgTitle.height = 75f;
			_imgTitle.SetFrame((isReinforce) ? 2 : 1);
			if(isReinforce)
			{
				UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);
			}

			// Pet type values start at 1, so type 1 maps to frame 0.
			_imgPetType_prev.SetFrame((int)prevPetInfo._petType - 1);
			_imgPetType_next.SetFrame((int)resPetInfo._petType - 1);

			_txtPetName_prev.Text = LocalizationUtil.FindName(prevPetInfo._petCode);
			_txtPetName_next.Text = LocalizationUtil.FindName(resPetInfo._petCode);

			if (isReinforce)
			{
				_txtTitle.Text = LocalizationUtil.GetMent(920105009);
			}
			else
			{
				_txtTitle.Text = LocalizationUtil.GetMent(920105007);
			}
		}
		else
		{
			_bgPetInfo_Prev.gameObject.SetActive(false);

			// With no previous pet, the result panel is centred at x = 0.
			Vector3 vecPos = _bgPetInfo_Next.transform.localPosition;
			vecPos.x = 0f;
			_bgPetInfo_Next.transform.localPosition = vecPos;
			
			_imgNext.gameObject.SetActive(false);

			_imgTitle.width = 353f;
			_imgTitle.height = 80f;
			_imgTitle.SetFrame(0);

			UIContainerRoot.PlayUISound(UIConstants.UISound.effect_normal);

			_txtTitle.Text = LocalizationUtil.GetMent(920105017);

			_imgPetType_next.SetFrame((int)resPetInfo._petType - 1);
			
			_txtPetName_next.Text = LocalizationUtil.FindName(resPetInfo._petCode);
		}

		// Runs in both branches, so the result icon always shows resPetInfo.
		_uiPetIcon_next.SetData(resPetInfo);

		// CreateEffect only builds and plays the particle on the first Setup, because a later call
		// finds _particle already set.
		CreateEffect();

		_btnConfirm.spriteText.Text = LocalizationUtil.GetMent(920800001);
		Open();
		UIContainerRoot.TransformEffect(transform);
	}

	public void DisplayDefaultEffect(bool isShow)
	{
		if(isShow)
		{
			// The effect is created lazily on the first show. Hiding only deactivates it and never
			// destroys it.
			if(_effect == null)
			{
				CreateDefaultEffect();
			}

			_effect.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
			_effect.gameObject.SetActive(true);
			_effect.Play();
		}
		else
		{
			if(_effect != null)
				_effect.gameObject.SetActive(false);
		}
	}

	public void CreateDefaultEffect()
	{
		if(_effect == null)
			_effect = UIContainerRoot.CreateChild<UIParticleController>(transform, 567712, "UIEquipUpgradeResultEffect", new Vector3(0f, 50f, -11f));

		if (_effect != null)
		{
			// Records the effect together with its resource id in _UnloadPathKeyParticle.
			_UnloadPathKeyParticle.Add(_effect, 567712);
		}
	}

	protected void CreateEffect()
	{
		if(_particle == null)
		{
			// Parented to the result pet icon so the particle plays over the new pet.
			_particle = UIContainerRoot.CreateChild<UIParticleController>(_uiPetIcon_next.transform, 567734, "UIRuneComposeResultEffect", new Vector3(0f, 0f, 43f));
			_particle.transform.localScale = new Vector3(1f, 1f, 1f);
			_particle.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
			_particle.gameObject.SetActive(true);
			_particle.Play();
		}
	}
}
