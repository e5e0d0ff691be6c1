/*
 * Shows a boss health gauge in the same five-bar form, but without an effect bar or armor gauge.
 * HP becomes 5 times CurrentHp/MaxHp: the whole part picks the color and bar number, and the
 * fraction fills the visible bar. Create reuses one container by name and calls Setup, which
 * resets the state and calls Refresh. Each Refresh recomputes the value and sets the bar at once,
 * with no tweens.
 */
using UnityEngine;




/// <summary>
/// Boss HpBar 실제 UI 처리
/// </summary>
public class UICtnHpBarBossRelay : UICtnHpBarBase
{
	/// <summary>
	/// Added to the anchored y in Reposition, lowering the gauge by 40.
	/// </summary>
	const float OffsetYChatIcon = -40f;

	const int HealthBarCount = 5;

	// UI Anchor
	Transform _upperCenterContainer;

	// UI
	PackedSprite _imgBarBg;
	PackedSprite _imgNumber;
	PackedSprite _imgPrefix;

	PackedSprite _barHpBg;
	UIProgressBar _barHp;
	SpriteText _txtName;

	// progress
	float _targetProgress;
	float _currentProgress;
	int _remainHealth;

	// color
	Color _Gauge1 = new Color(0.498f, 1f, 0f);
	Color _Gauge2 = new Color(1f, 0.8078f, 0f);
	Color _Gauge3 = new Color(1f, 0.2118f, 0.2118f);

	#region GET & CREATE
	public static string GetDefaultName()
	{
		return "UICtnHpBarBossRelay";
	}

	public static UICtnHpBarBossRelay Create(Actor actor)
	{
		if (actor == null) return null;
		if (actor._ObjectCode == 0) return null;

		UICtnHpBarBossRelay result = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UICtnHpBarBossRelay>(GetDefaultName());

		if (result == null)
		{
			result = UICtnHpBarBossRelay.Create<UICtnHpBarBossRelay>(GetDefaultName(), 351245, false );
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
		_upperCenterContainer = this.transform.FindChild("_upperCenterContainer");

		_imgBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgBarBg");

		_imgNumber = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgNumber");
		_imgPrefix = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_imgPrefix");

		_barHpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgBarBg.transform, "_barHpBg");
		_barHp = UIContainerRoot.FindChildComponent<UIProgressBar>(_barHpBg.transform, "_barHp");

		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgBarBg.transform, "_txtName");
	}
	#endregion

	/// <summary>
	/// 보스 hp 게이지 설정
	/// </summary>
	public void Setup(Actor actor )
	{
		SetVisibleOption();

		UIContainerBase.SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);

		_actor = actor;

		_targetProgress = HealthBarCount;
		_currentProgress = HealthBarCount;
		// -1 matches no whole part from 0 to 5, so the first UpdateProgress always takes the
		// change branch and sets the color and number.
		_remainHealth = -1;
		
		_uiProgressBar = _barHp;
		
		SetBossName();

		_imgNumber.PlayAnim(HealthBarCount.ToString());

		// Gauge = 100%
		_barHp.Value = 1;

		this.Refresh();
		this.Reposition();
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
		_targetProgress = (_actor._CurrentHp / _actor._MaxHp) * HealthBarCount;
		
		// With no animation, the current value jumps straight to the target.
		_currentProgress = _targetProgress;

		UpdateProgress();
	}

	protected void SetBossName()
	{
		if (_actor == null)
		{
			return;
		}

		int easyCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_actor._ObjectCode, "easy_data_code");
		string bossName = LocalizationUtil.FindName(easyCode);

		if ( _actor._DefaultBuffCode > 0 )
		{
			string buffName = LocalizationUtil.FindName(_actor._DefaultBuffCode);
			bossName = buffName + " " + bossName;
		}
		_txtName.Text = bossName;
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
		// Whole bars left, from the value clamped to 0..5 and truncated.
		int intValue = (int)Mathf.Clamp(_currentProgress, 0, HealthBarCount);
		if (_remainHealth != intValue)
		{
			_remainHealth = intValue;

			switch (_remainHealth)
			{
				case 0:
					_barHp.SetColor(this._Gauge3);
					_barHpBg.SetColor(this._Gauge3);;
					break;
				case 1:
				case 2:
					_barHp.SetColor(this._Gauge2);
					_barHpBg.SetColor(this._Gauge2);
					break;
				case 3:
				case 4:
				case 5:
					_barHp.SetColor(this._Gauge1);
					_barHpBg.SetColor(this._Gauge1);
					break;
				default:
					_barHp.SetColor(this._Gauge1);
					_barHpBg.SetColor(this._Gauge1);
					break;
			}

			if (_remainHealth > 0)
			{
				_imgNumber.gameObject.SetActive(true);
				// The number is the drained bar counted from 1, capped at 5. For example, 30 of
				// 100 HP gives 1.5: one whole bar, Gauge2, number 2 and a fill of 0.5.
				string barNumber = (_remainHealth == HealthBarCount) ? "5" : (_remainHealth + 1).ToString();
				_imgNumber.PlayAnim(barNumber);
				_imgPrefix.gameObject.SetActive(true);
			}
			else
			{
				_imgNumber.gameObject.SetActive(false);
				_imgPrefix.gameObject.SetActive(false);
			}

			_barHp.Value = 1;

			_targetProgress = (_actor._CurrentHp / _actor._MaxHp) * HealthBarCount;

			// The repeat call lands in the else branch, because _remainHealth now matches, and
			// there it replaces the full value with the fraction.
			UpdateProgress();
		}
		else
		{
			// At exactly 5.0 the last bar is shown full.
			_barHp.Value = (_remainHealth == HealthBarCount) ? 1 : _currentProgress - _remainHealth;
		}
	}

	protected void Reposition()
	{
		// Re-anchors before adding the offset, so the offset applies to the anchored position.
		UIContainerBase.SetAnchorPosition(_upperCenterContainer.transform, UIConstants.Anchor.Upper_Center);	// anchor option

		Vector3 originPos = _upperCenterContainer.transform.localPosition;
		_upperCenterContainer.transform.localPosition = new Vector3(originPos.x,
							originPos.y + OffsetYChatIcon, originPos.z);
	}

	#region INSTANCE_DESTROY
	public static void Clear()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
	}

	#endregion
}
