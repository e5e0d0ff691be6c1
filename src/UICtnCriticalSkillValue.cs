/*
 * Shows a critical skill number, derived from the normal attack value. It finds its roots, text,
 * animations, shake component and background sprite by name. On setup it starts a Y-axis shake,
 * and each position update raises it 70 units. The background fade uses the base timers and the
 * digit fade uses its own, both started by string keys.
 */
using UnityEngine;
using UICommon;

public class UICtnCriticalSkillValue : UICtnNormalAtkValue
{	
	protected float _totalNumberRematinTime;
	protected float _curNumberRematinTime;
	
	protected PackedSprite _bg;
	protected Transform _numberRoot;
	
	protected Animation _numberAnimation;
	
	#region DefaultFunction
	protected ShakeSupporter _shakeSupporter;
	
	protected override void SetupProcess(int value, MoveType moveType, bool scale, bool shake)
	{
		base.SetupProcess(value, moveType, scale, shake);
		
		// Each setup starts a Descend-type shake on the Y axis.
		_shakeSupporter.ShakeStart(0.3f, 10f, 0.02f, ShakeSupporter.ShakeType.Descend, ShakeSupporter.VerticalAxis.Y);
	}
	
	protected override void UpdatePosition()
	{
		base.UpdatePosition();
		// Adds 70 world units upward after the base placement.
		transform.position += Vector3.up * 70f;
	}
	
	protected override void SetChild()
	{
		_defaultTrans	= GameUtil.FindTransformByName(transform, "DefaultRoot");
		_moveTrans		= GameUtil.FindTransformByName(transform, "MoveRoot");
		
		_txtCount	= GameUtil.FindTransformByName(transform, "TxtCount").GetComponent<SpriteText>();
		_numParentTrans	= GameUtil.FindTransformByName(transform, "Plane001");
		
		UICombatValueAniEvent[] aniEvents = transform.GetComponentsInChildren<UICombatValueAniEvent>();
		foreach(UICombatValueAniEvent aniEvent in aniEvents) {
			// Child animation-event components are pointed at this container.
			aniEvent.Init(this);
		}
		
		_animation = GameUtil.FindTransformByName(transform, "MoveRoot").GetComponent<Animation>();
		// Stopping and rewinding every clip to 0 makes the move animation start from its
		// beginning.
		_animation.Stop();
		foreach(AnimationState state in _animation) {
			state.time = 0f;
		}
		
		
		_numberAnimation = GameUtil.FindTransformByName(transform, "NumberRoot").GetComponent<Animation>();
		_shakeSupporter  = GameUtil.FindTransformByName(transform, "ShakeRoot").gameObject.GetComponent<ShakeSupporter>();
		
		// A `ShakeSupporter` is added when `ShakeRoot` has none, because `SetupProcess` uses it
		// unconditionally.
		if (_shakeSupporter == null) {
			_shakeSupporter = GameUtil.FindTransformByName(transform, "ShakeRoot").gameObject.AddComponent<ShakeSupporter>();
		}
		_bg = GameUtil.FindTransformByName(transform, "UIPackedSpriteCriBg").GetComponent<PackedSprite>();
		
		Init();
	}
	
	protected override void Setting(string value)
	{
		base.Setting(value);
		
		// Each new value resets both the background alpha and the digit alpha to 1.
		SetBGAlpha(1f);
		SetAlphas(1f);
	}
	
	protected override void AlphaManualUpdate()
	{
		if(_totalRematinTime > 0f && _curRematinTime > 0f) {
			// The background alpha is remaining over total. With 0.1 s total, it is 0.5 after 0.05
			// s.
			SetBGAlpha(1f * (Mathf.Max(0f, _curRematinTime) / _totalRematinTime));
			_curRematinTime -= Time.deltaTime;
		}
		
		if(_totalNumberRematinTime > 0f && _curNumberRematinTime > 0f) {
			SetAlphas(1f * (Mathf.Max(0f, _curNumberRematinTime) / _totalNumberRematinTime));
			_curNumberRematinTime -= Time.deltaTime;
		}
		else {
			// With no digit fade in progress, the digits are held at alpha 1.
			SetAlphas(1f);
		}
	}
	
	protected void SetBGAlpha(float alpha)
	{
		_bg.SetColor(new Color(_bg.Color.r, _bg.Color.g, _bg.Color.b, alpha));
	}
	
	public override void StartAlphaFadeOut(string str)
	{
		// "BG" and "bg" both start the 0.1 s background fade, and "font" starts the 0.066 s digit
		// fade. Unknown keys are ignored.
		if(str.ToLower() == "bg") {
			_curRematinTime = _totalRematinTime = 0.1f;
		}
		
		if(str.ToLower() == "font") {
			_curNumberRematinTime = _totalNumberRematinTime = 0.066f;
		}
	}
	
	#endregion
}
