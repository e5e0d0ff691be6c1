/*
 * Shows the outcome of evolving one equipment item. Create builds the popup from its resource and
 * passes the item before and after evolving to SetData. SetData opens it, plays a success sound
 * and fills the result icon, the name, the rank change, the main stat change and up to five option
 * lines, all written into fields that SetChild looks up. It then adds a particle effect on the
 * item icon, created only once. Closing by the done button or by back input ends in CloseProccess,
 * which updates the produced-item screen's alarm image if that screen exists and then destroys
 * this container.
 */
using System;
using UnityEngine;


public class UIEquipEvolveResultPopup : UIContainerBase
{
	// Start of Field ========================================
	SpriteText _txtItemName;
	UIText[] _txtOptions;
	UIText _txtRank;
	UIText _txtStatus;
	UIItem _uiItem;

	SpriteText _txtEvolveSuc;

	protected UIParticleController _particle;

	readonly int OPTION_MAX = 5;
	// End of Field ==========================================




	// Start of Constructor  =================================
	public UIEquipEvolveResultPopup()
		: base()
	{

	}
	#region 기본 함수 -------------------------
	static public string GetDefaultName()
	{
		return "UIEquipEvolveResultPopup";
	}
	static public UIEquipEvolveResultPopup Create(EquipmentItem old, EquipmentItem result)
	{
		UIEquipEvolveResultPopup newUI = UIContainerBase.Create<UIEquipEvolveResultPopup>(
			GetDefaultName(),
			ResourceLoadPool.ResPath.UIEquipEvolveResultPopup,
			false,
			null);

		newUI.SetData(old, result);

		return newUI;
	}



	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}


	protected override void _Awake()
	{

	}
	public override void OnInputBack()
	{
		Close();
	}
	protected override void SetChild()
	{
		base.SetChild();

		// Every part of the popup hangs under the _btnBg button's transform, so all later lookups
		// start from it.
		Transform trmPopup = FindChildComponent<BTButton>(this.transform, "_btnBg").transform;

		// Name, Rank, Type
		_txtItemName = FindChildComponent<SpriteText>(trmPopup, "_txtName");

		_txtRank = FindChildComponent<UIText>(trmPopup, "_txtRank");
		_txtStatus = FindChildComponent<UIText>(trmPopup, "_txtStatus");

		// Item - Temp
		Transform trmItem = FindChildComponent<Transform>(trmPopup, "_itemSlot");

		_uiItem = UIItem.Create(trmItem, Vector2.zero);

		// Options
		_txtOptions = new UIText[OPTION_MAX];

		Transform trmOptions = FindChildComponent<Transform>(trmPopup, "_groupOptions");
		for (int i = 0; i < _txtOptions.Length; i++)
		{
			_txtOptions[i] = FindChildComponent<UIText>(
				trmOptions, "_txtOption" + i);
		}

		SetInputDelegate<UIButton>(trmPopup, "_btnDone", OnClickClose);



		_txtEvolveSuc = FindChildComponent<SpriteText>(trmPopup.transform , "_txtEvolveSuc");
		_txtEvolveSuc.Text = LocalizationUtil.GetMent(920105007);
		// Moves the whole popup panel up by 56 units; because it uses +=, the shift adds to
		// wherever the panel already sits.
		trmPopup.transform.localPosition += new Vector3(0f, 56f, 0f);
		
		TransformEffect(this.transform);
	}
	protected override void CloseProccess()
	{
		// The produced-item screen is looked up by name rather than held. If it is not registered
		// the lookup yields null and its alarm image is left alone.
		UIPieceProducedItem producedItem = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPieceProducedItem>(UIPieceProducedItem.GetDefaultName());
		if (producedItem != null)
			producedItem.SetAlarmImg();

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	#endregion


	#region 확장 함수 -------------------------
	public void SetData(EquipmentItem old, EquipmentItem result)
	{
		// The popup is opened before the null check, so with a null old or result item it still
		// shows, but with its texts unfilled and with no sound or effect.
		Open();

		if (old == null || result == null)
			return;

		PlayUISound(UIConstants.UISound.effect_success);

		_uiItem.SetData(result);
		// Name, Rank, Type
		SetItem(old, result);
		// Options
		SetOption(result);

		CreateEffect();
	}
	private void SetItem(EquipmentItem old, EquipmentItem result)
	{
		// Name
		_txtItemName.SetColor(result._ItemTableInfo.GradeColor(true));
		_txtItemName.Text = result._ItemTableInfo.ItemName;

		// Rank
		_txtRank.Text = string.Format(
			"{0} → {1}"
			, old._ItemTableInfo.GetRank.Desc
			, result._ItemTableInfo.GetRank.Desc);

		// Status
		bool isWeapon = old._ItemTableInfo.StatusCode == ObjectStatusType.Weapon_AtkBasic;
		// Weapons are recognized by their main status code, and the same flag picks the label
		// text. A weapon line shows an offense range, e.g. label 10 ~ 20 → 15 ~ 25. Any other item
		// shows one defense value, e.g. label 30 → 42.
		int ment = isWeapon ? 920204101 : 920204103;
		if (isWeapon)
		{
			_txtStatus.Text = string.Format(
				"{0} {1} ~ {2} → {3} ~ {4}"
				, LocalizationUtil.GetMent(ment)
				, old._OffenseMin, old._OffenseMax
				, result._OffenseMin, result._OffenseMax);
		}
		else
		{
			_txtStatus.Text = string.Format(
				"{0} {1} → {2}"
				, LocalizationUtil.GetMent(ment)
				, old._Defense
				, result._Defense);
		}
	}
	private void SetOption(EquipmentItem item)
	{
		int id = 0;
		float value;
		EquipItemOption option;
		int optionCount = item._ItemTableInfo.OptionCount;
		for (int i = 0; i < _txtOptions.Length; i++)
		{
			id = item.GetOptionCode(i);
			// An option code of zero or less marks an unused option, so its line is hidden. Lines
			// keep their index, so a gap leaves a hidden line between shown ones.
			if (id <= 0)
			{
				_txtOptions[i].gameObject.SetActive(false);
				continue;
			}
			_txtOptions[i].gameObject.SetActive(true);

			option = new EquipItemOption(id);
			value = item.GetOptionValue(id);
			// 퍼센트일 경우 변환
			if (option.GetBuffValueType == 2)
				value *= 100f;

			// Options whose index is below the table's OptionCount take their grade color, and any
			// later option gets a fixed grey tag. E.g. with OptionCount 3, options 0 to 2 are
			// grade-colored and options 3 and 4 are grey. A value of buff type 2 has already been
			// scaled by 100 at this point, so 0.15 shows as 15.
			if (i < optionCount)
				_txtOptions[i].Text = string.Format(
					"{0}{1}"
					, GameUtil.OptionGradeColor(option.Grade, true)
					, GameUtil.InsertName(option.GetName, value.ToString()));
			else
				_txtOptions[i].Text = string.Format(
					"[#959595]{0}", GameUtil.InsertName(option.GetName, value.ToString()));
		}
	}
	#endregion ==============================

	#region 이벤트 함수 ============================
	void OnClickClose(ref POINTER_INFO ptr)
	{
		// Only a tap closes the popup; other pointer events on the done button are ignored.
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
			return;

		// All other pointer targets are released first, keeping only this touch, before the sound
		// plays and the popup closes.
		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		PlayUISound(UIConstants.UISound.button_basic);

		Close();
	}
	#endregion ------------------------------

	// Start of OLD ============================

	#region 이펙트 ------------------------------
	protected void CreateEffect()
	{
		// The effect is built only once per popup. A second SetData call finds the particle
		// already set and neither rebuilds nor replays it.
		if (_particle == null )
		{
			_particle = CreateChild<UIParticleController>(
				_uiItem.transform,
				ResourceLoadPool.ResPath.UIRuneComposeResultEffect,
				"UIRuneComposeResultEffect",
				new Vector3(0f, 0f, 20f));
			// The particle is recorded in _UnloadPathKeyParticle, keyed by the particle, together
			// with the resource path it was loaded from.
			_UnloadPathKeyParticle.Add(_particle, ResourceLoadPool.ResPath.UIRuneComposeResultEffect);
			_particle.transform.localScale = Vector3.one;
			_particle.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
			// renderqueue를 직접 넣었는데 머테리얼 파일 최대 값보다 높은 렌더큐를 설정하고 싶으면 스크립트를 추가해서 강제로 보정해주자.
			_particle.transform.FindChild("particle_flash_combine").renderer.material.renderQueue = 30000;
			_particle.gameObject.SetActive(true);
			_particle.Play();
		}
	}
	#endregion ==============================
	// End of OLD ==============================
	// End of Methods
}
