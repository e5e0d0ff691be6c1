/*
 * Builds one party member's HUD bar showing name, level, HP, class portrait and an AI or network
 * icon. Create names the container after the character's sequence and calls Setup. Setup positions
 * the bar, fills it through SetInfo, claims the first free entry of the shared static slots array,
 * shifts itself sideways by that index, then opens and registers as a visible HUD. Later calls
 * switch the portrait and name color on death, toggle the AI and network icons, and pick the
 * network animation from ping. DestoryUI frees the slot before closing, and closing removes the
 * bar from the HUD and destroys its container.
 */
using UnityEngine;

public class UICtnPartyStateBar : UICtnCharacterStateBase
{	
	public enum PartyUserState : int
	{
		Normal,
		Die
	}
	
	private Transform _upperLeftContainer;
	private PackedSprite _imgSlotBg;
	private PackedSprite _imgHpBg;
	private PackedSprite _imgLevelBg;
	private SimpleSprite _imgEmploy;
	
	private SpriteText _txtName;
	
	private PackedSprite _imgAI;
	private PackedSprite _imgNetwork;
	
	private Color _normalStateColor;
	private Color _dieStateColor;
	
	private int _classCode;
	private int _slotIndex;
	
	/// <summary>
	/// Shared by all instances, so at most two bars hold a slot at once; a bar's index here sets
	/// its horizontal offset.
	/// </summary>
	public static UICtnPartyStateBar[] slots = new UICtnPartyStateBar[2];
	
	public static string GetDefaultName()
	{
		return "UICtnPartyStateBar";
	}
	
	protected override void CloseProccess()
	{
		base.CloseProccess();
		SingletonGameObjectBase<UIControlManager>.Instance.RemoveVisibleHud(_name);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	/// <summary>
	/// The sequence suffix gives each character its own container name, e.g. sequence 7 yields
	/// UICtnPartyStateBar7, and CloseProccess later removes and destroys the container by that
	/// name.
	/// </summary>
	public static UICtnPartyStateBar Create(CharacterInfo info)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		sb.AppendFormat("{0}{1}", GetDefaultName(), info._Sequence);
		string name = sb.ToString();
		
		UICtnPartyStateBar ctn = UIContainerBase.Create<UICtnPartyStateBar>(name, 351099);
		ctn.Setup(info);
		
		return ctn;
	}
	
	protected override void SetChild()
	{
		_upperLeftContainer = UIContainerRoot.FindChildComponent<Transform>(transform, "_upperLeftContainer");
		
		_imgSlotBg = UIContainerRoot.FindChildComponent<PackedSprite>(_upperLeftContainer, "_imgSlotBg");
		_imgEmploy = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgSlotBg.transform, "_imgEmploy");
	
		_imgHpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgHpBg");
		_uiProgressBarHp = UIContainerRoot.FindChildComponent<UIProgressBar>(_imgHpBg.transform, "_progressHP");
		
		_imgLevelBg = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgLevelBg");
		_uiSpriteTextLevel = UIContainerRoot.FindChildComponent<SpriteText>(_imgLevelBg.transform, "_txtLevel");
		
		_txtName = UIContainerRoot.FindChildComponent<SpriteText>(_imgSlotBg.transform, "_txtName");
		
