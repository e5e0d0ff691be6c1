/*
 * Draws a boss health gauge that splits the actor's HP into five bars shown one at a time, with a
 * trailing effect bar, an optional armor gauge and glow particles. Create reuses or builds one
 * shared container and calls Setup. Setup resets the state to five full bars and then calls
 * Refresh. Refresh turns CurrentHp/MaxHp into a value from 0 to 5, tweens or snaps the effect bar,
 * and then hands off to UpdateProgress and UpdateArmorProgress. UpdateProgress compares the whole
 * part of that value with _remainHealth to choose between a fill-only update and a bar change,
 * which recolors, renumbers and runs itself once more. The armor methods share the glow sprite and
 * the _isFillingAlphaAction flag.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Boss HpBar 실제 UI 처리
/// </summary>
public class UICtnHpBarBoss : UICtnHpBarBase
{
	// 프로젝트마다 바의 칸수가 다르다. Spine의 경우 5칸을 이용한다
	protected const int _healthbarCount = 5;

	// RemainHealth = 남은 체력(바(칸)의 갯수)
	protected int _remainHealth;

	// UI Anchor
	protected Transform _upperCenterContainer;

	// UI
	protected PackedSprite _imgBarBg;
	protected PackedSprite _imgNumber;
	protected PackedSprite _imgPrefix;
	protected UIProgressBar _barBossBg;
	protected UIProgressBar _barBossEffect;
	protected UIProgressBar _barBoss;
	protected SpriteText _txtBoss;

	protected UIParticleController _particle_glow_small;
	protected UIParticleController _particle_glow_big;

	/// <summary>
	/// Tween duration in seconds for the effect bar's drain in UpdateEffectBar.
	/// </summary>
	public float _gaugeDelay = 1.2f;           //HP바 이펙트 딜레이 타임

	/// <summary>
	/// The Gauge1 pair is used while 3 to 5 whole bars remain, Gauge2 for 1 or 2, and Gauge3 for 0;
	/// see the switch in UpdateProgress.
	/// </summary>
	public Color _Gauge1 = new Color(0.498f, 1f, 0f);              //HP바 색상
	public Color _Gauge1Effect = new Color(0.9608f, 1f, 0.2549f);  //HP바 이펙트 색상

	public Color _Gauge2 = new Color(1f, 0.8078f, 0f);             //HP바 색상
	public Color _Gauge2Effect = new Color(0.9608f, 1f, 0.2549f);  //HP바 이펙트 색상

	public Color _Gauge3 = new Color(1f, 0.2118f, 0.2118f);        //HP바 색상
	public Color _Gauge3Effect = new Color(0.9608f, 1f, 0.2549f);  //HP바 이펙트 색상

	/// <summary>
	/// Both values run from 0 to 5 and equal 5 times CurrentHp/MaxHp. The whole part counts full
	/// bars and the fraction is the fill of the visible bar.
	/// </summary>
	private float _targetProgress;              //HP 목표값
	private float _currentProgress;             //현재 HP 값

	/// <summary>
	/// Refresh sets it to the new progress and OnCompleteEffectBar sets it to _currentProgress.
	/// After a bar change, UpdateProgress tweens the effect bar toward its fraction.
	/// </summary>
	private float _effectTargetValue;           //Effect되어야되는 목표값 몬스터가 피해를 받는 순간 이펙트되어야되는 목표값이 저장.

	private ShakeSupporter _shakeSupporter;             //UI 흔드는 연산자

	protected Animation _gaugeAni;              // gauge에 붙어있는 애니메이션 컴포넌트
#region Armor
	protected PackedSprite _imgArmorBarBg;
	protected UIProgressBar _progressArmor;
	/// <summary>
	/// Starts at -1, so a first armor value of 0 does not match it and skip the tween.
	/// </summary>
	protected float _progressTargetVal = -1.0f;
	protected PackedSprite _imgArmorIcon;
	protected PackedSprite _imgArmorBarGlow;

	protected UIParticleController _uiParticle_armorFill;
	protected UIParticleController _uiParticle_armorBroken;

	/// <summary>
	/// True while SetArmorFilling's endless glow loop runs. It blocks restarting that loop until
	/// SetArmorFill clears it.
	/// </summary>
	bool _isFillingAlphaAction = false;
#endregion

	#region GET & CREATE
	public static string GetDefaultName()
	{
		return "UICtnHpBarBoss";
	}

	/// <summary>
	/// Returns null for a missing actor or for object code 0. Otherwise it reuses the container
	/// UIControlManager already holds under the default name, so only one boss bar exists, and
	/// re-runs Setup for the new actor.
	/// </summary>
	public static UICtnHpBarBoss Create(Actor actor)
	{
		if (actor == null) return null;
		if (actor._ObjectCode == 0) return null;

		UICtnHpBarBoss result = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UICtnHpBarBoss>(GetDefaultName());

		if (result == null)
		{
			result = UICtnHpBarBoss.Create<UICtnHpBarBoss>(GetDefaultName(), 351089, false );
		}
		result.Setup(actor);

		return result;
	}

	protected override void SetFixedVisible()
	{
		_isFixedVisible = true;
	}

	protected override void SetChild()
	{
		// Every later lookup searches under this anchor or under a child found from it, so the
		// anchor must be found first.
		_upperCenterContainer = this.transform.FindChild("_upperCenterContainer");

		_imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgBarBg");

		_imgNumber = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgNumber");
		_imgPrefix = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgPrefix");

		// These three lookups must run in this order because they are nested: the background bar
		// holds the effect bar, which holds the front boss bar.
		_barBossBg = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_barBossBg");
		_barBossEffect = UIContainerRoot.FindChildComponent<UIProgressBar>(_barBossBg.transform, "_barBossEffect");
		_barBoss = UIContainerRoot.FindChildComponent<UIProgressBar>(_barBossEffect.transform, "_barBoss");

		_txtBoss = UIContainerRoot.FindChildComponent<SpriteText>(_imgBarBg.transform, "_txtBoss");

		_gaugeAni = this._imgBarBg.GetComponent<Animation>();
		//Armor
		_imgArmorBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgArmorBarBg");
		_progressArmor = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgArmorBarBg.transform, "_progressArmor");
		_imgArmorIcon = UIContainerRoot.FindChildComponent<PackedSprite>(_imgArmorBarBg.transform, "_imgArmorIcon");
		_imgArmorBarGlow = UIContainerRoot.FindChildComponent<PackedSprite>(_imgArmorBarBg.transform, "_imgArmorBarBgGlow");
	}
	#endregion

	/// <summary>
	/// 보스 hp 게이지 설정
	/// </summary>
	public void Setup(Actor actor )
	{
		// Resets the gauge to five full bars in the first color before Refresh runs, so Refresh
		// measures any HP loss from a full start.
		SetVisibleOption();

		DisplayBigEffect(false);
		DisplaySmallEffect(false);
		
		UIContainerBase.SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
		//Position Anchor 설정

		_actor = actor;
		
		// With all three values at 5, Refresh treats any HP below max as damage. For example, 350
		// of 1000 gives 1.75: the effect bar drains, and UpdateProgress sees whole part 1 differ
		// from 5 and switches to Gauge2 with number 2.
		_targetProgress = _healthbarCount;

		_currentProgress = _healthbarCount;

		_remainHealth = _healthbarCount;
		
		_uiProgressBar = _barBoss;
		
		SetBossName();
			
		_imgNumber.PlayAnim(_remainHealth.ToString());
		// A reused bar may still show the last boss's red gauge with its number hidden.
		_imgNumber.gameObject.SetActive(true);
		_imgPrefix.gameObject.SetActive(true);
		_barBoss.SetColor(this._Gauge1);
		_barBossBg.SetColor(this._Gauge1);

		// Gauge = 100%
		_barBoss.Value = 1;
		_barBossEffect.Value = 1;
		_barBossBg.Value = 1;
		
		this.Refresh();
		this.Reposition();

		// Shake calls into this component, so Shake only works once Setup has run.
		_shakeSupporter = this.gameObject.AddComponent<ShakeSupporter>();

		_barBossEffect.SetColor(new Color(0.9608f, 1f, 0.2549f));
		// The armor glow stays hidden until an armor method shows it.
		SetVisibleArmorGlow(false);

	}
	private void SetVisibleArmorGlow( bool bVisible )
	{
		_imgArmorBarGlow.gameObject.SetActive( bVisible );
	}
	// 이 Container의 부모에게 UIContainerBase.LateUpdate를 부모의 ChildContainer List에 있는 모든 Container를 돌면서 호출해주고 있다.
	protected override void LateUpdate()
	{
	}

	public override void SetActor(Actor actor)
	{
		_actor = actor;
	}

	public override void Refresh()
	{
		// A missing or dead actor leaves the gauge as last drawn.
		if (_actor == null || _actor._IsDie)
		{
			return;
		}
		if (this.IsVisible == false)
		{
			this.IsVisible = true;
		}

		SetBossName();

		//보스 파괴수 체력바 수정
		//남은체력(칸) = (현재체력 / 전체체력) * 5칸
		_targetProgress = (_actor._CurrentHp / _actor._MaxHp) * _healthbarCount;
		// Equal or lower progress counts as damage: the effect bar tweens toward the new fraction
		// over _gaugeDelay, while UpdateProgress sets the front bar, which leaves a draining strip
		// behind it.
		if (_targetProgress <= _currentProgress)
		{
			UpdateEffectBar(_currentProgress, _targetProgress);
		}
		else
		{
			// On a heal there is no strip: the running tween is killed and both bars jump to the
			// fraction. For example, 2.4 rising to 3.7 sets both bars to 0.7.
			HOTween.Kill(_barBossEffect);
			
			int intValue = (int)Mathf.Clamp(_targetProgress, 0, 5);
			_barBoss.Value = _targetProgress - intValue;
			_barBossEffect.Value = _targetProgress - intValue;
		}
		// Both values are stored before UpdateProgress, which reads _currentProgress for the bar
		// split and _effectTargetValue for the effect tween after a bar change.
		_effectTargetValue = _targetProgress;
		_currentProgress = _targetProgress;
		UpdateProgress();
		// UpdateArmorProgress reads _actor.armor, so it relies on the actor check at the top.
		UpdateArmorProgress();
	}

	protected void SetBossName()
	{
		if (_actor == null)
		{
			return;
		}

		// Hard mode swaps in the hard_data_code name key. A positive default buff code puts the
		// buff's name and a space in front of the boss name.
		int easyCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_actor._ObjectCode, "easy_data_code");
		if(SingletonGameObjectBase<StageManager>.Instance._IsHardMode)
		{
			easyCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_actor._ObjectCode, "hard_data_code");
		}
		string bossName = LocalizationUtil.FindName(easyCode);
		_txtBoss.Text = bossName;

		if ( _actor._DefaultBuffCode > 0 )
		{
			string buffName = LocalizationUtil.FindName(_actor._DefaultBuffCode);
			_txtBoss.Text = buffName + " " + bossName;
		}
	}
	/// <summary>
	/// 퍼센트 계산 
	/// </summary>
	protected void CalculateProgress(float deltaTime)
	{

	}

	/// <summary>
	/// 퍼센트 UI 처리 
	/// </summary>
	protected void UpdateProgress()
	{
		// Whole bars left, taken from _currentProgress clamped to 0..5 and truncated.
		int intValue = (int)Mathf.Clamp(_currentProgress, 0, 5);
		// When the whole part is unchanged, only the visible bar's fill changes and the small
		// gauge animation plays.
		if (_remainHealth == intValue)
		{
			_gaugeAni.Play("gauge_boss_small");

			// At exactly 5.0 the fraction would be 0, so the full top bar is forced to 1.
			if ( _remainHealth == _healthbarCount )
			{
				_barBoss.Value = 1;
			}
			else
			{
				_barBoss.Value = Mathf.Min(1, _currentProgress - _remainHealth);
			}
		}
		else
		{
			// The whole part changed. A rise means a heal crossed a bar boundary.
			bool isIncreased = false;		//fills the bar. Number increased
			if (intValue > _remainHealth)
			{
				isIncreased = true;
			}
			_remainHealth = intValue;
			
			switch (_remainHealth)
			{
				case 0:
					_barBoss.SetColor(this._Gauge3);
					_barBossBg.SetColor(this._Gauge3);
					_barBossEffect.SetColor(this._Gauge3Effect);
					break;
				case 1:
				case 2:
					_barBoss.SetColor(this._Gauge2);
					_barBossBg.SetColor(this._Gauge2);
					_barBossEffect.SetColor(this._Gauge2Effect);
					break;
				case 3:
				case 4:
				case 5:
					_barBoss.SetColor(this._Gauge1);
					_barBossBg.SetColor(this._Gauge1);
					_barBossEffect.SetColor(this._Gauge1Effect);
					break;
				default:
					_barBoss.SetColor(this._Gauge1);
					_barBossBg.SetColor(this._Gauge1);
					_barBossEffect.SetColor(this._Gauge1Effect);
					break;
			}

			if (_remainHealth > 0)
			{
				_imgNumber.gameObject.SetActive(true);
				// The number counts the bar being drained from 1, so it is _remainHealth plus one,
				// capped at 5. For example, progress 2.8 shows 3, 4.9 shows 5 and 5.0 shows 5.
				// Below 1.0 the number and prefix are hidden.
				string barNumber = (_remainHealth == _healthbarCount) ? "5" : (_remainHealth + 1).ToString();
				_imgNumber.PlayAnim(barNumber);
				_imgPrefix.gameObject.SetActive(true);
			}
			else
			{
				_imgNumber.gameObject.SetActive(false);
				_imgPrefix.gameObject.SetActive(false);
			}

			_gaugeAni.Play("gauge_boss_big");

			_targetProgress = (_actor._CurrentHp / _actor._MaxHp) * _healthbarCount;

			// After a drop, both bars restart full and the effect bar drains from 1 to the
			// fraction of _effectTargetValue. For example, 3.2 falling to 2.6 sends the effect
			// tween to 0.6.
			if (isIncreased == false)
			{
				_barBoss.Value = 1;
				_barBossEffect.Value = 1;
				UpdateEffectBar(_currentProgress, _effectTargetValue);
			}
			else
			{
				HOTween.Kill(_barBossEffect);

				// A heal back to the top pins both progress values at 5, so the next Refresh
				// measures from full.
				if ( _remainHealth == _healthbarCount )
				{
					_barBoss.Value = 1;
					_barBossEffect.Value = 1;
					_targetProgress = _healthbarCount;
					_currentProgress = _healthbarCount;
				}
				else
				{
					intValue = (int)Mathf.Clamp(_targetProgress, 0, 5);
					_barBoss.Value = _targetProgress - intValue;
					_barBossEffect.Value = _targetProgress - intValue;
				}
				
				_effectTargetValue = _targetProgress;
			}

			// The repeat call always lands in the first branch, because _remainHealth now equals
			// the whole part of the unchanged _currentProgress. There it sets the front bar's
			// fill.
			UpdateProgress();
		}

		// Runs in both the outer and the repeat call.
		DisplaySmallEffect(true);
	}
	
	public void UpdateArmorProgress()
	{
		// A max armor of 0 or less hides the armor gauge.
		if( _actor.armor.Max <= 0f ) //방어도가 없으면
		{
			_imgArmorBarBg.gameObject.SetActive( false ); //방어게이지 감춤
			return;
		}
		_imgArmorBarBg.gameObject.SetActive( true );
		if( _progressTargetVal == _actor.armor.Cur )
		{
			return;
		}
		float TweenDurationTime;
		// Full armor uses a 0.3 s tween to 1; otherwise the tween runs 0.5 s to Cur/Max. For
		// example, 30 of 120 gives 0.25.
		if( _actor.armor.Cur == _actor.armor.Max )
		{
			TweenDurationTime = 0.3f;
			_progressTargetVal = 1f;
		}
		else
		{
			TweenDurationTime = 0.5f;
			_progressTargetVal = _actor.armor.Cur / _actor.armor.Max;
		}
		// Killing first keeps a single tween on the armor bar's Value.
		HOTween.Kill( _progressArmor );
		Tweener progressTween = HOTween.To( _progressArmor, TweenDurationTime, new TweenParms().Prop( "Value", _progressTargetVal ).Ease( EaseType.EaseOutExpo ) );
		_hotweenList.Add( progressTween );
	}
	public void SetArmorBroken()
	{
		if( _uiParticle_armorBroken == null)
		{
			// The particle is created once on the armor icon and reused after that.
			_uiParticle_armorBroken = CreateUIParticle(_imgArmorIcon.transform, 581002, "ArmorBroken", new Vector3(0f, 0f, -20f));
		}
		if( _uiParticle_armorBroken != null)
		{
			_uiParticle_armorBroken.Play();
		}

		// The glow must be active before PlayAlphaAction, which skips inactive sprites. A loop
		// count of 2 with yoyo fades the glow in and back out.
		SetVisibleArmorGlow( true );
		// The icon grows to 60 by 60 with frame 1; SetArmorFill restores 45 by 49 and frame 0.
		_imgArmorIcon.SetSize(60f, 60f);
		_imgArmorIcon.PlayAnim(1);
		PlayAlphaAction( _imgArmorBarGlow, 0f, 1f, 0.2f, 2 );
	}
	public void SetArmorFilling()
	{
		// Repeated calls do nothing while the loop is running.
		if( _isFillingAlphaAction )
		{
			return;
		}
		// HoTweenClear hides the glow, so it is shown again before PlayAlphaAction. A loop count
		// of -1 pulses the alpha between 0 and 0.5 until the tweens are killed.
		HoTweenClear();
		SetVisibleArmorGlow( true );
		PlayAlphaAction( _imgArmorBarGlow, 0f, 0.5f, 0.35f, -1 );
		_isFillingAlphaAction = true;
	}
	private void HoTweenClear()
	{
		// Also serves as the OnComplete of single-run alpha tweens, so finishing one kills the
		// tweens and hides the glow.
		KillHotwen();
		SetVisibleArmorGlow( false );
	}
	public void SetArmorFill()
	{
		if(_uiParticle_armorFill == null)
		{
			_uiParticle_armorFill = CreateUIParticle(_imgArmorIcon.transform, 581001, "ArmorFill", new Vector3(0f, 0f, -20f));
		}
		if(_uiParticle_armorFill != null)
		{
			_uiParticle_armorFill.Play();
		}

		// Clearing the flag lets the next SetArmorFilling start its loop again.
		_isFillingAlphaAction = false;
		_imgArmorIcon.SetSize(45f, 49f);
		_imgArmorIcon.PlayAnim(0);
		// Stops the filling loop, then plays a single 0.2 s fade-in that hides the glow when it
		// ends.
		HoTweenClear();
		SetVisibleArmorGlow( true );
		PlayAlphaAction( _imgArmorBarGlow, 0f, 1f, 0.2f, 1);
	}
	
	/// <summary>
	/// 퍼센트 이펙트 UI 처리
	/// </summary>
	protected void UpdateEffectBar(float curValue, float targetValue)
	{
		// Only one effect tween runs at a time. The new tween aims at the fraction of targetValue:
		// 2.6 gives 0.6, and 5.0 gives 0.
		HOTween.Kill(_barBossEffect);

		int intValue = (int)Mathf.Clamp(targetValue, 0, 5);

		//이펙트 게이지 조정
		Tweener tweener = HOTween.To(_barBossEffect, _gaugeDelay,
			new TweenParms().
				Prop("Value", targetValue - intValue).
				OnComplete(OnCompleteEffectBar));
		_hotweenList.Add(tweener);
	}

	/// <summary>
	/// HardMode에서 몬스터에게 대미지를 입은시 게이지의 변화 값이 Effect와 같이 변경지점에 이펙트가 일어나는 문제가 발생하여,
	/// Effect되는 시점에 Effect 목표지점의 값을 Current값으로 설정하여 이를 해결하기위함.
	/// </summary>
	protected void OnCompleteEffectBar()
	{
		_effectTargetValue = _currentProgress;
	}

	protected void Reposition()
	{
		// 스테이지에 따라 체력바 위치 하드코딩. 해상도 상관없이 캔버스상 절대 좌표
		float offsetY = 0;
		// Offsets by scene. Gold and powder daily dungeons use y -330 with an x shift of 18, and
		// material dungeons use y -431 with an x shift of 18. Other daily dungeon types keep 0 and
		// 0, and every other scene uses y -330 with no x shift.
		float offsetX = 0;
		if ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeDailyDungeon)
		{
			switch (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._dungeonType)
			{
				case ModeDailyDungeonConstants.DungeonType.Gold:
				case ModeDailyDungeonConstants.DungeonType.Powder:
					offsetY = -330f;
					offsetX = 18;
					break;
				case ModeDailyDungeonConstants.DungeonType.Material_1:
				case ModeDailyDungeonConstants.DungeonType.Material_2:
					offsetY = -431f;
					offsetX = 18;
					break;
			}
		}
		else
		{
			// 기본값
			offsetY = -330f;
		}

		// y is set outright, while x subtracts offsetX from the container's current x.
		_upperCenterContainer.transform.localPosition = new Vector3(_upperCenterContainer.transform.localPosition.x - offsetX,
			offsetY, _upperCenterContainer.transform.localPosition.z);
	}

	/// <summary>
	/// 체력바 진동
	/// </summary>
	public void Shake(float totalShakeTime, float maxShakeDelta, float shakeTick = 0.1f, ShakeSupporter.ShakeType shakeType = ShakeSupporter.ShakeType.Constant)
	{
		// Shakes along Y using the ShakeSupporter that Setup adds.
		_shakeSupporter.ShakeStart(totalShakeTime, maxShakeDelta, shakeTick, shakeType, ShakeSupporter.VerticalAxis.Y);
	}

	/// <summary>
	/// 보스게이지 광택 효과
	/// </summary>
	public void DisplayBigEffect(bool isShow)
	{
		// The particle is created on first show and only toggled after that. Hiding it before it
		// exists does nothing.
		if (isShow)
		{
			if (_particle_glow_big == null)
			{
				CreateBigEffect();
			}

			_particle_glow_big.gameObject.SetActive(true);
			_particle_glow_big.Play();
		}
		else
		{
			if (_particle_glow_big != null)
			{
				_particle_glow_big.gameObject.SetActive(false);
			}
		}
	}

	public void CreateBigEffect()
	{
		if (_particle_glow_big == null)
		{
			// Registered in _UnloadPathKeyParticle under the same number used to create it, then
			// given unit scale and a -180 Y rotation.
			_particle_glow_big = UIContainerRoot.CreateChild<UIParticleController>(_imgBarBg.transform, 567720, "UIHpBarBossBig", new Vector3(0.0f, -2.0f, -54.0f));
			
			if (_particle_glow_big != null)
			{
				_UnloadPathKeyParticle.Add(_particle_glow_big, 567720);
			}

			_particle_glow_big.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_particle_glow_big.transform.localEulerAngles = new Vector3(0.0f, -180.0f, 0.0f);
		}
	}

	/// <summary>
	/// 보스게이지 광택 효과
	/// </summary>
	public void DisplaySmallEffect(bool isShow)
	{
		if (isShow)
		{
			if (_particle_glow_small == null)
			{
				CreateSmallEffect();
			}

			_particle_glow_small.gameObject.SetActive(true);
			_particle_glow_small.Play();
		}
		else
		{
			if (_particle_glow_small != null)
			{
				_particle_glow_small.gameObject.SetActive(false);
			}
		}
	}

	public void CreateSmallEffect()
	{
		if (_particle_glow_small == null)
		{
			// Built like the big glow but under its own number and name.
			_particle_glow_small = UIContainerRoot.CreateChild<UIParticleController>(_imgBarBg.transform, 567721, "UIHpBarBossSmall", new Vector3(0.0f, -2.0f, -54.0f));

			if (_particle_glow_small != null)
			{
				_UnloadPathKeyParticle.Add(_particle_glow_small, 567721);
			}

			_particle_glow_small.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_particle_glow_small.transform.localEulerAngles = new Vector3(0.0f, -180.0f, 0.0f);
		}
	}

	/// <summary>
	/// Fades a sprite's alpha over white RGB. Null or inactive sprites are skipped.
	/// </summary>
	private void PlayAlphaAction(PackedSprite target, float startAlpha, float EndAlpha, float ActionSpeed, int loopCount = -1 )
	{
		if( target == null )
		{
			return;
		}
		if( target.gameObject.activeSelf == false )
		{
			return;
		}
		// A tween already on the sprite is restarted and then killed, so the new tween starts from
		// startAlpha.
		if (HOTween.IsTweening( target ) )
		{
			HOTween.Restart( target );
			HOTween.Kill( target );
		}

		var StartColor = new Color( 1f, 1f, 1f, startAlpha );
		var EndColor = new Color( 1f, 1f, 1f, EndAlpha );
		target.Color = StartColor;

		Tweener ArmorGlowAlphaTween = null;
		// loopCount 1 runs once and calls HoTweenClear at the end, hiding the glow. Any other
		// count runs yoyo loops, and -1 loops until killed.
		if( loopCount == 1 )
		{
			ArmorGlowAlphaTween = HOTween.To( target, ActionSpeed,
				new TweenParms().
					Prop( "Color", EndColor ).
					Ease( EaseType.Linear ).
					OnComplete(HoTweenClear) );
		}
		else
		{
			ArmorGlowAlphaTween = HOTween.To( target, ActionSpeed,
				new TweenParms().
					Prop( "Color", EndColor ).
					Ease( EaseType.Linear ).
					Loops( loopCount, LoopType.Yoyo ) );
		}
		_hotweenList.Add( ArmorGlowAlphaTween );
	}

	#region INSTANCE_DESTROY
	/// <summary>
	/// Destroys the shared container by name, so the next Create builds a fresh one.
	/// </summary>
	public static void Clear()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
	}

	#endregion
}
