/*
 * Drives one row of a scrolling quest list, backed by a pooled UIQuestSlot prefab. InsertItem
 * stores the quest code and parent window and enables the child. The overrides take the prefab
 * from PrefabPoolManager, bind its components, and fill it from QuestManager and the data table.
 * The parent window owns one shared selection sprite, which is reparented onto whichever slot is
 * selected and handed back when the slot is deselected or detached. UIQuestSlotRoot is the list
 * item that wraps one slot at 620x128 and forwards its lifecycle calls to it.
 */
using UnityEngine;
using Constants;

[System.Serializable]
public class UIQuestSlotBase : UILItemChildContainerBase
{
	/// <summary>
	/// Cached component of the child prefab; if it is still null, DetachChildObject looks it up
	/// again before pooling.
	/// </summary>
	protected UIQuestSlot _uiRoot = null;
	
	// UI Object
	private UIButton 		_btnBackground		 = null;
	private SimpleSprite 	_imgNpcPortrate		 = null;
	private SpriteText 		_txtQuestName		 = null;
	private	SpriteText		_txtPartyAble		 = null;
	private PackedSprite	_imgNewQuest		 = null;
	private PackedSprite	_imgSelectedQuest	 = null;
	private	Transform		_containerQuestState = null;
	private PackedSprite	_imgBackground		 = null;
	private PackedSprite	_imgHeroMark		 = null;
	private	SpriteText		_txtHero			 = null;
	
	// Innfomation
	public  int 			_questCode		= 0;
	/// <summary>
	/// Kept apart from the child so that a selection made before the prefab exists is applied in
	/// Initialize.
	/// </summary>
	private	bool			_isSelected		= false;
	public  UIQuest			_parentWin		= null;
	
	public UIQuestSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{}

	/// <summary>
	/// Destroys the state container and new-quest marker, which are created at run time and are not
	/// part of the prefab. It then returns the shared selection image and gives the prefab back to
	/// the pool under its type name, the same key GetChildResource reads.
	/// </summary>
	protected override void DetachChildObject()
	{
		if(_containerQuestState != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_containerQuestState.gameObject);
			_containerQuestState = null;
		}
		
