/*
 * Shows a quest's completion rewards in a popup whose entry animation depends on which side the
 * NPC stands. Create builds the container and runs Setup. Setup looks up the quest, writes its
 * name, styles the header by quest sort type, fills reward slots from the quest's reward data and
 * calls Open. OpenProccess then tweens the container into place. When that tween finishes, the
 * stored callback runs once and, if auto close was requested, the box closes itself one second
 * later. CloseProccess destroys the reward particle and then the container.
 */
using UnityEngine;

using Constants;
using System;

public class UIQuestRewardBox : UIContainerBase
{
	public bool AutoClose { get { return _autoClose; } }

	private Transform _container;
	private BTButton _imgQuestNameContainer;
	private SpriteText _txtQuestName;
	private PackedSprite _imgHeroMark;
	private SpriteText _txtHero;
	/// <summary>
	/// Five reward slots, paired by index with the UI items that SetChild creates inside them.
	/// Setup fills them from slot 0 upward.
	/// </summary>
	private UIItem[] _uiItems = new UIItem[5];
	private Transform[] _slotRewardItems = new Transform[5];

	private QuestDialogue.NpcPosition _npcPos;
	private System.Action _openComplete;
	private UIParticleController _UIQuestRewardParticle;
	private bool _autoClose;

	public static string GetDefaultName()
	{
		return "UIQuestRewardBox";
	}
			
	public static UIQuestRewardBox Create(int questCode, QuestDialogue.NpcPosition npcPosition, System.Action openComplete, bool autoClose = false)
	{
		var newContainer = Create<UIQuestRewardBox>(GetDefaultName(), 351162);		
		if(newContainer != null)
		{
			newContainer.Setup(questCode, openComplete, npcPosition, autoClose);
			newContainer.transform.localPosition += new Vector3(0f, 0f, -2000f); // HACK QUESTDIALOGUE, QUESTREWARDBOX 가 둘다 뜰때 순서가 보장되지 않아서...
		}
		
		return newContainer;
	}	

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void SetChild()
	{		
		_container = transform.FindChild("_container");
		_imgQuestNameContainer = FindChildComponent<BTButton>(_container, "_imgQuestNameContainer");
		_imgHeroMark = FindChildComponent<PackedSprite>(_imgQuestNameContainer.transform, "_imgHeroMark");
		_txtHero = FindChildComponent<SpriteText>(_imgHeroMark.transform, "_txtHero");
		_txtHero.Text = LocalizationUtil.GetMent(920203401);
		_txtQuestName = FindChildComponent<SpriteText>(_imgQuestNameContainer.transform, "_txtQuestName");
		

		// Slot objects are looked up by 1-based name, so index 0 finds _slotRewardItem1 and index
		// 4 finds _slotRewardItem5.
		for (int idx = 0; idx < _uiItems.Length; ++idx)
		{
			_slotRewardItems[idx] = FindChildComponent<Transform>(_container, "_slotRewardItem" + (idx + 1).ToString());
			_uiItems[idx] = UIItem.Create(_slotRewardItems[idx].transform, Vector2.zero, 1f);
		}

		_UIQuestRewardParticle = CreateChild<UIParticleController>(_container, 567704,
			"UIQuestRewardParticle", new Vector3(299.5f, 94.5f, -95));

		// The particle is registered for unloading and played only when it was created, and
		// CloseProccess checks the same field before destroying it.
		if (_UIQuestRewardParticle != null)
		{
			_UnloadPathKeyParticle.Add(_UIQuestRewardParticle, 567704);
			_UIQuestRewardParticle.Play();
		}
	}

