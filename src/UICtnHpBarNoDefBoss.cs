/*
 * Drives one shared five-segment boss health gauge with a name label and a segment counter, and
 * changes its colour as HP falls through segments. Create reuses a container already registered
 * under the default name, so bosses that follow share one instance. Setup resets it to five full
 * segments before the first Refresh. Refresh scales the HP ratio to a value from 0 to 5, and
 * UpdateProgress compares its whole part with _remainHealth. Inside a segment only the front bar
 * moves. On a crossing the bar is recoloured, the counter updated and the flash replayed, with the
 * effect bar tweened by UpdateEffectBar. Clear destroys the shared container.
 */
using UnityEngine;
using OBTARIX;
using Holoville.HOTween;
using Holoville.HOTween.Core;

// 현재 보스 전용 HpBar 인 관계로 무조건 5단이다.
// 데이터 체계가 갖춰지지 않은 관계로 5라는 값을 매직 넘버롤 몇군데 박아뒀다. ( data code가 외우기 힘들것 같은 관계로 차달하였음 )
public class UICtnHpBarNoDefBoss : UICtnHpBarBase
{
    protected const int _healthbarCount = 5;

	public float _gaugeDelay = 1.2f;
	/// <summary>
	/// Colours by segments left: Gauge1 for 3 to 5, Gauge2 for 1 or 2, and Gauge3 when no whole
	/// segment is left. Each pair colours the front and background bars, plus the effect bar.
	/// </summary>
	public Color _Gauge1 = new Color(127.0f/255.0f, 1.0f, 0.0f);
	public Color _Gauge1Effect = new Color(245.0f/255.0f, 1.0f, 65.0f/255.0f);
	public Color _Gauge2 = new Color(1f, 206.0f/255.0f, 0.0f);
	public Color _Gauge2Effect = new Color(245.0f/255.0f, 1.0f, 65.0f/255.0f);
	public Color _Gauge3 = new Color(1f, 54.0f/255.0f, 54.0f/255.0f);
	public Color _Gauge3Effect = new Color(245.0f/255.0f, 1.0f, 65.0f/255.0f);

    /// <summary>
    /// Whole segments left, from 5 at full HP down to 0 in the last segment.
    /// </summary>
    protected int _remainHealth;
    
	protected Transform						_upperCenterContainer;

    protected PackedSprite                  _imgBarBg;
    protected PackedSprite                  _imgNumber;
	protected PackedSprite                  _imgPrefix;
	
    protected UIProgressBar                 _barBossBg;
	protected UIProgressBar                 _barBossEffect;
	
    protected UIProgressBar                 _barBoss;
	
	protected SpriteText                    _txtBoss;
	
	protected UIParticleController			_particle_glow_small;
	protected UIParticleController			_particle_glow_big;
	
	private float	_targetProgress;
	private float	_currentProgress;
	/// <summary>
	/// Progress the effect bar tweens toward. OnCompleteEffectBar resets it to _currentProgress
	/// when the tween ends.
	/// </summary>
	private float	_effectTargetValue;
	
    private ShakeSupporter					_shakeSupporter;

	protected Animation						_gaugeAni;

	public UICtnHpBarNoDefBoss()
    {
    }

    public static string GetDefaultName()
    {
        return "UICtnHpBarNoDefBoss";
    }

    public static UICtnHpBarNoDefBoss Create(Actor actor)
    {
        if (actor == null)
            return null;

        if (actor._ObjectCode == 0)
            return null;

        // A boss that follows gets the bar already registered under this name instead of a second
        // container.
        var uiCotainer = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer< UICtnHpBarNoDefBoss >(GetDefaultName());

        if (uiCotainer == null)
			uiCotainer = Create< UICtnHpBarNoDefBoss >(GetDefaultName(), 1255043, false);

        uiCotainer.Setup(actor);

        return uiCotainer;
    }

    protected override void SetFixedVisible()
    {
        _isFixedVisible = true;
    }

