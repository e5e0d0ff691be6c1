/*
 * Drives two potion buttons: slot 0 for HP and slot 1 for MP. Setup loads each slot's carried
 * count, capped by a VIP limit, and its cooldown from the data table. Taps and the auto-use checks
 * in UseHpPosion and UseMpPosion reach ItemManager through UsePotion. UsingPotion lowers the count
 * and starts the cooldown, which Update advances each frame until the slot is usable again.
 * Refresh raises counts when the VIP cap grows, and the alarm methods toggle a glow effect built
 * on first use.
 */
using UnityEngine;

public class UIPotionSlot : UIContainerBase
{
	/// <summary>
	/// Holds per-slot state. _isUsable is false while cooling down, _calTime counts seconds since
	/// the last use, and _coolTime is the full cooldown.
	/// </summary>
	public class PotionSlot
	{
		public UIButton _btnPotion;
		public UIItem _uiItem;
		public UIProgressBar _barCoolTime;
		public UIParticleController _particle_glow;
		public float _coolTime;
		public float _calTime;
		public bool _isUsable;
		public int _potionCount;
		public int _maxCount;
	}

	protected const int _potionCount = 2;
	protected PotionSlot[] _potionSlot;

	public static string GetDefaultName()
	{
		return "UIPotionSlot";
	}

	public static UIPotionSlot Create()
	{
		var newCP = UIContainerBase.Create<UIPotionSlot>(GetDefaultName(), (int)DefaultResourceSeq.UIPotionSlot_Path);
		newCP.Setup();

		return newCP;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		// Exactly two slots are filled, HP then MP; other methods use index 0 for HP and 1 for MP.
		_potionSlot = new PotionSlot[_potionCount];
		_potionSlot[0] = new PotionSlot();
		_potionSlot[1] = new PotionSlot();

		_potionSlot[0]._btnPotion = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnPotionHp", OnClickPotionHp);
		_potionSlot[1]._btnPotion = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnPotionMp", OnClickPotionMp);

		for (int i = 0; i < _potionCount; i++)
		{
			_potionSlot[i]._uiItem = UIItem.Create(_potionSlot[i]._btnPotion.transform, Vector2.zero, 0.8f);
			_potionSlot[i]._barCoolTime = UIContainerRoot.FindChildComponent<UIProgressBar>(_potionSlot[i]._btnPotion.transform, "_barCoolTime");
		}
	}

	public void Setup()
	{
		int potionCount = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue(BenefitType.USE_POTION);
		// The per-slot cap comes from the use_potion column of the data table for the player's VIP
		// code.
		int maxCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "use_potion");

		for (int i = 0; i < _potionCount; i++)
		{
			_potionSlot[i]._maxCount = maxCount;

			// The MP potion's resource seq is taken as the HP one plus 1, so the two must be
			// adjacent.
			int seq = (int)DefaultResourceSeq.Use_HpPotion + i;
			var item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, seq);
			// The carried count is the owned amount capped by the VIP limit. For example, 12 owned
			// with a cap of 5 gives 5, and no item gives 0.
			if (item != null)
				_potionSlot[i]._potionCount = (item._Amount > maxCount) ? maxCount : item._Amount;
			else
				_potionSlot[i]._potionCount = 0;
			_potionSlot[i]._uiItem.SetData(seq, _potionSlot[i]._potionCount);

			_potionSlot[i]._isUsable = true;
			// The cooldown is read as an integer from the item's cooltime column and compared
			// against elapsed seconds in Update.
			_potionSlot[i]._coolTime = System.Convert.ToSingle((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(seq, "cooltime"));
			_potionSlot[i]._calTime = 0.0f;

			DisplayPotionEffect(i, false);
			SetCount(i);
		}

