using System;
using UnityEngine;

/// <summary>
/// Base of the numbers that float over the field (damage, heals, MP, gold, exp). Create builds the
/// container of the type asked for; the number then follows its object (or stays at its spawn point),
/// rises by _linearHeight over its life when it moves linearly, fades and destroys itself. Numbers
/// that move by animation (attack values) are driven by their prefab's animation instead.
/// </summary>
public class UICtnCombatValueBase : UIContainerBase
{
	public enum UIType
	{
		NormalAtk,
		CriticalAtk,
		SkillAtk,
		CriticalSkill,
		Damage,
		Recovery,
		MPRecovery,
		Gold,
		Exp,
	}

	public enum MoveType
	{
		None,
		Linear,
		Animation,
	}

	public enum PositionType
	{
		None,
		ObjectTrace,
		SpawnPosition,
	}

	/// <summary>
	/// Numbers on screen now, and the most that may be; Create makes none past the limit.
	/// </summary>
	public static int _CurShowCount = 0;
	public static int _MaxShowCount = 30;
	protected static int _createdCount = 0;

	// The part of the life, at its end, over which a linear number fades out.
	protected const float FadeOutRate = 0.3f;

	protected Transform _defaultTrans;
	protected Transform _moveTrans;
	protected Transform _animationTrans;
	protected Transform _numParentTrans;
	protected Transform _scaleTrans;
	protected SpriteText _txtCount;

	protected float _linearHeight;
	protected bool _isCiphersReplace;

	protected MoveType _moveType;
	protected PositionType _positionType;
	protected ObjectBase _object;
	protected Vector3? _offset;
	protected Vector3? _spawnPosition;
	protected Vector3 _lastWorldPosition;
	protected float _lifeTime;
	protected float _elapsedTime;
	protected float _pixelDelta;
	protected bool _isDestroyed;

	public static UICtnCombatValueBase Create(UIType uiType, float lifeTime, Vector3 spawnPosition, int value, MoveType moveType, float pixelDelta = 0f)
	{
		return Create(uiType, lifeTime, null, null, spawnPosition, value, moveType, pixelDelta, false, false);
	}

	public static UICtnCombatValueBase Create(CombalValueShow.ShowInfo info)
	{
		if (info == null)
			return null;

		return Create(info._UIType, info._LifeTime, info._Object, info._Offset, info._SpawnPosition, info._Value, info._MoveType, info._PixelDelta, info._Scale, info._Shake);
	}

	public static UICtnCombatValueBase Create(UIType uiType, float lifeTime, ObjectBase obj, Vector3? offSet, Vector3? spawnPosition,
		int value, MoveType moveType, float pixelDelta, bool scale, bool shake)
	{
		if (_CurShowCount >= _MaxShowCount)
			return null;

		UICtnCombatValueBase container = CreateContainer(uiType);
		if (container == null)
			return null;

		_CurShowCount++;
		container.Setup(lifeTime, obj, offSet, spawnPosition, value, moveType, pixelDelta, scale, shake);
		return container;
	}