    protected override void SetChild()
    {
        _upperCenterContainer = transform.FindChild("_upperCenterContainer");

        _imgBarBg = FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgBarBg");
        
        _imgNumber = FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgNumber");
        _imgPrefix = FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgPrefix");
        
        // Each lookup searches under the component found on the line before it, so background,
        // effect and front bars must be found in this order.
        _barBossBg = FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_barBossBg");
		_barBossEffect = FindChildComponent<UIProgressBar>(_barBossBg.transform, "_barBossEffect");
		
		_barBoss = FindChildComponent<UIProgressBar>(_barBossEffect.transform, "_barBoss");
		
		_txtBoss = FindChildComponent<SpriteText>(_imgBarBg.transform, "_txtBoss");

		_gaugeAni = _imgBarBg.GetComponent<Animation>();
	}
	
	public void Setup(Actor actor)
	{
		SetVisibleOption();
		
		DisplaySmallEffect(false);
        SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);

        _actor = actor;
        
        // Starts at five whole segments, so the first Refresh at full HP sees no segment change.
        _targetProgress     = _healthbarCount;
        _currentProgress    = _healthbarCount;
    
        _remainHealth       = _healthbarCount;
        
        _uiProgressBar      = _barBoss;
        
        SetBossName();
        
        _imgNumber.PlayAnim(_remainHealth.ToString());
        // A reused bar may still show the last boss's red gauge with its number hidden.
        _imgNumber.gameObject.SetActive(true);
        _imgPrefix.gameObject.SetActive(true);
        _barBoss.SetColor( _Gauge1 );
        _barBossBg.SetColor( _Gauge1 );
        
        _barBoss.Value      = 1.0f;
		_barBossEffect.Value= 1.0f;
		_barBossBg.Value    = 1.0f;
        
        Refresh();
        
        Reposition();
        
        _shakeSupporter = gameObject.AddComponent< ShakeSupporter >();