		SetAnchorPosition(transform, UIConstants.Anchor.Upper_Right);
	}

	void Update()
	{
		for (int i = 0; i < _potionCount; i++)
		{
			// Only cooling slots advance. The bar shows elapsed over full cooldown; for example, 4
			// s into a 10 s cooldown gives 0.4.
			if (!_potionSlot[i]._isUsable)
			{
				_potionSlot[i]._calTime += Time.deltaTime;
                _potionSlot[i]._barCoolTime.Value = _potionSlot[i]._calTime / _potionSlot[i]._coolTime;

				// When the cooldown ends, SetCount sets the bar to full or empty by the remaining
				// count, and the slot becomes usable.
				if (_potionSlot[i]._calTime >= _potionSlot[i]._coolTime)
				{
					SetCount(i);
					_potionSlot[i]._calTime = 0.0f;
					_potionSlot[i]._isUsable = true;
				}
			}
		}
	}

	protected void OnClickPotionHp(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			float currentHp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentHp;
			float maxHp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxHp;

			// HP is compared as truncated integers. So 99.7 of 100 HP still allows a potion, while
			// 100.0 of 100.4 counts as full and shows a notice.
			if ((int)currentHp < (int)maxHp)
			{
				SetSlot(0);
			}
			else
			{
				UINotice notice = UINotice.Create();
				notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
			}
		}
	}

	protected void OnClickPotionMp(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			float currentMp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentMp;
			float maxMp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxMp;

			if ((int)currentMp < (int)maxMp)
			{
				SetSlot(1);
			}
			else
			{
				UINotice notice = UINotice.Create();
				notice.ShowNotice(UINotice.NoticeMent.NotAvailable);
			}
		}
	}

	protected void SetSlot(int index)
	{
		Player hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;

		// A potion is tried only for a living hero, a usable slot and a count above zero.
		if (hero != null && !hero._IsDie && _potionSlot[index]._isUsable && _potionSlot[index]._potionCount > 0)
		{
			// Infinity, boss relay and boss raid always allow it. Field and daily dungeon allow it
			// only before the stage is complete, and any other scene does nothing.
			switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			{
				case SceneType.ModeInfinity:
				case SceneType.ModeBossRelay:
				case SceneType.BossRaid:
					UsePotion(index);
					break;

				case SceneType.Field:
				case SceneType.ModeDailyDungeon:
					MapControllerBase stage = MapControllerBase.GetStageController();
					if (stage._StageState != Constants.StageState.Complete)
					{
						UsePotion(index);
					}
					break;
			}
		}
	}

	protected void UsePotion(int index)
	{
		// Count and cooldown are not changed here; UsingPotion does that. On success, only
		// infinity and boss relay also record the use in their own counters.
		if (SingletonBase<ItemManager>.Instance.UsePotion(index))
		{
			switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			{
				case SceneType.ModeInfinity:
					if (index == 0)
					{
						SingletonGameObjectBase<ModeInfinityManager>.Instance._HpPotionCount++;
					}
					else
					{
						SingletonGameObjectBase<ModeInfinityManager>.Instance._MpPotionCount++;
					}
					break;

				case SceneType.ModeBossRelay:
					if (index == 0)
					{
						SingletonGameObjectBase<ModeBossRelayManager>.Instance._ServerLog._UsedHpPotion++;
					}
					else
					{
						SingletonGameObjectBase<ModeBossRelayManager>.Instance._ServerLog._UsedMpPotion++;
					}
					break;
			}
		}
	}

	public void UsingPotion(int index)
	{
		UIContainerRoot.PlayUISound(UIConstants.UISound.effect_potion);

		// Lowers the count by one without going below zero. It then empties the bar and marks the
		// slot as cooling, so Update starts filling it.
		_potionSlot[index]._potionCount = ((_potionSlot[index]._potionCount - 1) > 0) ? (_potionSlot[index]._potionCount - 1) : 0;
		_potionSlot[index]._uiItem.SetItemCount(_potionSlot[index]._potionCount);
		_potionSlot[index]._barCoolTime.Value = 0.0f;
		_potionSlot[index]._isUsable = false;
	}

	protected void SetCount(int index)
	{
		// A full bar means ready with stock. An empty bar means no potions left, including after a
		// cooldown that ends with none.
		if (_potionSlot[index]._potionCount > 0)
		{
			_potionSlot[index]._barCoolTime.Value = 1.0f;
		}
		else
		{
			_potionSlot[index]._barCoolTime.Value = 0.0f;
		}

		_potionSlot[index]._uiItem.SetItemCount(_potionSlot[index]._potionCount);
	}

	public override void Refresh()
	{
		// Acts only when the VIP cap has grown; a lower or equal cap leaves every slot as it is.
		int potionCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "use_potion");

		for (int i = 0; i < _potionCount; i++)
		{
			if (_potionSlot[i]._maxCount < potionCount)
			{
				// The count can rise by the cap increase, still limited by what is owned. For
				// example, 3 carried with the cap raised from 5 to 8 gives 6, and with 4 owned the
				// count becomes 4.
				int additionCount = _potionSlot[i]._potionCount + potionCount - _potionSlot[i]._maxCount;

				if (additionCount > 0)
				{
					int seq = (int)DefaultResourceSeq.Use_HpPotion + i;
					var item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, seq);
					if (item != null)
						_potionSlot[i]._potionCount = (item._Amount > additionCount) ? additionCount : item._Amount;
					else
						_potionSlot[i]._potionCount = 0;

					// Refreshed slots become usable at once, even if they were cooling down, and
					// their cap is raised.
					_potionSlot[i]._isUsable = true;

					_potionSlot[i]._maxCount = potionCount;
					SetCount(i);
				}
			}
		}
	}

	public void ShowHpPotionAlarm()
	{
		if (_potionSlot[0]._potionCount > 0)
		{
			DisplayPotionEffect(0, true);
		}
	}

	public void HideHpPotionAlarm()
	{
		DisplayPotionEffect(0, false);
	}

	public void ShowMpPotionAlarm()
	{
		if (_potionSlot[1]._potionCount > 0)
		{
			DisplayPotionEffect(1, true);
		}
	}

	public void HideMpPotionAlarm()
	{
		DisplayPotionEffect(1, false);
	}

	protected void DisplayPotionEffect(int index, bool isShow)
	{
		if (isShow)
		{
			// The effect is built on first show and reused afterwards. Hiding before it exists
			// does nothing.
			if (_potionSlot[index]._particle_glow == null)
				CreatePotionEffect(index);

			_potionSlot[index]._particle_glow.gameObject.SetActive(true);
			_potionSlot[index]._particle_glow.Play();
		}
		else
		{
			if (_potionSlot[index]._particle_glow != null)
			{
				_potionSlot[index]._particle_glow.gameObject.SetActive(false);
			}
		}
	}

	protected void CreatePotionEffect(int index)
	{
		if (_potionSlot[index]._particle_glow == null)
		{
			// Index 0 gets the HP effect and every other index gets the MP effect. Each is
			// recorded in _UnloadPathKeyParticle with its resource seq.
			switch (index)
			{
				case 0:
					_potionSlot[index]._particle_glow = UIContainerRoot.CreateChild<UIParticleController>(_potionSlot[index]._btnPotion.transform, (int)DefaultResourceSeq.UIPotionSlotEffectHp, "UIPotionSlotEffectHp", new Vector3(0, 0, -5));
					_UnloadPathKeyParticle.Add(_potionSlot[index]._particle_glow, (int)DefaultResourceSeq.UIPotionSlotEffectHp);
					break;

				case 1:
				default:
					_potionSlot[index]._particle_glow = UIContainerRoot.CreateChild<UIParticleController>(_potionSlot[index]._btnPotion.transform, (int)DefaultResourceSeq.UIPotionSlotEffectMp, "UIPotionSlotEffectMp", new Vector3(0, 0, -5));
					_UnloadPathKeyParticle.Add(_potionSlot[index]._particle_glow, (int)DefaultResourceSeq.UIPotionSlotEffectMp);
					break;
			}

			_potionSlot[index]._particle_glow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_potionSlot[index]._particle_glow.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
		}
	}

	public bool UsableHpPotion()
	{
		if (_potionSlot[0]._potionCount > 0 && _potionSlot[0]._isUsable)
			return true;

		return false;
	}

	public bool UsableMpPotion()
	{
		if (_potionSlot[1]._potionCount > 0 && _potionSlot[1]._isUsable)
			return true;

		return false;
	}

	public void UseHpPosion()
	{
		bool isUse = false;

		// Auto-use is allowed in infinity mode except in its Result, TimeOver, Death and GameOver
		// states. It is allowed in boss relay only while playing, in field and daily dungeon
		// before stage completion, and in boss raid only in Start or Progress. It is never allowed
		// in other scenes.
		switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
			case SceneType.ModeInfinity:
				switch (SingletonGameObjectBase<ModeInfinityManager>.Instance._CurStateType)
				{
					case ModeInfinityStateType.Result:
					case ModeInfinityStateType.TimeOver:
					case ModeInfinityStateType.Death:
					case ModeInfinityStateType.GameOver:
						break;

					default:
						isUse = true;
						break;
				}
				break;

			case SceneType.ModeBossRelay:
				if (SingletonGameObjectBase<ModeBossRelayManager>.Instance._State == ModeBossRelayManager.BossRelayState.Play)
				{
					isUse = true;
				}
				break;

			case SceneType.Field:
			case SceneType.ModeDailyDungeon:
				MapControllerBase stage = MapControllerBase.GetStageController();
				if (stage._StageState != Constants.StageState.Complete)
				{
					isUse = true;
				}
				break;

			case SceneType.BossRaid:
				switch (SingletonGameObjectBase<BossRaidManager>.Instance._CurStateType)
				{
					case BossRaidStateType.Start:
					case BossRaidStateType.Progress:
						isUse = true;
						break;
				}
				break;
		}

		// Unlike SetSlot, no hero-death, stock or cooldown check is made before UsePotion;
		// UsableHpPotion reports stock and cooldown.
		if (isUse)
		{
			float currentHp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentHp;
			float maxHp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxHp;

			float percent = currentHp / maxHp;

			// The HP potion is used at 35% or less: 350 of 1000 HP triggers it, 351 does not.
			if (percent <= 0.35f)
			{
				UsePotion(0);
			}
		}
	}

	public void UseMpPosion()
	{
		bool isUse = false;

		switch (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
			case SceneType.ModeInfinity:
				switch (SingletonGameObjectBase<ModeInfinityManager>.Instance._CurStateType)
				{
					case ModeInfinityStateType.Result:
					case ModeInfinityStateType.TimeOver:
					case ModeInfinityStateType.Death:
					case ModeInfinityStateType.GameOver:
						break;

					default:
						isUse = true;
						break;
				}
				break;

			case SceneType.ModeBossRelay:
				if (SingletonGameObjectBase<ModeBossRelayManager>.Instance._State == ModeBossRelayManager.BossRelayState.Play)
				{
					isUse = true;
				}
				break;

			case SceneType.Field:
			case SceneType.ModeDailyDungeon:
				MapControllerBase stage = MapControllerBase.GetStageController();
				if (stage._StageState != Constants.StageState.Complete)
				{
					isUse = true;
				}
				break;

			case SceneType.BossRaid:
				switch (SingletonGameObjectBase<BossRaidManager>.Instance._CurStateType)
				{
					case BossRaidStateType.Start:
					case BossRaidStateType.Progress:
						isUse = true;
						break;
				}
				break;
		}

		if (isUse)
		{
			float currentMp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._CurrentMp;
			float maxMp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxMp;

			float percent = currentMp / maxMp;

			// MP uses a strict 30% limit: 299 of 1000 triggers it, 300 does not. The scene checks
			// above match UseHpPosion.
			if (percent < 0.3f)
			{
				UsePotion(1);
			}
		}
	}
}