	protected static UICtnCombatValueBase CreateContainer(UIType uiType)
	{
		// Each number is its own container, so each gets a name of its own.
		string name = uiType.ToString() + "_" + (_createdCount++).ToString();
		switch (uiType)
		{
			case UIType.NormalAtk:
				return Create<UICtnNormalAtkValue>("UICtnNormalAtkValue_" + name, 351930);
			case UIType.CriticalAtk:
				return Create<UICtnCriticalAtkValue>("UICtnCriticalAtkValue_" + name, 351931);
			case UIType.SkillAtk:
				return Create<UICtnSkillAtkValue>("UICtnSkillAtkValue_" + name, 351932);
			case UIType.CriticalSkill:
				return Create<UICtnCriticalSkillValue>("UICtnCriticalSkillValue_" + name, 351259);
			case UIType.Damage:
				return Create<UICtnDamageValue>("UICtnDamageValue_" + name, 351933);
			case UIType.Recovery:
				return Create<UICtnRecoveryValue>("UICtnRecoveryValue_" + name, 351934);
			case UIType.MPRecovery:
				return Create<UICtnMPRecoveryValue>("UICtnMPRecoveryValue_" + name, 1000210);
			case UIType.Gold:
				return Create<UICtnGoldRewardNew>("UICtnGoldRewardNew_" + name, 351935);
			case UIType.Exp:
				return Create<UICtnExpRewardNew>("UICtnExpRewardNew_" + name, 351936);
		}
		return null;
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{
		base.SetChild();

		_defaultTrans = GameUtil.FindTransformByName(transform, "DefaultRoot");
		_moveTrans = GameUtil.FindTransformByName(transform, "MoveRoot");
		_scaleTrans = GameUtil.FindTransformByName(transform, "ScaleRoot");
		Transform txtCount = GameUtil.FindTransformByName(transform, "TxtCount");
		if (txtCount != null)
			_txtCount = txtCount.GetComponent<SpriteText>();

		if (_moveTrans == null)
			_moveTrans = transform;
		if (_scaleTrans == null)
			_scaleTrans = _moveTrans;
		_numParentTrans = _moveTrans;

		Init();
	}

	protected virtual void Init()
	{
		_isCiphersReplace = true;
		_elapsedTime = 0f;
		_pixelDelta = 0f;
		_isDestroyed = false;
		_positionType = PositionType.None;
		SetParameter();
	}

	/// <summary>
	/// Sets the numbers of the kind (how far it rises).
	/// </summary>
	protected virtual void SetParameter()
	{
		_linearHeight = 100f;
	}

	public virtual void Setup(float lifeTime, ObjectBase obj, Vector3? offSet, Vector3? spawnPosition,
		int value, MoveType moveType, float pixelDelta, bool scale, bool shake)
	{
		_lifeTime = lifeTime;
		_elapsedTime = 0f;
		_moveType = moveType;
		_pixelDelta = pixelDelta;

		// Follows the object when there are an object and an offset, else stays at the spawn point.
		if (obj != null && offSet.HasValue)
		{
			_object = obj;
			_offset = offSet;
			_positionType = PositionType.ObjectTrace;
		}
		else if (spawnPosition.HasValue)
		{
			_spawnPosition = spawnPosition;
			_positionType = PositionType.SpawnPosition;
		}

		SetAlphas(1f);
		SetupProcess(value, moveType, scale, shake);
		Open();
	}

	protected virtual void SetupProcess(int value, MoveType moveType, bool scale, bool shake)
	{
		UpdatePosition();
		Setting(GetViewCount(value));
		SetScaleAction(scale);

		if (shake && _moveTrans != null)
		{
			ShakeSupporter shakeSupporter = _moveTrans.GetComponent<ShakeSupporter>();
			if (shakeSupporter == null)
				shakeSupporter = _moveTrans.gameObject.AddComponent<ShakeSupporter>();
			shakeSupporter.ShakeStart(0.3f, 10f, 0.02f, ShakeSupporter.ShakeType.Descend, ShakeSupporter.VerticalAxis.Y);
		}
	}

	/// <summary>
	/// The text of a value: with _isCiphersReplace, large values are shortened to thousands (K) or
	/// millions (M) so the number keeps few digits.
	/// </summary>
	protected string GetViewCount(int value)
	{
		if (_isCiphersReplace)
		{
			int absValue = Math.Abs(value);
			if (absValue >= 100000000)
				return (value / 1000000).ToString() + "M";
			if (absValue >= 100000)
				return (value / 1000).ToString() + "K";
		}
		return value.ToString();
	}

	protected virtual void Setting(string value)
	{
		if (_txtCount != null)
			_txtCount.Text = value;
	}

	protected virtual void SetScaleAction(bool scale)
	{
	}

	protected virtual void SetAlphas(float alpha)
	{
		if (_txtCount != null)
			_txtCount.SetColor(new Color(_txtCount.Color.r, _txtCount.Color.g, _txtCount.Color.b, alpha));
	}

	/// <summary>
	/// Places the number over its object or spawn point, raised by its pixel delta and, when it
	/// moves linearly, by the part of _linearHeight its life has run.
	/// </summary>
	protected virtual void UpdatePosition()
	{
		switch (_positionType)
		{
			case PositionType.ObjectTrace:
				// A destroyed object leaves the number where it was last seen.
				if (_object != null)
					_lastWorldPosition = _object.transform.position + _offset.Value;
				break;
			case PositionType.SpawnPosition:
				_lastWorldPosition = _spawnPosition.Value;
				break;
		}

		Vector3 position = UIControlManager.PositionToUICoordinate(_lastWorldPosition, _UIConainerInfo._UILayer);
		position.y += _pixelDelta;
		if (_moveType == MoveType.Linear)
			position.y += _linearHeight * GetLifeRate();
		transform.position = position;
	}

	protected float GetLifeRate()
	{
		if (_lifeTime <= 0f)
			return 1f;
		return Mathf.Clamp01(_elapsedTime / _lifeTime);
	}

	protected virtual void LateUpdate()
	{
		if (_isDestroyed)
			return;

		_elapsedTime += Time.deltaTime;
		UpdatePosition();

		float rate = GetLifeRate();
		if (rate > 1f - FadeOutRate)
			SetAlphas((1f - rate) / FadeOutRate);

		if (rate >= 1f)
			DestroyCombatValue();
	}

	public void DestroyCombatValue()
	{
		if (_isDestroyed)
			return;
		_isDestroyed = true;

		if (_CurShowCount > 0)
			_CurShowCount--;

		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(_name))
		{
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
