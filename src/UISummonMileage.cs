/*
 * Shows the summon mileage panel: a progress bar of current against maximum mileage and three
 * reward buttons, each tied to a box index 0, 1 or 2. Create builds the container and calls Setup,
 * which parents it, fills it through Refresh and then opens it. Refresh reads mileage and box
 * availability from InGamePurchaseManager and the button names from the DataTable. A tap calls
 * OpenBox with the button's index, which sends a purchase request and refreshes the panel only
 * once the request reports success. Closing destroys the container, so each Create builds a new
 * one.
 */
using UnityEngine;

public class UISummonMileage : UIContainerBase
{
		#region // Variable

		#region // Const
		#endregion
		#region // Static
		/// <summary>
		/// DataTable row whose name_code column gives the first of three consecutive name codes
		/// used for the button labels.
		/// </summary>
		private static readonly int _SummonCode = 251010201;
		#endregion
		#region // Member		
		// 배경
		private BTButton _imgBg;
		// 프레임
		private BTButton _imgFrame;
		// 진행도 배경
		private PackedSprite _imgProgressBg;
		// 진행도
		private UIProgressBar _progress;
		// 에픽 장비
		private UIButton _btnEpicEquip;
		private SpriteText _txtEpicEquip;
		// 에픽 장신구
		private UIButton _btnEpicAccessory;
		private SpriteText _txtEpicAccessory;
		// 전설 장비
		private UIButton _btnLegendEquip;
		private SpriteText _txtLegendEquip;
		// 소환 마일리지
		private SpriteText _txtMileage;
		private SpriteText _txtMileageValue;
		private SpriteText _txtNotice;
		#endregion

		#endregion // End Variable

		#region // Property

		#endregion

		#region // Method

		public static string GetDefaultName()
		{
				return "UISummonMileage";
		}

		public static UISummonMileage Create( Transform parent )
		{
				// Setup is called at once, so the panel is parented and filled before the caller
				// gets the instance.
				UISummonMileage summonMileageRoll = UIContainerBase.Create<UISummonMileage>(GetDefaultName(), 351374, false, null);
				summonMileageRoll.Setup( parent );
				return summonMileageRoll;
		}