	void Setup(int questCode, System.Action openComplete, QuestDialogue.NpcPosition npcPosition, bool autoClose)
	{
		RenewalQuest quest = QuestManager.Instance.GetQuest(questCode);

		// With no quest, Setup returns before storing the callback or calling Open, so the box
		// stays unopened and the callback never runs.
		if (quest == null)
			return;
	
		Constants.FontReplace fonts = new Constants.FontReplace(quest._QuestTableInfo._Name, "[#ffdb2b]");

		_txtQuestName.Text = fonts._NewText;

		InitQuestStreamType(quest);

		CompleteRewardData ComRewardData = QuestManager.Instance.GetRewardItemInfo(quest._Code);
		
		int rwDia = ComRewardData._Gem;
		int rwGold = ComRewardData._Gold;
		int rwXp = ComRewardData._Xp;

		int itemCode = 0;
		
		// Next free slot. Each positive reward takes the slot at index and advances it, so slots
		// are packed in the order gem, gold, xp, item. For example, gem 0, gold 100, xp 50 and an
		// item reward put gold in slot 0, xp in slot 1 and the item in slot 2.
		int index = 0;

		if (rwDia > 0)
		{
			itemCode = 150022;
			_slotRewardItems[index].gameObject.SetActive(true);
			_uiItems[index].SetData(itemCode, rwDia);
			index++;
		}

		if (rwGold > 0)
		{
			itemCode = 150021;
			_slotRewardItems[index].gameObject.SetActive(true);
			_uiItems[index].SetData(itemCode, rwGold);
			index++;
		}

		if (rwXp > 0)
		{
			itemCode = 150020;
			_slotRewardItems[index].gameObject.SetActive(true);
			_uiItems[index].SetData(itemCode, rwXp);
			index++;
		}
		
		if (ComRewardData != null && ComRewardData._ItemCode > 0)
		{
			_slotRewardItems[index].gameObject.SetActive(true);
			_uiItems[index].SetData(ComRewardData._ItemCode, ComRewardData._ItemCount);
		}
		
		// The callback, NPC position and auto-close flag are stored before Open so that
		// OpenProccess and OpenProccessComplete can read them.
		_openComplete = openComplete;

		_npcPos = npcPosition;

		_autoClose = autoClose;

		Open();
	}

	void InitQuestStreamType(RenewalQuest quest)
	{
		// Tutorial and Main quests share header frame 0 and show the hero mark, while Sub quests
		// use frame 1 and hide it. Any other sort type leaves the header as it was.
		switch (quest._QuestTableInfo._SortType)
		{
			case QuestSortType.Tutorial:
			case QuestSortType.Main:
				_imgQuestNameContainer.PlayAnim(0);
				_imgHeroMark.gameObject.SetActive(true);
				break;
			case QuestSortType.Sub:
				_imgQuestNameContainer.PlayAnim(1);
				_imgHeroMark.gameObject.SetActive(false);
				break;			
		}
	}
	
	protected override void OpenProccess()
	{		
		// The container is anchored first, and the Right and Center cases then shift its local
		// position by the same vector they tween toward.
		SetAnchorPosition(_container, UIConstants.Anchor.Upper_Center);

		Holoville.HOTween.Tweener t = null; 

		switch (_npcPos)
		{
			case QuestDialogue.NpcPosition.Left:
				t = Holoville.HOTween.HOTween.To(_container, 0.5f, new Holoville.HOTween.TweenParms()
		            .Prop("localPosition", new Vector3(0f, 0f, 0f))
					.Ease(Holoville.HOTween.EaseType.EaseOutBounce)
		            .OnComplete(OpenProccessComplete));
				break;
			case QuestDialogue.NpcPosition.Right:
				_container.transform.localPosition = _container.transform.localPosition + new Vector3(-600f, 0f, 0f);
				t = Holoville.HOTween.HOTween.To(_container, 0.5f, new Holoville.HOTween.TweenParms()
		            .Prop("localPosition", new Vector3(-600f, 0f, 0f))
					.Ease(Holoville.HOTween.EaseType.EaseOutBounce)
		            .OnComplete(OpenProccessComplete));
				break;
			case QuestDialogue.NpcPosition.Center:
				_container.transform.localPosition = _container.transform.localPosition + new Vector3(-300f, -111f, 0f);
				t = Holoville.HOTween.HOTween.To(_container, 0.5f, new Holoville.HOTween.TweenParms()
		            .Prop("localPosition", new Vector3(-300f, -111f, 0f))
					.Ease(Holoville.HOTween.EaseType.EaseOutBounce)
		            .OnComplete(OpenProccessComplete));
				break;
			// An unlisted NPC position starts no tween, so OpenProccessComplete never runs and
			// neither the callback nor the auto close happens.
			default:
				return;
		}
		_hotweenList.Add(t);
	}

	void DelayCloseReward()
	{
		UIControlManager.Instance.CloseUIContainer(GetDefaultName());
	}

	void OpenProccessComplete()
	{
		if( _openComplete != null )
		{
			_openComplete();
			// Cleared after the call so the callback runs at most once even if completion fires
			// again.
			_openComplete = null;
		}

		if(_autoClose)
		{
			// Invoke finds the method by its string name, so renaming DelayCloseReward silently
			// stops the auto close.
			Invoke("DelayCloseReward", 1f);
		}
	}
	
	protected override void CloseProccess()
	{
		if (_UIQuestRewardParticle != null)
		{
			ResourceManager.Instance.DestroyObject(_UIQuestRewardParticle.gameObject);
		}

		UIControlManager.Instance.DestroyUIContainer(_name);
	}
}