		_imgAI = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgAI");
		_imgNetwork = UIContainerRoot.FindChildComponent<PackedSprite>(_imgSlotBg.transform, "_imgNetwork");
	}
	
	protected override void Setup(CharacterInfo info)
	{
		UIContainerBase.SetAnchorPosition(_upperLeftContainer, UIConstants.Anchor.Upper_Left);
		_classCode = info._CharacterClassCode;
		_normalStateColor = new Color(1.0f, 1.0f, 1.0f);
		_dieStateColor = new Color(0.5f, 0.5f, 0.5f);
		
		// Resets x to 160 before Reposition adds the slot offset, so slot 0 sits at x 160 and slot
		// 1 at x 270.
		_imgSlotBg.transform.localPosition = new Vector3(160f, _imgSlotBg.transform.localPosition.y, _imgSlotBg.transform.localPosition.z);
		
		SetInfo(info);
		
		// Takes the first null entry; if both entries are taken, this bar is not recorded and
		// keeps its base position.
		for(int i = 0; i < slots.Length; ++i)
		{
			if(slots[i] == null)
			{
				_slotIndex = i;
				slots[i] = this;
				Reposition(i);
				break;
			}
		}
		
		// A null or empty name leaves the existing name text unchanged.
		if(string.IsNullOrEmpty(info._Name) == false)
			_txtName.Text = info._Name;
		
		Open();
		SingletonGameObjectBase<UIControlManager>.Instance.AddVisibleHud(_name);
	}
	
	protected void SetInfo(CharacterInfo info)
	{
		_characterSeq = info._Sequence;
		
		//level
		System.Text.StringBuilder levelText = new System.Text.StringBuilder();
		levelText.Append("[#FFFFFF]");
		levelText.Append(LocalizationUtil.GetMent(920250011));
		levelText.Append(info._Levels[0]._Value.ToString("N0"));
		
		// The threshold comes from the data table as a float and is converted to int. At or above
		// it, the second level value is appended in parentheses in another color and the level
		// background plays animation 1 instead of 0.
		int level = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204011, "value"));
		if(info._Levels[0]._Value >= level)
		{
			levelText.Append("[#DE62F4](");
			levelText.Append(info._Levels[1]._Value.ToString("N0"));
			levelText.Append(")");
			_imgLevelBg.PlayAnim("1");
		}
		else
		{
			_imgLevelBg.PlayAnim("0");
		}
		
		_uiSpriteTextLevel.Text = levelText.ToString();
		levelText.Length = 0;
		
		//hp
		_uiProgressBarHp.Value = 1.0f;
		
		//class(user) image
		SetUserImage(info._CharacterClassCode, true);
	}
	
	protected void SetUserImage(int classCode, bool isLive)
	{
		string dataString = "";
		if(isLive)
			dataString = "party_name_nor_key";
		else
			dataString = "party_name_dis_key";
		
		// The class row holds separate keys for the alive and dead portraits; a key of zero or
		// less clears the sprite instead.
		int stringKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, dataString);
		if(stringKey > 0)
			ChangeSimpleSprite(_imgEmploy, stringKey, 76, 88);
		else
			ClearSimpleSprite(_imgEmploy);
	}
	
	public void SetUserState(PartyUserState state)
	{
		switch(state)
		{
		case PartyUserState.Normal:
			SetUserImage(_classCode, true);
			_txtName.Color = _normalStateColor;
			break;
		
		case PartyUserState.Die:
			SetUserImage(_classCode, false);
			_txtName.Color = _dieStateColor;
			break;
		}
	}
	
	protected void Reposition(int index)
	{
		Transform slot = _imgSlotBg.transform;
		// Adds 110 per slot index to the current x, which Setup has just reset.
		Vector3 pos = new Vector3(slot.localPosition.x + index * 110 /*slotWidth*/, slot.localPosition.y, slot.localPosition.z);
		slot.localPosition = pos;
		
		// The field mission button is moved to index + 1, the position right after this slot.
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBtnFieldMission.GetDefaultName()))
		{
			UIBtnFieldMission fieldMissionUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnFieldMission.GetDefaultName()) as UIBtnFieldMission; 
			if(fieldMissionUI != null)
				fieldMissionUI.Reposition(index + 1);
		}
	}
	
	/// <summary>
	/// Party bars show no mana, so this override ignores the values.
	/// </summary>
	public override void RefreshMana(float current, float max)
	{
	}
	
	public void SetActiveAI(bool isActive)
	{
		if(_imgAI == null)
		{
			Debug.LogError("_imgAI is null");
			return;
		}
		
		// The AI and network icons are shown one at a time. If the AI icon is missing, the method
		// returns before the network icon is touched.
		_imgAI.gameObject.SetActive(isActive);
		
		if(_imgNetwork == null)
		{
			Debug.LogError("_imgNetwork is null");
			return;
		}
		
		_imgNetwork.gameObject.SetActive(!isActive);
	}
	
	public void UpdateNetwork(int pingMs)
	{
		if(_imgNetwork == null)
		{
			Debug.LogError("_imgNetwork is null");
			return;
		}
		
		// Picks the index of the first threshold the ping does not exceed; a ping above every
		// threshold yields the array length as the animation index.
		int anim = 0;
		for(; anim < Constants.P2PNetworkConst._NetworkAnim.Length; ++anim)
		{
			if(pingMs <= Constants.P2PNetworkConst._NetworkAnim[anim])
			{
				break;
			}
		}
		
		_imgNetwork.PlayAnim(anim);
	}
	
	private void OnClickMercemary(ref POINTER_INFO ptr)
	{
		// Only taps react: other controls are detargeted except this pointer, then click feedback
		// plays.
		if(POINTER_INFO.INPUT_EVENT.TAP == ptr.evt)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
		}
	}
	
	private void OnClickMercemaryInfo()
	{
	}
	
	private void OnClickResurrect()
	{
	}
	
	public void DestoryUI()
	{
		// The slot is freed before closing, so the next Create can reuse this index.
		slots[_slotIndex] = null;
		Close();
	}
}
