/*
 * Draws an edge-of-screen arrow toward a monster that lies outside the view but near the player.
 * Create gives each marker a random container name, and Setup caches the screen's half extents and
 * starts an endless bobbing tween on the arrow. UpdatePosition and CheckUpdate are driven from
 * outside; LateUpdate only drops the target, checking about every ten frames whether the hero's
 * enemy tracker still lists it.
 */
using UnityEngine;

public class UIOffscreenEnemyMarker : UIContainerBase
{
	protected PackedSprite _imgArrow;

	protected string _markerName;

	protected MonsterRootBase _target;
	protected Transform _player;

	protected float _halfWidth;
	protected float _halfHeight;

	protected float _bottomOffset;

	protected int _lastCheckFrameCount;
	protected Vector3 _lastTargetPosition;
	protected Vector3 _lastPlayerPosition;
	
	public UIOffscreenEnemyMarker() {}
	
	public static string GetDefaultName()
	{
		return "UIOffscreenEnemyMarker";
	}	

	public static UIOffscreenEnemyMarker Create(MonsterRootBase target, Transform player)
	{
		// The random suffix lets several markers exist at once; the same name is kept in
		// _markerName so Destroy can find the container.
		string name = GetDefaultName() + "_"+ System.IO.Path.GetRandomFileName();
		UIOffscreenEnemyMarker ui = Create<UIOffscreenEnemyMarker>(name, 351146, false);
		ui.Setup(name, target, player);
		
		return ui;
	}

	protected override void SetActivatedInputBack()
	{		
		_IsActivatedInputBack = false;				
	}

	void LateUpdate()
	{
		if (_target != null && Time.frameCount - _lastCheckFrameCount > 10)
		{
			_lastCheckFrameCount = Time.frameCount;

			if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker != null &&
			    !SingletonGameObjectBase<CharacterManager>.Instance._Hero._enemyTracker.IsTargetExist(_target))
			{
				SetVisible(false);
				_target = null;
			}
		}
	}
	
	protected override void SetChild()
	{
		base.SetChild();
		
		_imgArrow = UIContainerRoot.FindChildComponent<PackedSprite>(transform, "_imgArrow");
	}

	public void Setup(string name, MonsterRootBase target, Transform player)
	{
		_markerName = name;

		_target = target;
		_player = player;

		_lastCheckFrameCount = 0;

		_halfWidth = SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth * 0.5f;
		_halfHeight = SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight * 0.5f;

		// Scales a 20-unit bottom margin by the screen height relative to _standardScreenHeight,
		// so a screen twice the standard height reserves 40.
		_bottomOffset = 20 * (SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / _standardScreenHeight);

		SetVisible(false);

		// start action
		Holoville.HOTween.Tweener tweener = Holoville.HOTween.HOTween.To(_imgArrow.transform, 0.3f,
		                                                      new Holoville.HOTween.TweenParms()
		                                                      .Prop("localPosition", new Holoville.HOTween.Plugins.PlugVector3Y(-15f))
		                                                      .Loops(-1, Holoville.HOTween.LoopType.Yoyo));
		// Moves the arrow's local Y to -15 over 0.3 seconds and back, looping without end; the
		// tween is kept in _hotweenList.
		_hotweenList.Add(tweener);
	}

	public void Destroy()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_markerName);
	}

	public bool IsVisible()
	{
		if (_imgArrow != null)
			return _imgArrow.gameObject.activeInHierarchy;

		return false;
	}

	public void SetVisible(bool isVisible)
	{
		if (_imgArrow != null)
			_imgArrow.gameObject.SetActive(isVisible);
	}

	public bool CheckUpdate()
	{
		// True when the target or the player has moved since the last UpdatePosition; it reads
		// _target without a null check, so call it only while a target is set.
		return !(_lastTargetPosition == _target.transform.position && 
				_lastPlayerPosition == _player.position);
	}

	public void UpdatePosition()
	{
		if (_target == null)
			return;

		_lastTargetPosition = _target.transform.position;
		_lastPlayerPosition = _player.position;

		float distance = (_lastTargetPosition - _lastPlayerPosition).sqrMagnitude;

		// checking between distance
		if (distance > 0.006F && distance < 0.16F)
		{
			Vector3 screenPosition = UIControlManager.PositionToUICoordinate(_lastTargetPosition, _UIConainerInfo._UILayer);
			
			// Treats the UI origin as the screen centre: any coordinate beyond half the width or
			// half the height counts as off screen.
			if (screenPosition.x < -_halfWidth || screenPosition.x > _halfWidth ||
			    screenPosition.y < -_halfHeight || screenPosition.y > _halfHeight)
			{
				CalculatePosition(screenPosition);
				
				SetVisible(true);
			}
			else
			{
				SetVisible(false);
			}
		}
		else
		{
			SetVisible(false);
		}
	}
	
	private void CalculatePosition(Vector3 screenPosition)
	{
		float rotation = 0f;
		
		// Angle from the screen centre to the target, minus 90 degrees so an up-pointing arrow
		// turns toward it: a target straight above gives 0, one straight to the right gives -90.
		rotation = Mathf.Atan2(screenPosition.y, screenPosition.x) * Mathf.Rad2Deg - 90;

		transform.eulerAngles = new Vector3(0, 0, rotation);

		screenPosition.x = Mathf.Clamp(screenPosition.x, -_halfWidth, _halfWidth);
		screenPosition.y = Mathf.Clamp(screenPosition.y, -_halfHeight + _bottomOffset, _halfHeight);

		this.transform.position = screenPosition;		
	}
}