		if(_imgNewQuest != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_imgNewQuest.gameObject);
			_imgNewQuest = null;
		}

		// Runs before pooling; otherwise the shared selection sprite would stay parented under
		// this slot's button inside the pooled prefab.
		DetachSelectedImage();
		
		if(_uiRoot == null)
			_uiRoot = _child.GetComponent<UIQuestSlot>();
		
		if(_uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIQuestSlot).ToString(), _uiRoot);
			_uiRoot.TryUnloadPathKey();			
		}
	}
	
	protected override int GetChildObjectPathKey()
	{
		return UIQuestSlot.GetPrefabPathKey();
	}
	
	protected override GameObject GetChildResource()
	{
		// Null when the pool holds nothing under the UIQuestSlot type name.
		UIQuestSlot newRes = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIQuestSlot).ToString()) as UIQuestSlot;
		if(newRes == null)
			return null;
		
		return newRes.gameObject;
	}
	
	protected override void SetChildObject()
	{
		if(_child == null)
			return;
		
		_uiRoot = _child.GetComponent<UIQuestSlot>();		
		
		// ----------------------------------------------------------------------
		// Quest Background Button
		_btnBackground 		= UIContainerRoot.SetInputDelegate<UIButton>(_child.transform, "_btnBackground", OnClickCommand);
		
		// ----------------------------------------------------------------------
		// Quest Component
		_imgNpcPortrate		= UIContainerRoot.FindChildComponent<SimpleSprite>(_child.transform,  "_imgNpcPortrate");
		_txtQuestName		= UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtQuestName");

		_imgBackground		= UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgBackground");
		_imgHeroMark		= UIContainerRoot.FindChildComponent<PackedSprite>(_child.transform, "_imgHeroMark");
		// Searched under _imgHeroMark, so the hero mark must be found first.
		_txtHero			= UIContainerRoot.FindChildComponent<SpriteText>(_imgHeroMark.transform, "_txtHero");
		_txtHero.Text		= LocalizationUtil.GetMent(920203401);
		
		_txtPartyAble = UIContainerRoot.FindChildComponent<SpriteText>(_child.transform, "_txtPartyAble");
	}
	
	protected override void Initialize()
	{
		if(_child == null)
			return;
		
		// An unknown quest code leaves every field as it was.
		RenewalQuest quest = SingletonGameObjectBase<QuestManager>.Instance.GetQuest(_questCode);
		if(quest == null)
			return;

		InitQuestStreamType(quest);
		
		Constants.FontReplace questName = new Constants.FontReplace(quest._QuestTableInfo._Name, string.Empty);
		_txtQuestName.Text = questName._NewText;
		_txtQuestName.Text = quest._QuestTableInfo._Name;
		
		// The table value is cast to int. Nonzero means party play is allowed and the label is
		// blanked; zero shows the localized name 961100004.
		bool partyAble = System.Convert.ToBoolean((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(quest._Code, "party_able"));
		if (partyAble)
			_txtPartyAble.Text = string.Empty;
		else
			_txtPartyAble.Text = LocalizationUtil.GetName(961100004);
		
		// Npc icon 생성
		SetNpcIcon(quest._Code);
		
		// 상태 메시지 출력
		switch(quest._CurrentQuestState)
		{
			case QuestConstants.QuestState.Give:	 SetNewState();		break;
			case QuestConstants.QuestState.Progress: SetProgressState();	break;
			case QuestConstants.QuestState.Complete: SetCompleteState();	break;
		}
		
		// 아이템을 setup후에 선택했었는지 처리합니다..
		if(_isSelected)
			AttachSelectedImage();
		// Recomputes clipping after sprites may have been created or attached above.
		_uiLitemRoot.RefreshClipedRect();
	}
	
	private void InitQuestStreamType(RenewalQuest quest)
	{
		// Tutorial and Main show the hero mark and background frame 0. Sub hides the mark and uses
		// frame 1. Other sort types leave both unchanged.
		switch(quest._QuestTableInfo._SortType)
		{
			case Constants.QuestSortType.Tutorial:
			case Constants.QuestSortType.Main:
				_imgHeroMark.gameObject.SetActive(true);
				_imgBackground.PlayAnim(0);
				break;
				
			case Constants.QuestSortType.Sub:
				_imgHeroMark.gameObject.SetActive(false);
				_imgBackground.PlayAnim(1);
				break;
		}
	}
	
	private void SetNpcIcon(int questCode)
	{
		// Two lookups in a chain: quest code to NPC code, then NPC code to illustration key. A key
		// of 0 or less leaves the portrait untouched.
		int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(questCode, "npc_icon");
		int iconKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(npcCode, "icon_illust_key");
		
		int npc_width = 128;
		int npc_height = 128;
		
		if(iconKey > 0)
		{
			// The callback refreshes clipping only when the sprite change reports success.
			_uiRoot.ChangeSimpleSprite(_imgNpcPortrate, iconKey, npc_width, npc_height, false, 
				(bool isResult)=>
				{
					if(isResult)
						_uiLitemRoot.RefreshClipedRect();
					
				}
			);
		}
	}

	public void InsertItem(UIQuest parentWin, int questCode)
	{
		_questCode = questCode;
		_parentWin = parentWin;
		// Marks the slot initialized before enabling, so the child is built for this quest.
		_isInit = true;

		EnableChildObject();
	}

	private void SetNewState()
	{
		if(_imgNewQuest != null)
			return;
		
		// Made from resource key 351211 at a fixed offset and forced to 40x40.
		_imgNewQuest = _uiLitemRoot.CreateChildren<PackedSprite>(_child.transform, 351211, "_imgNewQuest", new Vector3(-280, 38, -50));
		PackedSprite packedSprite = _imgNewQuest.GetComponent<PackedSprite>();
		packedSprite.width = 40;
		packedSprite.height = 40;
	}
	
	private void SetProgressState()
	{
		// Progress and Complete share one container from key 351210; only the localized text
		// differs (920203101 or 920203102). A change of state therefore rewrites the text in
		// place.
		if(_containerQuestState == null)
			_containerQuestState = _uiLitemRoot.CreateChildren(_child.transform, 351210, "_containerQuestState", new Vector3(191.6f, -20, -20)).transform;
		
		SpriteText txtState	= UIContainerRoot.FindChildComponent<SpriteText>(_containerQuestState, "_txtQuestState");
		txtState.Text		= LocalizationUtil.GetMent(920203101);
	}
	
	private void SetCompleteState()
	{
		if(_containerQuestState == null)
			_containerQuestState = _uiLitemRoot.CreateChildren(_child.transform, 351210, "_containerQuestState", new Vector3(191.6f, -20, -20)).transform;
		
		PackedSprite sprState	= UIContainerRoot.FindChildComponent<PackedSprite>(_containerQuestState, "_imgQuestState");

		SpriteText txtState		= UIContainerRoot.FindChildComponent<SpriteText>(_containerQuestState, "_txtQuestState");
		txtState.Text			= LocalizationUtil.GetMent(920203102);		
	}
	
	private void OnClickCommand(ref POINTER_INFO ptr)
	{
		// Only taps react. Other targets are cleared and click feedback plays even when there is
		// no parent window to notify.
		if(ptr.evt ==  POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_arrow);
			
			if(_parentWin == null)
				return;
			
			_parentWin.SetSelect(this);
		}
	}
	
	public void SetSelected(bool isSelected)
	{
		// Setting the same value again does nothing, so the quest info panel is not set up a
		// second time.
		if(_isSelected == isSelected)
			return;
		
		_isSelected = isSelected;
		if(isSelected)
		{
			AttachSelectedImage();
			_parentWin._uiQuestInfo.Setup(_questCode);
		}
		else
		{
			DetachSelectedImage();
		}
	}

	public void AttachSelectedImage()
	{
		if(_parentWin == null)
			return;
		
		// The sprite is fetched from the parent on each attach. For a Sub quest it plays frame 1
		// and sits at (10, -3, -10); for Main or Tutorial it plays frame 0 at (10, 0, -10).
		_imgSelectedQuest = _parentWin.GetSelectedImage();
		if(_imgSelectedQuest != null)
		{
			_imgSelectedQuest.gameObject.SetActive(true);
			_imgSelectedQuest.Hide(false);
			
			// 보통 / 메인퀘 배경이 위아래로 3pixel 짧음.
			RenewalQuest quest = SingletonGameObjectBase<QuestManager>.Instance.GetQuest(_questCode);
			float posY = 0.0f;
			if(quest != null)
			{
				switch(quest._QuestTableInfo._SortType)
				{
					case Constants.QuestSortType.Tutorial:
					case Constants.QuestSortType.Main:
						_imgSelectedQuest.PlayAnim(0);
						posY = 0.0f;
						break;
						
					case Constants.QuestSortType.Sub:
						_imgSelectedQuest.PlayAnim(1);
						posY = -3.0f;
						break;
				}
			}
			// Parented to this slot's button so it moves with the row, then registered with the
			// item root before clipping is refreshed.
			_imgSelectedQuest.transform.parent 		= _btnBackground.transform;
			_imgSelectedQuest.transform.localScale	= Vector3.one;
			_imgSelectedQuest.transform.localPosition = new Vector3(10, posY, -10);
			_uiLitemRoot.AddChildren(_imgSelectedQuest.gameObject);
			_uiLitemRoot.RefreshClipedRect();
		}
	}
	
	private void DetachSelectedImage()
	{
		if(_imgSelectedQuest != null)
		{
			// Handed back to the parent window and hidden. The reference is cleared, so a second
			// detach does nothing.
			_imgSelectedQuest.transform.parent = _parentWin.transform;
			_uiLitemRoot.RemoveChildren(_imgSelectedQuest.gameObject);
			_imgSelectedQuest.gameObject.SetActive(false);
			_imgSelectedQuest = null;
		}
	}

}

/// <summary>
/// List item hosting a single UIQuestSlotBase.
/// </summary>
public class UIQuestSlotRoot : UILItemRoot
{
	public UIQuestSlotBase _itemSlot = null;

    public static string GetDefaultName() { 
        return "UIQuestSlotRoot";
    }

	public static UIQuestSlotRoot Create(UIScrollList targetScroll)
	{
		UIQuestSlotRoot root = UILItemRoot.Create<UIQuestSlotRoot>(GetDefaultName(),  targetScroll, 
			(float)620, 
			(float)128);
			  
		return root;
	}

	protected override void _Awake()
	{
		// Created here, so the forwarding methods below depend on _Awake having run.
		_itemSlot = new UIQuestSlotBase("slot", this, new Vector3(0, 0, -10));
	}
	
	protected override void EnableChildObject()
	{
		_itemSlot.EnableChildObject();
	}
	
	protected override void ReleaseChildObject()
	{
		_itemSlot.ReleaseChildObject();
	}

	protected override void _Upate()
	{
		_itemSlot.Update();
	}
}