		// This literal equals the Gauge1Effect default, but edits to that field do not reach it.
		_barBossEffect.SetColor( new Color(245.0f/255.0f, 1.0f, 65.0f/255.0f) );
	}
	
	/// <summary>
	/// Empty override, so the per-frame base LateUpdate does not run for this bar.
	/// </summary>
	protected override void LateUpdate()
	{
	}
	
    public override void Refresh()
    {
        if (_actor == null || _actor._IsDie) 
            return;
        if (!IsVisible)
            IsVisible = true;

        // The name is rebuilt on every HP update, so a mode or buff change shows on the next hit.
        SetBossName();

		// Example: 430 of 1000 HP gives 2.15, which is two whole segments plus 0.15 of the third.
		// A rise sets both bars to 0.15 at once, and a drop tweens the effect bar to 0.15.
		_targetProgress = _actor._CurrentHp / _actor._MaxHp * (float) _healthbarCount;
		
		if( _targetProgress <= _currentProgress )
		{
			UpdateEffectBar(_currentProgress, _targetProgress);
		}
		else
		{
			HOTween.Kill(_barBossEffect);
			int count = (int)Mathf.Clamp(_targetProgress, 0, _healthbarCount);
			_barBoss.Value = _targetProgress - count;
			_barBossEffect.Value = _targetProgress - count;
		}
		_effectTargetValue = _targetProgress;
        _currentProgress = _targetProgress;
        UpdateProgress();
    }
    
    protected void SetBossName()
    {
        if (_actor == null) 
            return;
        
        // Uses the easy name unless hard mode is on. A default buff puts its name in front.
        int name_code = (int)DataTable.Instance.GetData(_actor._ObjectCode, "easy_data_code");
        
        if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode == true)
            name_code = (int)DataTable.Instance.GetData(_actor._ObjectCode, "hard_data_code");
        
		string name = LocalizationUtil.FindName( name_code );
		
		_txtBoss.Text = name;
		
		if( _actor._DefaultBuffCode > 0 )
		{
			string buffPrefix = LocalizationUtil.FindName( _actor._DefaultBuffCode );
			
			_txtBoss.Text = buffPrefix + " " + name;
		}
    }

    protected void CalculateProgress(float deltaTime)
    {
    }
    
    protected void UpdateProgress()
    {
        int count = (int)Mathf.Clamp(_currentProgress, 0, _healthbarCount);

        // Same segment: the front bar shows the fraction above _remainHealth, and it is full only
        // at exactly 5.0.
        if (_remainHealth == count)
		{
			// 애니만 동작시킨다.
			_gaugeAni.Play("gauge_boss_small");
		
		    if(_remainHealth == _healthbarCount)
		    {
		        _barBoss.Value = 1.0f;
		    }
		    else
		    {
		        _barBoss.Value = Mathf.Min(1.0f, _currentProgress - _remainHealth);
		    }
		}
		else
		{
			// Trace for a drop from 5.0 to 4.6: count 4 differs from 5 and there is no recovery.
			// The colours stay Gauge1 and the counter shows 5. Both bars flash to 1, the effect
			// bar tweens to 0.6, and the recursive call sets the front bar to 0.6.
			bool isRecover = false;
			
			if( count > _remainHealth )
			{
				isRecover = true;
			}
			
			_remainHealth = count;
			
			// 컬러세팅
			switch( _remainHealth )
			{
			case 0:
				_barBoss.SetColor( _Gauge3 );
				_barBossBg.SetColor( _Gauge3 );
				_barBossEffect.SetColor( _Gauge3Effect );
				break;
			case 1:
			case 2:
				_barBoss.SetColor( _Gauge2 );
				_barBossBg.SetColor( _Gauge2 );
				_barBossEffect.SetColor( _Gauge2Effect );
				break;
			case 3:			
			case 4:			
			case 5:
				_barBoss.SetColor( _Gauge1 );
				_barBossBg.SetColor( _Gauge1 );
				_barBossEffect.SetColor( _Gauge1Effect );
				break;
			default:
				_barBoss.SetColor( _Gauge1 );
				_barBossBg.SetColor( _Gauge1 );
				_barBossEffect.SetColor( _Gauge1Effect );
				break;
			}
			
			if (_remainHealth > 0)
	        {
	            _imgNumber.gameObject.SetActive(true);
	            // The counter includes the partial segment, so 2.15 leaves 2 whole segments and
	            // shows 3. A value of 5 shows 5, since it is reached only at full HP.
	            _imgNumber.PlayAnim( _remainHealth == 5 ? "5" : ( _remainHealth + 1 ).ToString() );
	            _imgPrefix.gameObject.SetActive(true);
	        }
	        else
	        {
	            // In the last segment the counter and its prefix are hidden.
	            _imgNumber.gameObject.SetActive(false);
	            _imgPrefix.gameObject.SetActive(false);
	        }
			
			_gaugeAni.Play("gauge_boss_big");
				
			_targetProgress = _actor._CurrentHp / _actor._MaxHp * (float) _healthbarCount;
			
			// 무조건 100%로 깜빡인뒤.
			if( isRecover == false ) 
			{
				_barBoss.Value = 1.0f;
				_barBossEffect.Value = 1.0f;
				
				// 서서히 줄여나간다.
				UpdateEffectBar(_currentProgress, _effectTargetValue );
			}
			else
			{
				// 회복일 경우는 바로 애니없이 표시 해주도록 한다.
				HOTween.Kill(_barBossEffect);
				// Healing to full resets both progress fields to 5, so the next drop starts from a
				// full gauge.
				if(_remainHealth == _healthbarCount)
				{
					_barBoss.Value = 1.0f;
					_barBossEffect.Value = 1.0f;
					
					_targetProgress = 5.0f;
					_currentProgress = 5.0f;
				}
				else
				{
					count = (int)Mathf.Clamp(_targetProgress, 0, _healthbarCount);
					_barBoss.Value = _targetProgress - count;
					_barBossEffect.Value = _targetProgress - count;
				}
				_effectTargetValue = _targetProgress;
			}
			// _remainHealth now equals the count, so this call takes the same-segment branch and
			// sets the front bar.
			UpdateProgress();
		}
		
		DisplaySmallEffect(true);
    }

	private void HoTweenClear()
	{
		// Completion callback of a one-pass tween started by PlayAlphaAction.
		KillHotwen();
	}

	protected void UpdateEffectBar(float curValue, float targetValue)
	{
		HOTween.Kill( _barBossEffect );
		
		// The tween goes to the fraction above the whole segments, e.g. 4.6 tweens to 0.6.
		int count = (int)Mathf.Clamp(targetValue, 0, _healthbarCount);
		
		Tweener tweener = HOTween.To(_barBossEffect, _gaugeDelay, new TweenParms().Prop("Value", targetValue - count).OnComplete(new TweenDelegate.TweenCallback(OnCompleteEffectBar)));
			
		_hotweenList.Add(tweener);
	}
	
	protected void OnCompleteEffectBar()
	{
		_effectTargetValue = _currentProgress;
	}

    protected void Reposition()
    {
        float localPosY = 0;
		float localPosX = 0;
		
		// In the daily dungeon the offset depends on the dungeon type, and types not listed keep y
		// and the x shift at 0. Everywhere else y is -330 with no x shift.
		if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeDailyDungeon )
		{
			switch (SingletonGameObjectBase<ModeDailyDungeonManager>.Instance._dungeonType)
			{
				case ModeDailyDungeonConstants.DungeonType.Gold:
				case ModeDailyDungeonConstants.DungeonType.Powder:
            		localPosY = -330.0f;
					localPosX = 18.0f;
            	break;
            case ModeDailyDungeonConstants.DungeonType.Material_1:
            case ModeDailyDungeonConstants.DungeonType.Material_2:
           		localPosY = -431.0f;
				localPosX = 18.0f;
            	break;
			}
		}
		else
		{
			localPosY = -330.0f;
		}
		
		// Y is set outright, while x is shifted from its current value, so each call moves the bar
		// another localPosX toward negative x.
		_upperCenterContainer.transform.localPosition = new Vector3(_upperCenterContainer.transform.localPosition.x - localPosX, localPosY, _upperCenterContainer.transform.localPosition.z);
    }
    
    public void Shake(float totalShakeTime, float maxShakeDelta, float shakeTick = 0.1f, ShakeSupporter.ShakeType shakeType = ShakeSupporter.ShakeType.Constant)
    {
        // Shakes along the Y axis using the ShakeSupporter that Setup adds.
        _shakeSupporter.ShakeStart(totalShakeTime, maxShakeDelta, shakeTick, shakeType, ShakeSupporter.VerticalAxis.Y);
    }

	public void DisplaySmallEffect( bool isShow )
	{
		if( isShow )
		{
			// The small glow is created on first show. Hiding it before it exists does nothing.
			if( _particle_glow_small == null )
			{
				CreateSmallEffect();
			}
			
			_particle_glow_small.gameObject.SetActive(true);
			_particle_glow_small.Play();
		}
		else
		{
			if( _particle_glow_small != null )
			{
				_particle_glow_small.gameObject.SetActive(false);
			}
		}
	}
	
	public void CreateSmallEffect()
	{
		if (_particle_glow_small == null)
		{
			_particle_glow_small = UIContainerRoot.CreateChild< UIParticleController >(_imgBarBg.transform, 1255044, "UIHpBarBossSmall", new Vector3(0.0f, 1.0f, -54.0f));
			
			// The particle is registered in _UnloadPathKeyParticle under the same key it was
			// created from.
			if (_particle_glow_small != null)
				_UnloadPathKeyParticle.Add(_particle_glow_small, 1255044);
			
			_particle_glow_small.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_particle_glow_small.transform.localEulerAngles = new Vector3(0.0f, -180, 0.0f);
		}
	}
    
    private void PlayAlphaAction(PackedSprite target, float startAlpha, float EndAlpha, float ActionSpeed, int loopCount = -1)
    {
        if (target == null)
            return;

        if (target.gameObject.activeSelf == false)
            return;

        // A tween already running on the target is restarted and then killed, which puts the
        // target back at that tween's start values.
        if (HOTween.IsTweening(target))
        {
            HOTween.Restart(target);
            HOTween.Kill(target);
        }
        
        Color sColor = new Color(1.0f,1.0f,1.0f,startAlpha);
        Color eColor = new Color(1.0f,1.0f,1.0f,EndAlpha);
        // The colour starts as white at startAlpha and fades linearly to EndAlpha.
        target.Color = sColor;

        Tweener tweener = null;
        // A loopCount of 1 runs one pass and then clears the container's tweens through
        // HoTweenClear. Any other value yoyos, and the default -1 loops without end.
        if (loopCount == 1)
        {
            tweener = HOTween.To(target, ActionSpeed, new TweenParms().Prop("Color", eColor).Ease(EaseType.Linear).OnComplete(new TweenDelegate.TweenCallback(HoTweenClear)));
        }
        else
        {
            tweener = HOTween.To(target, ActionSpeed, new TweenParms().Prop("Color", eColor).Ease(EaseType.Linear).Loops(loopCount, LoopType.Yoyo));
        }
            
        _hotweenList.Add(tweener);
    }
	
	public static void Clear()
	{
		// Destroys the shared container by its default name, so the next Create builds a new one.
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer( GetDefaultName() );
	}
}
