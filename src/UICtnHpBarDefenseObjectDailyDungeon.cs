/*
 * Draws a one-segment health gauge above a stage object and animates it when the object's HP
 * changes. Create builds one container for each object. SetChild finds the nested bar sprites, and
 * Setup resets the gauge to full before the first Refresh. Each Refresh turns the HP ratio into a
 * progress value and snaps the front bar to it. UpdateEffectBar then tweens the trailing effect
 * bar over _gaugeDelay seconds, and UpdateProgress plays the small or big gauge animation. Setup
 * must run first, because the other methods and the tween callback all share _currentProgress,
 * _effectTargetValue and _remainHealth.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UICtnHpBarDefenseObjectDailyDungeon : UICtnHpBarDefenseObjectBase
{
    /// <summary>
    /// Number of whole segments the HP ratio is scaled to. With 1, progress runs from 0.0 to 1.0
    /// and counts as one whole segment only at full HP.
    /// </summary>
    protected const int _healthbarCount = 1;

	public float _gaugeDelay = 1.2f;
	public Color _Gauge = new Color(127.0f/255.0f, 1.0f, 0.0f);
	public Color _GaugeEffect = new Color(245.0f/255.0f, 1.0f, 65.0f/255.0f);

    /// <summary>
    /// Whole segments left, taken from the truncated progress. UpdateProgress compares it with the
    /// new count to tell a change inside a segment from a segment crossing.
    /// </summary>
    protected int _remainHealth;
    
	protected Transform						_upperCenterContainer;

    protected PackedSprite                  _imgBarBg;
    
    protected UIProgressBar                 _barBg;
	protected UIProgressBar                 _barEffect;
	
    protected UIProgressBar                 _bar;

	protected UIParticleController			_particle_glow;
	
	private float	_targetProgress;
	private float	_currentProgress;
	/// <summary>
	/// Progress the effect bar is heading for. OnCompleteEffectBar resets it to _currentProgress
	/// once the tween ends.
	/// </summary>
	private float	_effectTargetValue;
	
    private ShakeSupporter					_shakeSupporter;

	protected Animation						_gaugeAni;

	public UICtnHpBarDefenseObjectDailyDungeon()
    {
    }
    
    public static string GetDefaultName()
    {
        return "UICtnHpBarDefenseObjectDailyDungeon";
    }

    public static UICtnHpBarDefenseObjectDailyDungeon Create(StageObjectBase obj)
    {
        if (obj == null)
            return null;

        if (obj._ObjectCode == 0)
            return null;

        // The unique code suffix gives each object its own container name.
        string name = GetDefaultName() + obj._UniqueCode;

        var uiCotainer = Create<UICtnHpBarDefenseObjectDailyDungeon>(name, 351284, false);

        uiCotainer.Setup(obj);

        return uiCotainer;
    }

    protected override void SetChild()
    {
        _upperCenterContainer = transform.FindChild("_upperCenterContainer");

        _imgBarBg = FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgBarBg");
        
        // Each lookup searches under the component found on the line before it, so the bars nest
        // as background, effect, front, and this order must be kept.
        _barBg = FindChildComponent<UIProgressBar>(_imgBarBg.transform, "_barBg");
		_barEffect = FindChildComponent<UIProgressBar>(_barBg.transform, "_barEffect");
		
		_bar = FindChildComponent<UIProgressBar>(_barEffect.transform, "_bar");

		_gaugeAni = _imgBarBg.GetComponent<Animation>();
	}

	public void Setup(StageObjectBase obj)
	{
		DisplayEffect(false);

        SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);
        
        _obj = obj;

        _targetProgress = 1.0f;
        _currentProgress = 1.0f;
    
        // Starts at one whole segment, so the first UpdateProgress at full HP sees no segment
        // change.
        _remainHealth = 1;
        
        _uiProgressBar = _bar;
        
        _bar.Value      = 1.0f;
		_barEffect.Value= 1.0f;
		_barBg.Value    = 1.0f;
        
        Refresh();
        
        Reposition();
        
        _shakeSupporter = gameObject.AddComponent< ShakeSupporter >();

		_bar.SetColor( _Gauge );
		_barEffect.SetColor( _GaugeEffect );
	}

    public override void Refresh()
    {
        if (_obj == null || _obj._IsDie) 
            return;

        if (!IsVisible)
            IsVisible = true;

        // Example: 60 of 100 HP gives 0.6.
        _targetProgress = _obj._CurrentHp / _obj._MaxHp * (float) _healthbarCount;
		
		// On a drop, the effect bar stays behind and tweens down. On a rise, that tween is killed
		// and both bars jump to the fraction left after removing whole segments.
		if( _targetProgress <= _currentProgress )
		{
			UpdateEffectBar(_currentProgress, _targetProgress);
		}
		else
		{
			HOTween.Kill(_barEffect);
			// At full HP the clamp gives 1, so both bars are set to 0 here. UpdateProgress then
			// sees a recovery and sets them back to 1.
			int count = (int)Mathf.Clamp(_targetProgress, 0, _healthbarCount);
			_bar.Value = _targetProgress - count;
			_barEffect.Value = _targetProgress - count;
		}
		// Both fields are set before UpdateProgress, which reads _currentProgress and, on a
		// segment crossing, tweens toward _effectTargetValue.
		_effectTargetValue = _targetProgress;
        _currentProgress = _targetProgress;
        UpdateProgress();
    }
       
    protected void UpdateProgress()
    {
        int count = (int)Mathf.Clamp(_currentProgress, 0, _healthbarCount);

        // Inside the same segment only the front bar moves. For example, with 0 segments left and
        // progress 0.6, it is set to 0.6.
        if (_remainHealth == count)
		{
			// 애니만 동작시킨다.
			_gaugeAni.Play("gauge_boss_small");
		
		    if(_remainHealth == _healthbarCount)
		    {
		        _bar.Value = 1.0f;
		    }
		    else
		    {
		        _bar.Value = Mathf.Min(1.0f, _currentProgress - _remainHealth);
		    }
		}
		else
		{
			// A rise in whole segments counts as a recovery and is shown at once. A fall flashes
			// the bars to full and then shrinks the effect bar.
			bool isRecover = false;
			
			if( count > _remainHealth )
			{
				isRecover = true;
			}
			
			_remainHealth = count;
			
			// 컬러세팅
			_bar.SetColor( _Gauge );
			_barEffect.SetColor( _GaugeEffect );
			
			_gaugeAni.Play("gauge_boss_big");
			
			_targetProgress = _obj._CurrentHp / _obj._MaxHp * (float) _healthbarCount;
			
			// 무조건 100%로 깜빡인뒤.
			if( isRecover == false ) 
			{
				// Trace for a drop from 1.0 to 0.6: count 0 differs from 1, so both bars jump to
				// 1. The effect bar then tweens to 0.6, and the recursive call below sets the
				// front bar to 0.6.
				_bar.Value = 1.0f;
				_barEffect.Value = 1.0f;
				
				// 서서히 줄여나간다.
				UpdateEffectBar(_currentProgress, _effectTargetValue );
			}
			else
			{
				// 회복일 경우는 바로 애니없이 표시 해주도록 한다.
				HOTween.Kill(_barEffect);
				if(_remainHealth == _healthbarCount)
				{
					_bar.Value = 1.0f;
					_barEffect.Value = 1.0f;
					
					_targetProgress = 1.0f;
					_currentProgress = 1.0f;
				}
				else
				{
					count = (int)Mathf.Clamp(_targetProgress, 0, _healthbarCount);
					_bar.Value = _targetProgress - count;
					_barEffect.Value = _targetProgress - count;
				}
				_effectTargetValue = _targetProgress;
			}
			// _remainHealth already equals the new count, so this call takes the same-segment
			// branch and sets the front bar's final value.
			UpdateProgress();
		}
		
		DisplayEffect(true);
    }
	
	protected void UpdateEffectBar(float curValue, float targetValue)
	{
		HOTween.Kill( _barEffect );
		
		// The tween target is the fraction left after removing whole segments, so a target of 1.0
		// tweens to 0 and 0.6 tweens to 0.6.
		int count = (int)Mathf.Clamp(targetValue, 0, _healthbarCount);
		
		Tweener tweener = HOTween.To(_barEffect, _gaugeDelay, new TweenParms().Prop("Value", targetValue - count).OnComplete(new TweenDelegate.TweenCallback(OnCompleteEffectBar)));
			
		_hotweenList.Add(tweener);
	}
	
	protected void OnCompleteEffectBar()
	{
		// Runs when the effect tween finishes, so a later segment crossing aims at the progress
		// reached by then.
		_effectTargetValue = _currentProgress;
	}

    protected void Reposition()
    {
        _upperCenterContainer.transform.localPosition = new Vector3(_upperCenterContainer.transform.localPosition.x, 0, _upperCenterContainer.transform.localPosition.z);
    }
    
    public void Shake(float totalShakeTime, float maxShakeDelta, float shakeTick = 0.1f, ShakeSupporter.ShakeType shakeType = ShakeSupporter.ShakeType.Constant)
    {
        // Shakes along the Y axis using the ShakeSupporter that Setup adds.
        _shakeSupporter.ShakeStart(totalShakeTime, maxShakeDelta, shakeTick, shakeType, ShakeSupporter.VerticalAxis.Y);
    }

	public void DisplayEffect( bool isShow )
	{
		if( isShow )
		{
			// The glow particle is created on first show. Hiding it before it exists does nothing.
			if( _particle_glow == null )
			{
				CreateEffect();
			}
			
			_particle_glow.gameObject.SetActive(true);
			_particle_glow.Play();
		}
		else
		{
			if( _particle_glow != null )
			{
				_particle_glow.gameObject.SetActive(false);
			}
		}
	}
	
	public void CreateEffect()
	{
		if (_particle_glow == null)
		{
			_particle_glow = UIContainerRoot.CreateChild< UIParticleController >(_imgBarBg.transform, 567746, "UIHpBarDefenseObject", new Vector3(-2.0f, 1.2f, -54.0f));
			
			// The particle is registered in _UnloadPathKeyParticle under the same key it was
			// created from.
			if (_particle_glow != null)
				_UnloadPathKeyParticle.Add(_particle_glow, 567746);
			
			_particle_glow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			_particle_glow.transform.localEulerAngles = new Vector3(0.0f, -180, 0.0f);
		}
	}
}