		protected override void CloseProccess()
		{
				base.CloseProccess();
				// The container is destroyed rather than hidden, so the next Create builds a new
				// one.
				SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name, null);
		}

		protected override void SetActivatedInputBack()
		{
				// Clears the back-input flag; UISystemPopUp sets the same flag to true and answers
				// back input in its OnInputBack.
				this._IsActivatedInputBack = false;
		}

		#region // Protected

		protected override void SetChild()
		{
				base.SetChild();
				// Each lookup searches under the transform found just before it, so the prefab
				// must nest in this order: background, frame, progress background, then the bar
				// and the three buttons.
				_imgBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_imgBg");
				_imgFrame = UIContainerRoot.FindChildComponent<BTButton>(_imgBg.transform, "_imgFrame");
				_imgProgressBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgFrame.transform, "_imgProgressBg");
				_progress = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgProgressBg.transform, "_progress");
				// The three handlers wired here pass 0, 1 and 2 to OpenBox, matching the array
				// order used in SetEnable and SetUseAbleCount.
				_btnEpicEquip = UIContainerRoot.AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnEpicEquip", OnClickEpicEquip);
				_txtEpicEquip = UIContainerRoot.FindChildComponent<SpriteText>(_btnEpicEquip.transform, "_txtEpicEquip");
				_btnEpicAccessory = UIContainerRoot.AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnEpicAccessory", OnClickEpicAccessory);
				_txtEpicAccessory = UIContainerRoot.FindChildComponent<SpriteText>(_btnEpicAccessory.transform, "_txtEpicAccessory");
				_btnLegendEquip = UIContainerRoot.AddInputDelegate<UIButton>(_imgProgressBg.transform, "_btnLegendEquip", OnClickLegendEquip);
				_txtLegendEquip = UIContainerRoot.FindChildComponent<SpriteText>(_btnLegendEquip.transform, "_txtLegendEquip");
				_txtMileage = UIContainerRoot.FindChildComponent<SpriteText>(_imgFrame.transform, "_txtMileage");
				_txtMileageValue = UIContainerRoot.FindChildComponent<SpriteText>(_imgFrame.transform, "_txtMileageValue");
				_txtNotice = UIContainerRoot.FindChildComponent<SpriteText>(_imgFrame.transform, "_txtNotice");
		}

		#endregion Protected

		#region // Public

		public void Setup( Transform parent )
		{
				// Parenting, then Refresh, then Open means the panel already shows current values
				// when it becomes visible.
				SetTransform( parent );
				Refresh();
				Open();
		}

		#endregion Public

		#region // Private
			
		private void SetTransform( Transform parent )
		{
				// Assigning transform.parent keeps the world position, so localPosition is reset
				// afterwards to put the panel on the parent's origin.
				transform.parent = parent;
				transform.localPosition = Vector3.zero;
		}

		private void SetText()
		{
				_txtMileage.Text = LocalizationUtil.GetMent( 920254404 );
				_txtNotice.Text = LocalizationUtil.GetMent( 920254405 );
		}

		private void SetMileage()
		{
				int currentMilege = SingletonBase<InGamePurchaseManager>.Instance.GetCurrentSumonMileage();
				int maxMilege = SingletonBase<InGamePurchaseManager>.Instance.GetMaxSumonMileage();

				// The label shows the raw values and is not clamped, for example 150/100, while
				// the bar below stops at full.
				_txtMileageValue.Text = currentMilege + "/" + maxMilege;

				// Example: 30 of 100 gives 0.3; 150 of 100 is clamped by Mathf.Min to 100 and
				// gives 1.0.
				float ratio = (float)Mathf.Min(currentMilege, maxMilege) / (float)maxMilege;

				_progress.Value = ratio;
		}

		private void SetEnable()
		{
				// Position i in this array must be the box index i that IsUseAbleSumonMileageBox
				// and OpenBox take.
				UIButton[] summonMileageBtns = new UIButton[3] { _btnEpicEquip, _btnEpicAccessory, _btnLegendEquip };

				for ( int i = 0; i < summonMileageBtns.Length; i++ )
				{
						bool checkMileageBox = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleSumonMileageBox( i );
						// OpenBox repeats this check at tap time, so a button left enabled by an
						// older Refresh still sends nothing for a box that is no longer usable.
						summonMileageBtns[i].controlIsEnabled = checkMileageBox;
				}
		}

		private void SetUseAbleCount()
		{
				// Example: if name_code is N, the three labels get the names of codes N, N+1 and
				// N+2 in button order.
				int nameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( _SummonCode, "name_code" );

				SpriteText[] summonMileageTexts = new SpriteText[] { _txtEpicEquip, _txtEpicAccessory, _txtLegendEquip };

				for ( int i = 0; i < summonMileageTexts.Length; i++ )
				{
						if ( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode( nameCode + i ) == false )
						{
								// A missing code is logged and skipped, so that label keeps
								// whatever text it had before.
								Debug.LogError( "has code failed. code : " + ( nameCode + i ) );
								continue;
						}

						summonMileageTexts[i].Text = LocalizationUtil.GetName( nameCode + i );
				}
		}

		#endregion Private

		#region // Custom

		public override void Refresh()
		{
				base.Refresh();

				SetText();
				SetMileage();
				SetEnable();
				SetUseAbleCount();
		}

		private void OpenBox( int idx )
		{
				// Checked again at tap time because availability may have changed since the last
				// Refresh.
				bool checkOpen = SingletonBase<InGamePurchaseManager>.Instance.IsUseAbleSumonMileageBox( idx );

				if ( checkOpen )
				{
						int currentShopitemCode = SingletonBase<InGamePurchaseManager>.Instance.GetSumonMileageBoxCode( idx );

						// On a reported failure nothing happens and the panel keeps its values;
						// only success re-reads mileage and availability through Refresh.
						ProtocolManager.Instance.shopProtocol.RequestPurchaseShopItem( currentShopitemCode, 0, 0, 1, ( bool isSuccess ) =>
						{
								if ( isSuccess )
										Refresh();
						} );
				}
		}

		// 에픽 장비 클릭
		protected void OnClickEpicEquip( ref POINTER_INFO ptr )
		{
				if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
				{
						UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
						UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
						OpenBox( 0 );
				}
		}

		// 에픽 장신구 클릭
		protected void OnClickEpicAccessory( ref POINTER_INFO ptr )
		{
				if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
				{
						UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
						UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
						OpenBox( 1 );
				}
		}

		// 전설 장비
		protected void OnClickLegendEquip( ref POINTER_INFO ptr )
		{
				if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
				{
						UIContainerRoot.PlayClickAction( ptr.targetObj.transform );
						UIContainerRoot.PlayUISound( UIConstants.UISound.button_basic );
						OpenBox( 2 );
				}
		}

		// 박스 클릭
		protected void OnClickBox( ref POINTER_INFO ptr )
		{
				if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
				{
						SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept( ptr.id );

						// The box index comes from the last character of the tapped object's name,
						// so a name ending in 2 opens box 2; Convert.ToInt32 throws if that
						// character is not a digit, and only indices 0 to 9 can be expressed.
						string txt = ptr.targetObj.name.Substring( ptr.targetObj.name.Length - 1, 1 );

						OpenBox( System.Convert.ToInt32( txt ) );
				}
		}

		#endregion Custom

		#region Unity
		#endregion  Unity

		#endregion // End Method

		#region // Function

		#endregion // End Function

		#region // Event

		#endregion // End Event
}
